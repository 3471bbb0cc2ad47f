/*
 * Tab page for the Crownwood Magic tab control that shows one hosted control inside a panel that
 * fills the page, together with a title and a RequireLogin flag. The designer code creates the
 * panel, but only the two constructors that take a control put that control into the panel and add
 * the panel to the page. The parameterless constructor therefore leaves the page empty.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantCommon
{
    /// <summary>
    /// ChildTabPage类
    /// </summary>
    public class ChildTabPage : Crownwood.Magic.Controls.TabPage
    {
        private System.Windows.Forms.Panel ContextPanel;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts as true; only the three-argument constructor changes it.
        /// </summary>
        public bool RequireLogin=true;

        public ChildTabPage():base()
        {
            InitializeComponent();
        }
        public ChildTabPage(Control contextControl,string title) : base()
        {  
            InitializeComponent();

            // With Fill docking, the hosted control resizes along with the panel, and the panel in
            // turn fills the page.
            contextControl.Dock = DockStyle.Fill;
            contextControl.Show();

            this.ContextPanel.Dock = DockStyle.Fill;
            this.ContextPanel.Controls.Add(contextControl);
            this.ContextPanel.Controls.Add(contextControl);
            this.Controls.Add(this.ContextPanel);
            this.Title = title;
        }
        public ChildTabPage(Control contextControl, string title,bool _RequireLogin)
            : base()
        {
            InitializeComponent();

            contextControl.Dock = DockStyle.Fill;
            contextControl.Show();

            this.ContextPanel.Dock = DockStyle.Fill;
            this.ContextPanel.Controls.Add(contextControl);
            this.ContextPanel.Controls.Add(contextControl);
            this.Controls.Add(this.ContextPanel);
            this.Title = title;

            // Uses the same layout as the two-argument constructor and additionally sets
            // RequireLogin from the argument.
            this.RequireLogin = _RequireLogin;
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

        private void InitializeComponent()
        {
            this.ContextPanel = new System.Windows.Forms.Panel();
            // 
            // ContextPanel
            // 
            this.ContextPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContextPanel.Location = new System.Drawing.Point(17, 17);
            this.ContextPanel.Name = "ContextPanel";
            this.ContextPanel.TabIndex = 0;
            // 
            // ChildTabPage
            // 
            this.Size = new System.Drawing.Size(1000, 1000);

        }
        #endregion
    }
}
