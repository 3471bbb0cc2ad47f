// Stand-in for the SourceGrid3 grid library: the cells, their views and editors (namespaces SourceGrid3.Cells…).
// Each cell shows itself as a real WinForms control: a label, a text box (editable cells), a check box or a link.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Events;

namespace SourceGrid3.Cells.Real
{
	public class Cell
	{
		private object m_Value;
		private string m_ToolTipText;
		private Views.Cell m_View = new Views.Cell();
		private readonly List<IController> m_Controllers = new List<IController>();
		private bool m_Editing;
		internal Grid Grid;
		internal Cell[] Row;
		internal Control Control;

		public Cell() : this(null, (EditorControlBase)null) { }
		public Cell(object value) : this(value, value == null ? null : value.GetType()) { }
		public Cell(object value, Type type) : this(value, type == null ? null : new EditorControlBase(type)) { }
		public Cell(object value, EditorControlBase editor)
		{
			m_Value = value;
			Editor = editor;
		}

		public object Tag { get; set; }
		public EditorControlBase Editor { get; set; }

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set
			{
				m_ToolTipText = value;
				if (Control != null) Grid.m_ToolTip.SetToolTip(Control, value);
			}
		}

		public Views.Cell View
		{
			get { return m_View; }
			set { m_View = value; ApplyView(); }
		}

		/// <summary>Setting a different value shows it and tells the controllers (ValueChanged).</summary>
		public object Value
		{
			get { return m_Value; }
			set
			{
				if (Equals(m_Value, value)) return;
				m_Value = value;
				ShowValue();
				Raise(delegate(IController c, CellContext context) { c.OnValueChanged(context, EventArgs.Empty); });
			}
		}

		public void AddController(IController controller)
		{
			m_Controllers.Add(controller);
		}

		internal void Raise(Action<IController, CellContext> call)
		{
			if (Grid == null) return;
			CellContext context = new CellContext(Grid, Grid.PositionOf(this), this);
			foreach (IController controller in m_Controllers.ToArray()) call(controller, context);
		}

		internal Control BuildControl()
		{
			// Each cell here keeps a real control for as long as it is in the grid. A SourceGrid
			// cell is drawn by its view, and an editor control exists only while the cell is being
			// edited.
			Control = NewControl();
			HookClick(Control);
			Control.KeyDown += delegate(object s, KeyEventArgs e) { OnKeyDown(e); };
			ShowValue();
			ApplyView();
			if (m_ToolTipText != null) Grid.m_ToolTip.SetToolTip(Control, m_ToolTipText);
			return Control;
		}

		protected virtual void HookClick(Control control)
		{
			control.Click += delegate { OnClick(); };
		}

		/// <summary>A label, or a text box when the cell has an editor (double-click, F2 or Enter edits).</summary>
		protected virtual Control NewControl()
		{
			if (Editor == null) return new Label { BorderStyle = BorderStyle.FixedSingle };
			TextBox box = new TextBox { BorderStyle = BorderStyle.FixedSingle, ReadOnly = true };
			box.DoubleClick += delegate { BeginEdit(); };
			box.Leave += delegate { EndEdit(); };
			return box;
		}

		internal virtual void OnClick()
		{
			Raise(delegate(IController c, CellContext context) { c.OnClick(context, EventArgs.Empty); });
		}

		private void OnKeyDown(KeyEventArgs e)
		{
			if (m_Editing)
			{
				if (e.KeyCode == Keys.Enter) { EndEdit(); e.SuppressKeyPress = true; }
				else if (e.KeyCode == Keys.Escape) { m_Editing = false; ((TextBox)Control).ReadOnly = true; ShowValue(); }
				return;
			}
			if (Editor != null && (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Enter))
			{
				BeginEdit();
				e.SuppressKeyPress = true;
				return;
			}
			Raise(delegate(IController c, CellContext context) { c.OnKeyDown(context, e); });
		}

		internal void BeginEdit()
		{
			TextBox box = (TextBox)Control;
			m_Editing = true;
			box.ReadOnly = false;
			box.Focus();
			box.SelectAll();
		}

		/// <summary>Stores the edited text when the editor accepts it, else shows the old value again.</summary>
		internal void EndEdit()
		{
			if (!m_Editing) return;
			m_Editing = false;
			((TextBox)Control).ReadOnly = true;
			object value;
			if (Editor.TryParse(Control.Text, out value)) Value = value;
			ShowValue();
		}

