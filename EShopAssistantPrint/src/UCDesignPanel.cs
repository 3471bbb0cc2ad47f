/*
 * Provides the design surface for slip templates: a background image plus one UCItem child per
 * template item, placed at the item's position and size. Items are added from O_Item objects and
 * kept unique by Field, which is stored in each child's Tag. Only one child stays selected,
 * because each child's SelectedEvent deselects the others. Save copies each child's location,
 * size, font, text, Tag and color into a fresh item list. It then writes that list, the background
 * and a timestamp through ExpressTemplate. Children are matched by their Tag text, so every child
 * must carry a Tag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EShopAssistantPrint.Object;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 设计面板
	/// </summary>
	public class UCDesignPanel : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// 当前快递单模板
        /// </summary>
        private O_ExpressTemplate m_ExpressTemplate;

        /// <summary>
        /// 从文件加载的背景图片
        /// </summary>
        private Image m_FileImage;

        /// <summary>
        /// InitData creates the template object that Save refills on every call.
        /// </summary>
        public UCDesignPanel()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			InitData();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(122)), ((System.Byte)(128)), ((System.Byte)(144)));
            this.Name = "UCDesignPanel";
            this.Size = new System.Drawing.Size(500, 360);
        }
		#endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            m_ExpressTemplate = new O_ExpressTemplate();
        }

        /// <summary>
        /// 设置背景图片
        /// </summary>
        /// <param name="fileName">图片文件名称</param>
        public void SetBackgroundImage(string fileName)
        {
            // The previous file image is disposed only after the new one is showing, so the panel
            // never paints a disposed image. Image.FromFile keeps its file open until the image is
            // disposed.
            Image oldImage = m_FileImage;
            this.BackgroundImage = m_FileImage = Image.FromFile(fileName);
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        /// <summary>
        /// 设置背景图片
        /// </summary>
        /// <param name="_Image">图片</param>
        public void SetBackgroundImage(Image _Image)
        {
            // This image is not stored in m_FileImage, so neither Clear nor the file overload
            // disposes it.
            this.BackgroundImage = _Image;
        }

        /// <summary>
        /// 设置当前选择项目的字体
        /// </summary>
        /// <param name="_Font"></param>
        public void SetSelectedItemFont(Font _Font)
        {
            // Only UCItem children whose Selected flag is set change; if none is selected, nothing
            // happens.
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is UCItem && ((UCItem)this.Controls[i]).Selected)
                {
                    this.Controls[i].Font = _Font;
                }
            }
        }

        /// <summary>
        /// 设置当前选择项目的颜色
        /// </summary>
        /// <param name="_Color"></param>
        public void SetSelectedItemColor(Color _Color)
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is UCItem && ((UCItem)this.Controls[i]).Selected)
                {
                    this.Controls[i].ForeColor = _Color;
                }
            }
        }

        /// <summary>
        /// 设置所有项目的字体
        /// </summary>
        /// <param name="_Font"></param>
        public void SetAllItemFont(Font _Font)
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is UCItem)
                {
                    this.Controls[i].Font = _Font;
                }
            }
        }

        /// <summary>
        /// 增加新的快递单项目
        /// </summary>
        /// <param name="_Item"></param>
        public void AddItem(O_Item _Item)
        {
            //判断是否存在相同项目
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is UCItem)
                {
                    // A child whose Tag text equals the Field means the item is already shown. The
                    // first item for a Field wins, and later ones are ignored.
                    if (this.Controls[i].Tag.ToString().CompareTo(_Item.Field) == 0)
                    {
                        return;
                    }
                }
            }

            UCItem _UCItem = new UCItem();
            _UCItem.Location = new Point(_Item.X, _Item.Y);
            _UCItem.Size = new Size(_Item.Width, _Item.Height);
            _UCItem.Text = _Item.ShowText;
            _UCItem.Font = _Item.NowFont;
            _UCItem.Tag = _Item.Field;
            _UCItem.ForeColor = _Item.ShowColor;
            this.Controls.Add(_UCItem);
            // Subscribing here lets a click on the new child deselect the others through
            // _UCItem_SelectedEvent.
            _UCItem.SelectedEvent+=new EventHandler(this._UCItem_SelectedEvent);
        }

        /// <summary>
        /// 加载快递单项目列表
        /// </summary>
        /// <param name="itemList"></param>
        public void AddItem(ArrayList itemList)
        {
            //首先要删除已经不存在的项目
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                // The loop runs from the end so RemoveAt does not shift children not yet checked.
                // A child whose Tag matches no Field in itemList is removed and disposed.
                bool flag=false;
                for (int j = 0; j < itemList.Count; j++)
                {
                    if (this.Controls[i].Tag.ToString().CompareTo(((O_Item)itemList[j]).Field) == 0)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    Control removed = this.Controls[i];
                    this.Controls.RemoveAt(i);
                    removed.Dispose();
                }
            }

            //增加不存在的项目
            for (int i = 0; i < itemList.Count; i++)
            {
                O_Item _O_Item=(O_Item)itemList[i];
                // An item with X of 0 is moved down by 40 per list position so unplaced items do
                // not overlap: the first gains 40 and the third gains 120. This changes the O_Item
                // in the caller's list. Items already on the panel are skipped by AddItem and keep
                // their place.
                if (_O_Item.X == 0)
                {
                    _O_Item.Y += ((i + 1) * 40);
                }
                AddItem(_O_Item);
            }
        }

        /// <summary>
        /// 清除所有快递单项目
        /// </summary>
        public void Clear()
        {
            // The background is detached before the file image is disposed. Children are then
            // disposed from the end and the collection is cleared.
            this.BackgroundImage = null;
            if (m_FileImage != null)
            {
                m_FileImage.Dispose();
                m_FileImage = null;
            }
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                this.Controls[i].Dispose();
            }
            this.Controls.Clear();
        }

        /// <summary>
        /// 返回显示项目的个数
        /// </summary>
        /// <returns></returns>
        public int GetItemCount()
        {
            // Counts every child control, not only UCItem ones.
            return this.Controls.Count;
        }

        /// <summary>
        /// 保存模板
        /// </summary>
        /// <param name="fileName">模板名称</param>
        public  void Save(string fileName)
        {
            // ItemList is emptied first so repeated saves do not add to it. CreateDate is the save
            // time in yyyy-MM-dd HH:mm:ss.
            m_ExpressTemplate.ItemList.Clear();
            m_ExpressTemplate.BackgroudImage = this.BackgroundImage;
            m_ExpressTemplate.CreateDate=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            m_ExpressTemplate.Version="1.0";

            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is UCItem)
                {
                    O_Item _O_Item = new O_Item();
                    // Location and Size are stored as the panel's pixel values.
                    _O_Item.X = this.Controls[i].Location.X;
                    _O_Item.Y = this.Controls[i].Location.Y;
                    _O_Item.Width = this.Controls[i].Size.Width;
                    _O_Item.Height = this.Controls[i].Size.Height;
                    _O_Item.NowFont = this.Controls[i].Font;
                    _O_Item.ShowText = this.Controls[i].Text;
                    _O_Item.Field = this.Controls[i].Tag.ToString();
                    _O_Item.ShowColor = this.Controls[i].ForeColor;
                    m_ExpressTemplate.ItemList.Add(_O_Item);
                }
            }

            new ExpressTemplate().SaveExpressTemplate(m_ExpressTemplate,fileName);
        }


        /// <summary>
        /// 重新输出背景
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With an image present, the panel is filled with the same grey as its BackColor. The
            // image is then drawn once, at its own size, at the top-left, instead of using the
            // base layout.
            if (this.BackgroundImage != null)
            {
                e.Graphics.Clear(Color.FromArgb(122, 128, 144));
                e.Graphics.DrawImage(this.BackgroundImage, 0, 0);
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }


        private void _UCItem_SelectedEvent(object sender, EventArgs e)
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                // Every other UCItem is deselected, while the sender keeps its own state.
                if (this.Controls[i] is UCItem && this.Controls[i] != sender)
                {
                    ((UCItem)this.Controls[i]).Selected = false;
                }
            }
            // Refresh repaints at once so that the selection change shows immediately.
            this.Refresh();
        }
    }
}
