/*
 * Describes one text item of a slip template: its position and box size, its font and color, the
 * Field naming its data column, and ShowText. ShowText is the sample text shown in the designer
 * and in preview. The properties read and write their fields without checks.
 */
using System;
using System.Drawing;

namespace EShopAssistantPrint.Object
{
	/// <summary>
	/// 快递单项目对象
	/// </summary>
	public class O_Item
    {
        private int m_X;
        private int m_Y;
        private int m_Width;
        private int m_Height;
        private Font m_NowFont;
        private Color m_ShowColor;
        private string m_Field;
        private string m_ShowText;

        /// <summary>
        /// Both constructors start with a 10-point 宋体 font and a 150 by 32 box. X and Y start at 0,
        /// which the designer panel treats as not yet placed.
        /// </summary>
        public O_Item()
        {
            m_NowFont = new Font("宋体", 10F);
            this.Width = 150;
            this.Height = 32;
        }

        public O_Item(string showText, string field)
        {
            m_NowFont = new Font("宋体", 10F);
            this.ShowText = showText;
            this.Field = field;
            this.Width = 150;
            this.Height = 32;
        }

        public int X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public int Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public Font NowFont
        {
            get { return m_NowFont; }
            set { m_NowFont = value; }
        }

        public Color ShowColor
        {
            get { return m_ShowColor; }
            set { m_ShowColor = value; }
        }

        public string Field
        {
            get { return m_Field; }
            set { m_Field = value; }
        }

        public string ShowText
        {
            get { return m_ShowText; }
            set { m_ShowText = value; }
        }

    }
}
