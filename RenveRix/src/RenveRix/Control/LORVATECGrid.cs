/*
 * Grid subclass with a white background, the XP theme, resizable columns and row 0 fixed as the
 * header row. Its nested cell classes give header and body cells a 宋体 10-point font and set their
 * alignment. GridCell raises its own ValueChanged event by relaying the event from a CustomEvents
 * controller attached to it. Reset removes every row below the header.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;
using SourceGrid3.Events;
using DevAge.Windows.Forms;

namespace RenveRix.Control
{
	public class LORVATECGrid : SourceGrid3.Grid
	{
		//定义行标志的宽度
		public int ROWHEADERWIDTH = 40;
		private System.ComponentModel.Container components = null;

		public LORVATECGrid()
		{
			InitializeComponent();

			Init();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// 初始化控件数据
		/// </summary>
		private void Init()
		{
			this.BackColor = Color.White;

			// This sets the provider on the ThemePainter class itself, so it applies beyond this
			// grid instance.
			DevAge.Windows.Forms.ThemePainter.CurrentProvider = new ThemeProviderXP();

			//设置自动充满的属性为false，这样才能调整列宽
			this.AutoStretchColumnsToFitWidth = false;

			//设置固定行为1，这样则表示为之前加进去的新行是可活动的
			this.FixedRows = 1;

			this.AllowDrop = false;
		}

		/// <summary>
		/// 重置GRID
		/// </summary>
		public void Reset()
		{
			// With 5 rows, RemoveRange(1, 4) leaves only header row 0. With 0 or 1 rows, nothing
			// is removed.
			if(this.Rows.Count >1)
			{
				//删除从这个集合中的第一个位置即 行索引为1的位置 取出 行索引为集合的数量-1的所有行
				this.Rows.RemoveRange(1, this.Rows.Count - 1);
			}
		}

		/// <summary>
		/// 表格列的抬头
		/// </summary>
		public class GridColumnHeader : SourceGrid3.Cells.Real.ColumnHeader
		{
			public GridColumnHeader(object value)
			{
				// The one-argument constructor leaves automatic sorting off.
				InitData(value, false);
			}

			public GridColumnHeader(object value, bool automaticSortEnabled)
			{
				InitData(value, automaticSortEnabled);
			}

			private void InitData(object value, bool automaticSortEnabled)
			{
				//初始化抬头栏
				SourceGrid3.Cells.Views.ColumnHeader _headerView = new SourceGrid3.Cells.Views.ColumnHeader();
				_headerView.Font = new Font(new FontFamily("宋体"), 10);
				_headerView.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
				this.View = _headerView;

				this.AutomaticSortEnabled = automaticSortEnabled;

				this.Value = value;
			}
		}

		/// <summary>
		/// 表格行的标题
		/// </summary>
		public class GridRowHeader : SourceGrid3.Cells.Real.RowHeader
		{
			public GridRowHeader()
			{
			}

			public GridRowHeader(object value)
			{
				this.Value = value;
			}
		}

		/// <summary>
		/// GirdCell 在原来的基础上加一个事件
		/// </summary>
		public class GridCell:SourceGrid3.Cells.Real.Cell
		{
			public GridCell()
			{
				Init();
			}

			/// <summary>
			/// Each constructor calls Init after the base constructor, so the view and controller
			/// set here are applied on top of whatever the base set up.
			/// </summary>
			public GridCell(object value):base(value)
			{
				Init();
			}

			public GridCell(object value, Type pType):base(value, pType)
			{
				Init();
			}

			public GridCell(object value, SourceGrid3.Cells.Editors.EditorControlBase pEditor):base(value, pEditor)
			{
				Init();
			}

			/// <summary>
			/// 初始化控件数据
			/// </summary>
			private void Init()
			{
				ModifyView();

				AddValueEvent();
			}

			/// <summary>
			/// 修改GridCell的显示结果
			/// </summary>
			private void ModifyView()
			{
				SourceGrid3.Cells.Views.Cell _view = new SourceGrid3.Cells.Views.Cell();
				_view.Font = new Font(new FontFamily("宋体"), 10);
				_view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
				this.View = _view;
			}

			/// <summary>
			/// 增加值改变的事件处理
			/// </summary>
			private void AddValueEvent()
			{
				// The controller's ValueChanged event is forwarded through OnValueChanged, and the
				// sender it passes is handed on unchanged rather than replaced with this cell.
				CustomEvents _customEvent = new CustomEvents();
				_customEvent.ValueChanged += new System.EventHandler(this.OnValueChanged);
				this.AddController(_customEvent);
			}

			public event EventHandler ValueChanged;
			protected virtual void OnValueChanged(object sender, EventArgs e)
			{
				// With no subscribers, the value change is ignored.
				if(this.ValueChanged != null)
				{
					this.ValueChanged(sender, e);
				}
			}
		}
	}
}
