/*
 * Link label that cycles through advertisement items. InitData starts a background thread that
 * downloads an XML list from a fixed address and parses each Item block into a text and a link.
 * The designer timer fires every 120000 ms (two minutes) and shows the next item, keeping its link
 * in Tag, and a click opens whatever link Tag holds. Until the first tick, the label keeps its
 * initial text and Tag stays null, so clicks do nothing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace EShopAssistantCommon2
{
	/// <summary>
	/// Summary description for AdvItemLinkLabel.
	/// </summary>
	public class AdvItemLinkLabel : ItemLinkLabel
	{
		/// <summary>
		/// Filled by the download thread and read by the timer. m_Pos is the index of the item that
		/// the next tick shows.
		/// </summary>
		private ArrayList m_AdvList ;
        private int m_Pos;
        private System.Windows.Forms.Timer AdvTimer;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        public AdvItemLinkLabel():base()
		{
            InitializeComponent();
            InitData();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AdvTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.AdvTimer.Enabled = true;
            this.AdvTimer.Interval = 120000;
            this.AdvTimer.Tick += new System.EventHandler(this.AdvTimer_Tick);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.toolTip1.SetToolTip(this, "单击,查看详细信息");
            this.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AdvItemLinkLabel_LinkClicked);

        }

        private void InitData()
        {
            m_Pos = 0;
            m_AdvList = new ArrayList();

            Thread td = new Thread(new ThreadStart(GetAdvList));
            td.IsBackground = true;
            td.Start();
        }

        /// <summary>
        /// Splits the page into &lt;Item&gt;...&lt;/Item&gt; blocks. In each block it takes the
        /// text that follows "value=" plus one character and ends one character before "/&gt;". For
        /// example, &lt;Text value="Sale"/&gt; gives Sale.
        /// </summary>
        public void GetAdvList()
        {
            string sUrl = "http://ads.example/Adv/Soft.xml" ;
            const int codePage = 54936;
            string context = RenveRix.Common.HtmlPage.GetPageContextByGet(sUrl, codePage);

            //解析
            ArrayList arrlist = RenveRix.Common.ParseContext.GetHandleGroupResult(context,"<Item>(?<ItemContext>.+?)</Item>");
            for (int i = 0; i < arrlist.Count; i++)
            {
                string str = ((System.Text.RegularExpressions.GroupCollection)arrlist[i])["ItemContext"].ToString();
                AdvItemLinkLabel.Item obj = new AdvItemLinkLabel.Item();
                obj.Text = RenveRix.Common.ParseContext.GetHandleGroupResultValue(str, "<Text value=.(?<ItemText>.+?)./>") ;
                obj.Url = RenveRix.Common.ParseContext.GetHandleGroupResultValue(str, "<Url value=.(?<ItemText>.+?)./>") ;
                m_AdvList.Add(obj);
            }
        }

        private void AdvItemLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (this.Tag != null)
                {
                    RenveRix.Common.Util.OpenUrl(this.Tag.ToString());
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// With three items, the ticks show items 0, 1 and 2 and then wrap back to 0. With an empty
        /// list nothing is shown: m_Pos goes to 1 and is reset to 0, so the label waits for the
        /// list to fill. A tick that throws is ignored.
        /// </summary>
        private void AdvTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (m_Pos <= m_AdvList.Count - 1)
                {
                    AdvItemLinkLabel.Item item = (AdvItemLinkLabel.Item)m_AdvList[m_Pos];
                    this.Text = item.Text;
                    this.Tag = item.Url;
                }
                m_Pos++;
                if (m_Pos >= m_AdvList.Count)
                {
                    m_Pos = 0;
                }
            }
            catch (Exception) { }
        }
        #endregion

        private class Item
        {
            public string Text;
            public string Url;
        }


    }
}
