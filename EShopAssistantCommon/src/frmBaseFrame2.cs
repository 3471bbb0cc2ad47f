/*
 * Borderless base form. InitData sets TopLevel to false right after the designer code runs, so an
 * instance can be added to another control's Controls collection instead of opening as a window of
 * its own. NowUserLogin is a public slot for the current login, which this class does not set.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TaobaoDataAction;
namespace EShopAssistantCommon
{
    /// <summary>
    /// Summary description for frmBaseFrame.
    /// </summary>
    public class frmBaseFrame2 : System.Windows.Forms.Form
    {
        public UserLogin NowUserLogin;

        private System.ComponentModel.Container components = null;

        public frmBaseFrame2()
        {
            InitializeComponent();
            this.InitData();
        }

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
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(760, 502);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmBaseFrame";
            this.Text = "frmBaseFrame";

        }
        #endregion
        private void InitData()
        {
            this.TopLevel = false;
        }
    }
}
