using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantCommon2
{
	/// <summary>
	/// Summary description for itemLinkLabel.
	/// </summary>
	public class ItemLinkLabel : System.Windows.Forms.LinkLabel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Designer setup runs first so the fixed background colour set next is not overwritten.
        /// </summary>
        public ItemLinkLabel():base()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

            // Light blue background, shown as RGB 230, 242, 255.
            this.BackColor = Color.FromArgb(230, 242, 255);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.FlatStyle = FlatStyle.System ;
            this.LinkColor = Color.Black ;
            this.MouseMove += new MouseEventHandler(ItemLinkLabel_MouseMove);
            this.MouseLeave += new EventHandler(ItemLinkLabel_MouseLeave);
		}
		#endregion

        /// <summary>
        /// Hover turns the link red; MouseLeave restores black, matching the colour set in
        /// InitializeComponent.
        /// </summary>
        private void ItemLinkLabel_MouseMove(object sender, MouseEventArgs e)
        {
            this.LinkColor = Color.Red;
        }

        private void ItemLinkLabel_MouseLeave(object sender, EventArgs e)
        {
            this.LinkColor = Color.Black;
        }
    }
}