		protected virtual void ShowValue()
		{
			if (Control != null) Control.Text = m_Value == null ? "" : m_Value.ToString();
		}

		protected virtual Color DefaultBackColor { get { return Color.White; } }

		private void ApplyView()
		{
			if (Control == null || m_View == null) return;
			if (m_View.Font != null) Control.Font = m_View.Font;
			Control.BackColor = m_View.BackColor.IsEmpty ? DefaultBackColor : m_View.BackColor;
			System.Drawing.ContentAlignment align = (System.Drawing.ContentAlignment)m_View.TextAlignment;
			if (Control is Label) ((Label)Control).TextAlign = align;
			else if (Control is System.Windows.Forms.CheckBox) ((System.Windows.Forms.CheckBox)Control).CheckAlign = align;
			else if (Control is TextBox)
				((TextBox)Control).TextAlign = align == System.Drawing.ContentAlignment.MiddleRight ? HorizontalAlignment.Right
					: align == System.Drawing.ContentAlignment.MiddleCenter ? HorizontalAlignment.Center : HorizontalAlignment.Left;
		}
	}

	public class ColumnHeader : Cell
	{
		private bool m_Ascending;

		public ColumnHeader() : this(null) { }
		public ColumnHeader(object value) : base(value, (EditorControlBase)null)
		{
			View = new Views.ColumnHeader();
			AutomaticSortEnabled = true;
		}

		/// <summary>Clicking the header sorts the rows by this column, turn about ascending and descending.</summary>
		public bool AutomaticSortEnabled { get; set; }

		protected override Color DefaultBackColor { get { return DevAge.Windows.Forms.ThemePainter.CurrentProvider.HeaderBackColor; } }

		internal override void OnClick()
		{
			base.OnClick();
			if (!AutomaticSortEnabled || Grid == null) return;
			m_Ascending = !m_Ascending;
			Grid.SortRows(Grid.PositionOf(this).Column, m_Ascending);
		}
	}

	public class RowHeader : Cell
	{
		public RowHeader() : this(null) { }
		public RowHeader(object value) : base(value, (EditorControlBase)null)
		{
			View = new Views.ColumnHeader();
		}

		protected override Color DefaultBackColor { get { return DevAge.Windows.Forms.ThemePainter.CurrentProvider.HeaderBackColor; } }
	}

	/// <summary>A check box cell; its Value is a bool, toggled by clicking.</summary>
	public class CheckBox : Cell
	{
		public CheckBox() : base(false, (EditorControlBase)null)
		{
			View = new Views.CheckBox();
		}

		protected override Control NewControl()
		{
			return new System.Windows.Forms.CheckBox();
		}

		internal override void OnClick()
		{
			Value = ((System.Windows.Forms.CheckBox)Control).Checked;
			base.OnClick();
		}

		protected override void ShowValue()
		{
			if (Control != null) ((System.Windows.Forms.CheckBox)Control).Checked = Value is bool && (bool)Value;
		}
	}

	/// <summary>A cell showing its value as a link; following it raises the Click controllers.</summary>
	public class Link : Cell
	{
		public Link(object value) : base(value, (EditorControlBase)null) { }

		protected override Control NewControl()
		{
			return new LinkLabel { BorderStyle = BorderStyle.FixedSingle };
		}

		protected override void HookClick(Control control)
		{
			((LinkLabel)control).LinkClicked += delegate { OnClick(); };
		}
	}
}

namespace SourceGrid3.Cells.Editors
{
	/// <summary>Turns edited text into a value of the cell's type; RegexMatchTemplate, when set, must match the text.</summary>
	public class EditorControlBase
	{
		public EditorControlBase(Type valueType)
		{
			ValueType = valueType;
		}

		public Type ValueType { get; private set; }
		public string RegexMatchTemplate { get; set; }

		internal bool TryParse(string text, out object value)
		{
			value = null;
			if (RegexMatchTemplate != null && !Regex.IsMatch(text, RegexMatchTemplate)) return false;
			try
			{
				value = Convert.ChangeType(text, ValueType);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}

namespace SourceGrid3.Cells.Views
{
	/// <summary>How a cell looks: font, text alignment and back colour (empty: the cell's own default).</summary>
	public class Cell
	{
		public Cell()
		{
			TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
		}

		public Font Font { get; set; }
		public DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
		public Color BackColor { get; set; }
	}

	public class ColumnHeader : Cell
	{
		public ColumnHeader()
		{
			TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
		}
	}

	public class CheckBox : Cell
	{
		public CheckBox()
		{
			TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
		}
	}
}
