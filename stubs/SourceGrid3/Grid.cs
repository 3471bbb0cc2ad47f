// Stand-in for the SourceGrid3 grid library (SourceGrid3.dll, namespaces SourceGrid3…): only the members this
// program calls. A working grid made of ordinary WinForms controls, one control per cell, with fixed header
// rows/columns and its own scroll bars.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid3.Cells.Real;

namespace SourceGrid3
{
	public struct Position
	{
		public readonly int Row;
		public readonly int Column;
		public Position(int row, int column) { Row = row; Column = column; }
	}

	/// <summary>The sender of every controller event: the grid, the cell and where it is.</summary>
	public class CellContext
	{
		public readonly Grid Grid;
		public readonly Position Position;
		public readonly Cell Cell;
		public CellContext(Grid grid, Position position, Cell cell) { Grid = grid; Position = position; Cell = cell; }
	}

	public class Grid : Control
	{
		private const int RowHeight = 20;
		private const int DefaultColumnWidth = 80;
		internal readonly List<Cell[]> m_Rows = new List<Cell[]>();
		internal readonly List<int> m_Widths = new List<int>();
		private readonly Panel m_Body = new Panel();
		private readonly VScrollBar m_V = new VScrollBar();
		private readonly HScrollBar m_H = new HScrollBar();
		internal readonly ToolTip m_ToolTip = new ToolTip();
		private int m_FixedRows, m_FixedColumns;
		private bool m_Stretch;

		public Grid()
		{
			m_Body.Dock = DockStyle.Fill;
			m_V.Dock = DockStyle.Right;
			m_H.Dock = DockStyle.Bottom;
			m_V.Visible = m_H.Visible = false;
			m_V.ValueChanged += delegate { LayoutCells(0); };
			m_H.ValueChanged += delegate { LayoutCells(0); };
			m_Body.Resize += delegate { UpdateScroll(); LayoutCells(0); };
			Controls.Add(m_Body);
			Controls.Add(m_V);
			Controls.Add(m_H);
			Rows = new RowInfoCollection(this);
			Columns = new ColumnInfoCollection(this);
		}

		public RowInfoCollection Rows { get; private set; }
		public ColumnInfoCollection Columns { get; private set; }
		public int RowsCount { get { return m_Rows.Count; } }
		public int ColumnsCount { get { return m_Widths.Count; } }
		public int FixedRows { get { return m_FixedRows; } set { m_FixedRows = value; LayoutCells(0); } }
		public int FixedColumns { get { return m_FixedColumns; } set { m_FixedColumns = value; LayoutCells(0); } }
		public bool AutoStretchColumnsToFitWidth { get { return m_Stretch; } set { m_Stretch = value; LayoutCells(0); } }

		public void Redim(int rows, int cols)
		{
			while (m_Widths.Count < cols) m_Widths.Add(DefaultColumnWidth);
			if (m_Widths.Count > cols) m_Widths.RemoveRange(cols, m_Widths.Count - cols);
			if (m_Rows.Count > rows) Rows.RemoveRange(rows, m_Rows.Count - rows);
			for (int r = 0; r < m_Rows.Count; r++)
			{
				Cell[] row = m_Rows[r];
				for (int c = cols; c < row.Length; c++) Detach(row[c]);
				Array.Resize(ref row, cols);
				m_Rows[r] = row;
			}
			while (m_Rows.Count < rows) m_Rows.Add(new Cell[cols]);
			UpdateScroll();
			LayoutCells(0);
		}

		public Cell this[int row, int col]
		{
			get { return m_Rows[row][col]; }
			set
			{
				Detach(m_Rows[row][col]);
				m_Rows[row][col] = value;
				if (value == null) return;
				if (value.Grid != null) throw new InvalidOperationException("Cell already in a grid");
				value.Grid = this;
				value.Row = m_Rows[row];
				// The grid places a separate WinForms control for each cell. SourceGrid itself
				// paints every cell on the one grid control and has no child control per cell.
				Control control = value.BuildControl();
				control.MouseWheel += delegate(object s, MouseEventArgs e) { Wheel(e.Delta); };
				m_Body.Controls.Add(control);
				PlaceCell(row, col);
			}
		}

		internal Position PositionOf(Cell cell)
		{
			int r = m_Rows.IndexOf(cell.Row);
			return new Position(r, r < 0 ? -1 : Array.IndexOf(cell.Row, cell));
		}

		private void Detach(Cell cell)
		{
			if (cell == null || cell.Control == null) return;
			m_Body.Controls.Remove(cell.Control);
			cell.Control.Dispose();
			cell.Control = null;
			cell.Grid = null;
		}

		internal void RemoveRows(int start, int count)
		{
			for (int r = start; r < start + count; r++)
				foreach (Cell cell in m_Rows[r]) Detach(cell);
			m_Rows.RemoveRange(start, count);
			UpdateScroll();
			LayoutCells(start);
		}

