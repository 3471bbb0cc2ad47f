/*
 * A transparent, movable text item. A left press selects it, raises SelectedEvent and starts a
 * drag; mouse moves shift its Location by the distance from the press point, and a release of any
 * button ends the drag. Painting draws the text over the whole client area with a border, red and
 * solid when selected and gray and dotted otherwise. Selected and Text both invalidate the
 * control, so the border or text redraws at once. Nothing in this class sets Selected back to
 * false; that is left to outside code.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 快递单项目控件：透明显示项目文字，可选择，可拖动
	/// </summary>
	public class UCItem : UCTransparent
	{
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_Selected = false;

        /// <summary>
        /// 拖动开始时鼠标在控件内的位置
        /// </summary>
        private Point m_MouseDownPoint;

        /// <summary>
        /// 是否正在拖动
        /// </summary>
        private bool m_Dragging = false;

        /// <summary>
        /// 选中时发生
        /// </summary>
        public event EventHandler SelectedEvent;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UCItem()
        {
            this.BackColor = Color.Transparent;
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Selected
        {
            get { return m_Selected; }
            set
            {
                m_Selected = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 显示文字
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 按下鼠标：选中并开始拖动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // The press point is kept in control coordinates, and OnMouseMove measures every
                // move against it.
                m_MouseDownPoint = new Point(e.X, e.Y);
                m_Dragging = true;
                this.Selected = true;
                if (SelectedEvent != null)
                {
                    SelectedEvent(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_Dragging)
            {
                // e.X and e.Y are relative to the control, which has already moved, so the grab
                // point stays under the cursor. For example, a press at (10,5) with the control at
                // (100,50), followed by a move to (14,8), puts the control at (104,53).
                this.Location = new Point(this.Left + e.X - m_MouseDownPoint.X, this.Top + e.Y - m_MouseDownPoint.Y);
                if (this.Parent != null)
                {
                    // Invalidating the parent over the new bounds, children included, repaints
                    // whatever shows through the transparent item.
                    this.Parent.Invalidate(this.Bounds, true);
                }
            }
        }

        /// <summary>
        /// 结束拖动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The drag ends on the release of any mouse button, not only the left one.
            m_Dragging = false;
        }

        /// <summary>
        /// 输出项目文字，选中时加虚线框
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString(this.Text, this.Font, brush, new RectangleF(0, 0, this.Width, this.Height));
            }
            using (Pen pen = new Pen(m_Selected ? Color.Red : Color.Gray))
            {
                pen.DashStyle = m_Selected ? DashStyle.Solid : DashStyle.Dot;
                // Width - 1 and Height - 1 keep the right and bottom edges of the border inside
                // the control.
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
	}
}
