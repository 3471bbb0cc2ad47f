/*
 * The other-information page of the batch upload. Like the trade page, it reads its controls on
 * each property call and returns listing codes. Each radio pair sits in its own panel, so the
 * pairs choose independently. The defaults are 7 days, list at once, and auto relisting on.
 */
using System;
using System.Windows.Forms;

namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// 其它信息: valid period, listing start, auto relisting and story, in the codes
	/// O_SellProductInfo takes.
	/// </summary>
	public class frmProductInfo3 : frmBaseFrame
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbValidPeriod7;
		private System.Windows.Forms.RadioButton rbValidPeriod14;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rbUpShelfType0;
		private System.Windows.Forms.RadioButton rbUpShelfType2;
		private System.Windows.Forms.CheckBox chkAutoUpShelf;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtStory;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmProductInfo3()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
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

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbValidPeriod7 = new System.Windows.Forms.RadioButton();
			this.rbValidPeriod14 = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbUpShelfType0 = new System.Windows.Forms.RadioButton();
			this.rbUpShelfType2 = new System.Windows.Forms.RadioButton();
			this.chkAutoUpShelf = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtStory = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 32);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "有效期";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbValidPeriod14);
			this.panel1.Controls.Add(this.rbValidPeriod7);
			this.panel1.Location = new System.Drawing.Point(136, 22);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(320, 32);
			this.panel1.TabIndex = 1;
			// 
			// rbValidPeriod7
			// 
			this.rbValidPeriod7.Checked = true;
			this.rbValidPeriod7.Location = new System.Drawing.Point(8, 4);
			this.rbValidPeriod7.Name = "rbValidPeriod7";
			this.rbValidPeriod7.TabIndex = 0;
			this.rbValidPeriod7.TabStop = true;
			this.rbValidPeriod7.Text = "7天";
			// 
			// rbValidPeriod14
			// 
			this.rbValidPeriod14.Location = new System.Drawing.Point(152, 4);
			this.rbValidPeriod14.Name = "rbValidPeriod14";
			this.rbValidPeriod14.TabIndex = 1;
			this.rbValidPeriod14.Text = "14天";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 72);
			this.label2.Name = "label2";
			this.label2.TabIndex = 2;
			this.label2.Text = "开始时间";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbUpShelfType2);
			this.panel2.Controls.Add(this.rbUpShelfType0);
			this.panel2.Location = new System.Drawing.Point(136, 62);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(320, 32);
			this.panel2.TabIndex = 3;
			// 
			// rbUpShelfType0
			// 
			this.rbUpShelfType0.Checked = true;
			this.rbUpShelfType0.Location = new System.Drawing.Point(8, 4);
			this.rbUpShelfType0.Name = "rbUpShelfType0";
			this.rbUpShelfType0.TabIndex = 0;
			this.rbUpShelfType0.TabStop = true;
			this.rbUpShelfType0.Text = "立刻上架";
			// 
			// rbUpShelfType2
			// 
			this.rbUpShelfType2.Location = new System.Drawing.Point(152, 4);
			this.rbUpShelfType2.Name = "rbUpShelfType2";
			this.rbUpShelfType2.TabIndex = 1;
			this.rbUpShelfType2.Text = "放入仓库";
			// 
			// chkAutoUpShelf
			// 
			this.chkAutoUpShelf.Checked = true;
			this.chkAutoUpShelf.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAutoUpShelf.Location = new System.Drawing.Point(24, 104);
			this.chkAutoUpShelf.Name = "chkAutoUpShelf";
			this.chkAutoUpShelf.Size = new System.Drawing.Size(200, 24);
			this.chkAutoUpShelf.TabIndex = 4;
			this.chkAutoUpShelf.Text = "自动重发";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 144);
			this.label3.Name = "label3";
			this.label3.TabIndex = 5;
			this.label3.Text = "物品清单";
			// 
			// txtStory
			// 
			this.txtStory.Location = new System.Drawing.Point(144, 140);
			this.txtStory.Multiline = true;
			this.txtStory.Name = "txtStory";
			this.txtStory.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtStory.Size = new System.Drawing.Size(496, 160);
			this.txtStory.TabIndex = 6;
			this.txtStory.Text = "";
			// 
			// frmProductInfo3
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(760, 480);
			this.Controls.Add(this.txtStory);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.chkAutoUpShelf);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Name = "frmProductInfo3";
			this.Text = "frmProductInfo3";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 有效期: "7" or "14" days
		/// </summary>
		public string ValidPeriod
		{
			// Only the 14-day button is tested, so any other state gives "7".
			get { return rbValidPeriod14.Checked ? "14" : "7"; }
		}

		/// <summary>
		/// 开始时间: "0" at once, "2" into the warehouse
		/// </summary>
		public string UpShelfType
		{
			get { return rbUpShelfType2.Checked ? "2" : "0"; }
		}

		/// <summary>
		/// 自动重发: "A" yes, "" no
		/// </summary>
		public string AutoUpShelf
		{
			// When unchecked this yields an empty string rather than a code.
			get { return chkAutoUpShelf.Checked ? "A" : ""; }
		}

		/// <summary>
		/// 物品清单
		/// </summary>
		public string Story
		{
			// Unlike the other text properties this is not trimmed, and it keeps the line breaks
			// of the multiline box.
			get { return txtStory.Text; }
		}
	}
}