		internal void InsertRow(int index)
		{
			m_Rows.Insert(index, new Cell[m_Widths.Count]);
			UpdateScroll();
			LayoutCells(index);
		}

		/// <summary>Sorts the rows below the fixed ones by the values of one column (numbers as numbers).</summary>
		internal void SortRows(int col, bool ascending)
		{
			List<Cell[]> data = m_Rows.GetRange(m_FixedRows, m_Rows.Count - m_FixedRows);
			Comparison<Cell[]> compare = delegate(Cell[] a, Cell[] b)
			{
				string x = a[col] == null || a[col].Value == null ? "" : a[col].Value.ToString();
				string y = b[col] == null || b[col].Value == null ? "" : b[col].Value.ToString();
				double dx, dy;
				int result = double.TryParse(x, out dx) && double.TryParse(y, out dy) ? dx.CompareTo(dy) : string.Compare(x, y, StringComparison.CurrentCulture);
				return ascending ? result : -result;
			};
			data.Sort(compare);
			m_Rows.RemoveRange(m_FixedRows, data.Count);
			m_Rows.AddRange(data);
			LayoutCells(m_FixedRows);
		}

		private void Wheel(int delta)
		{
			if (!m_V.Visible) return;
			int max = m_V.Maximum - m_V.LargeChange + 1;
			m_V.Value = Math.Max(0, Math.Min(max, m_V.Value - delta / 120 * 3 * RowHeight));
		}

		private void UpdateScroll()
		{
			int width = 0;
			foreach (int w in m_Widths) width += w;
			int height = m_Rows.Count * RowHeight;
			SetBar(m_H, width, m_Body.ClientSize.Width);
			SetBar(m_V, height, m_Body.ClientSize.Height);
		}

		private static void SetBar(ScrollBar bar, int content, int view)
		{
			bar.Visible = content > view && view > 0;
			if (!bar.Visible) { bar.Value = 0; return; }
			bar.Maximum = content;
			bar.LargeChange = view;
			bar.SmallChange = RowHeight;
			bar.Value = Math.Min(bar.Value, content - view + 1);
		}

		internal void LayoutCells(int fromRow)
		{
			for (int r = fromRow; r < m_Rows.Count; r++)
				for (int c = 0; c < m_Rows[r].Length; c++) PlaceCell(r, c);
		}

		internal void PlaceCell(int row, int col)
		{
			Cell cell = m_Rows[row][col];
			if (cell == null || cell.Control == null) return;
			int x = 0;
			for (int c = 0; c < col; c++) x += m_Widths[c];
			int width = m_Widths[col];
			if (m_Stretch && col == m_Widths.Count - 1) width = Math.Max(width, m_Body.ClientSize.Width - x);
			int y = row * RowHeight;
			if (col >= m_FixedColumns) x -= m_H.Value;
			if (row >= m_FixedRows) y -= m_V.Value;
			cell.Control.SetBounds(x, y, width + 1, RowHeight + 1);	// neighbours share their border line
			if (row < m_FixedRows || col < m_FixedColumns) cell.Control.BringToFront();
		}
	}

	public class RowInfoCollection
	{
		private readonly Grid m_Grid;
		internal RowInfoCollection(Grid grid) { m_Grid = grid; }
		public int Count { get { return m_Grid.RowsCount; } }
		public void Insert(int index) { m_Grid.InsertRow(index); }
		public void RemoveRange(int startIndex, int count) { m_Grid.RemoveRows(startIndex, count); }
	}

	public class ColumnInfoCollection
	{
		private readonly Grid m_Grid;
		internal ColumnInfoCollection(Grid grid) { m_Grid = grid; }
		public int Count { get { return m_Grid.ColumnsCount; } }
		public void SetWidth(int column, int width)
		{
			m_Grid.m_Widths[column] = width;
			m_Grid.LayoutCells(0);
		}
	}
}

namespace SourceGrid3.Events
{
	/// <summary>What a controller added to a cell is told about.</summary>
	public interface IController
	{
		void OnClick(CellContext sender, EventArgs e);
		void OnKeyDown(CellContext sender, System.Windows.Forms.KeyEventArgs e);
		void OnValueChanged(CellContext sender, EventArgs e);
	}
}

namespace SourceGrid3.Cells.Controllers
{
	/// <summary>Turns a cell's click, space key and value change into plain events whose sender is the CellContext.</summary>
	public class CustomEvents : SourceGrid3.Events.IController
	{
		public event EventHandler Click;
		public event EventHandler SpaceKeyDown;
		public event EventHandler ValueChanged;

		public void OnClick(CellContext sender, EventArgs e) { if (Click != null) Click(sender, e); }
		public void OnKeyDown(CellContext sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Space && SpaceKeyDown != null) SpaceKeyDown(sender, e);
		}
		public void OnValueChanged(CellContext sender, EventArgs e) { if (ValueChanged != null) ValueChanged(sender, e); }
	}
}
