/*
 * The trade-information page of the batch upload. Its public properties turn the current state of
 * its controls into the string codes a listing takes. Nothing is cached: each getter reads its
 * control when called, so values reflect the page at that moment. Province and city can only be
 * filled through the area picker dialog. Freight amounts are passed on as typed, trimmed and
 * unchecked.
 */
using System;
using System.Windows.Forms;
using EShopAssistantCommon;

namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// 交易信息: discount, seller location, warranty, invoice and freight, in the codes
	/// O_SellProductInfo takes.
	/// </summary>
	public class frmProductInfo2 : frmBaseFrame
	{
		private System.Windows.Forms.CheckBox chkDiscountType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtProvince;
		private System.Windows.Forms.TextBox txtCity;
		private System.Windows.Forms.Button btnSelectArea;
		private System.Windows.Forms.CheckBox chkWarranty;
		private System.Windows.Forms.CheckBox chkInvoice;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbFreightPay2;
		private System.Windows.Forms.RadioButton rbFreightPay1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtPostFreight;
		private System.Windows.Forms.TextBox txtExpressFreight;
		private System.Windows.Forms.TextBox txtEMSFreight;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The properties read the controls directly, so they are usable only after
		/// InitializeComponent has created them.
		/// </summary>
		public frmProductInfo2()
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
				// components is never assigned in this class, so this check is skipped and only
				// the base disposal runs.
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
			this.chkDiscountType = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtProvince = new System.Windows.Forms.TextBox();
			this.txtCity = new System.Windows.Forms.TextBox();
			this.btnSelectArea = new System.Windows.Forms.Button();
			this.chkWarranty = new System.Windows.Forms.CheckBox();
			this.chkInvoice = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbFreightPay2 = new System.Windows.Forms.RadioButton();
			this.rbFreightPay1 = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPostFreight = new System.Windows.Forms.TextBox();
			this.txtExpressFreight = new System.Windows.Forms.TextBox();
			this.txtEMSFreight = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkDiscountType
			// 
			this.chkDiscountType.Location = new System.Drawing.Point(24, 24);
			this.chkDiscountType.Name = "chkDiscountType";
			this.chkDiscountType.Size = new System.Drawing.Size(200, 24);
			this.chkDiscountType.TabIndex = 0;
			this.chkDiscountType.Text = "参与会员打折";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 68);
			this.label1.Name = "label1";
			this.label1.TabIndex = 1;
			this.label1.Text = "所在地(省/市)";
			// 
			// txtProvince
			// 
			this.txtProvince.Location = new System.Drawing.Point(144, 64);
			this.txtProvince.Name = "txtProvince";
			this.txtProvince.ReadOnly = true;
			this.txtProvince.TabIndex = 2;
			this.txtProvince.Text = "";
			// 
			// txtCity
			// 
			this.txtCity.Location = new System.Drawing.Point(256, 64);
			this.txtCity.Name = "txtCity";
			this.txtCity.ReadOnly = true;
			this.txtCity.TabIndex = 3;
			this.txtCity.Text = "";
			// 
			// btnSelectArea
			// 
			this.btnSelectArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSelectArea.Location = new System.Drawing.Point(368, 64);
			this.btnSelectArea.Name = "btnSelectArea";
			this.btnSelectArea.TabIndex = 4;
			this.btnSelectArea.Text = "选择地区";
			this.btnSelectArea.Click += new System.EventHandler(this.btnSelectArea_Click);
			// 
			// chkWarranty
			// 
			this.chkWarranty.Location = new System.Drawing.Point(24, 104);
			this.chkWarranty.Name = "chkWarranty";
			this.chkWarranty.TabIndex = 5;
			this.chkWarranty.Text = "保修";
			// 
			// chkInvoice
			// 
			this.chkInvoice.Location = new System.Drawing.Point(144, 104);
			this.chkInvoice.Name = "chkInvoice";
			this.chkInvoice.TabIndex = 6;
			this.chkInvoice.Text = "发票";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbFreightPay1);
			this.panel1.Controls.Add(this.rbFreightPay2);
			this.panel1.Location = new System.Drawing.Point(16, 136);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(400, 32);
			this.panel1.TabIndex = 7;
			// 
			// rbFreightPay2
			// 
			this.rbFreightPay2.Location = new System.Drawing.Point(8, 4);
			this.rbFreightPay2.Name = "rbFreightPay2";
			this.rbFreightPay2.Size = new System.Drawing.Size(120, 24);
			this.rbFreightPay2.TabIndex = 0;
			this.rbFreightPay2.Text = "卖家承担运费";
			// 
			// rbFreightPay1
			// 
			this.rbFreightPay1.Checked = true;
			this.rbFreightPay1.Location = new System.Drawing.Point(152, 4);
			this.rbFreightPay1.Name = "rbFreightPay1";
			this.rbFreightPay1.Size = new System.Drawing.Size(120, 24);
			this.rbFreightPay1.TabIndex = 1;
			this.rbFreightPay1.TabStop = true;
			this.rbFreightPay1.Text = "买家承担运费";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 20);
			this.label2.TabIndex = 8;
			this.label2.Text = "平邮";
			// 
			// txtPostFreight
			// 
			this.txtPostFreight.Location = new System.Drawing.Point(88, 180);
			this.txtPostFreight.Name = "txtPostFreight";
			this.txtPostFreight.Size = new System.Drawing.Size(56, 21);
			this.txtPostFreight.TabIndex = 9;
			this.txtPostFreight.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(168, 184);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 20);
			this.label3.TabIndex = 10;
			this.label3.Text = "快递";
			// 
			// txtExpressFreight
			// 
			this.txtExpressFreight.Location = new System.Drawing.Point(208, 180);
			this.txtExpressFreight.Name = "txtExpressFreight";
			this.txtExpressFreight.Size = new System.Drawing.Size(56, 21);
			this.txtExpressFreight.TabIndex = 11;
			this.txtExpressFreight.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(288, 184);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 20);
			this.label4.TabIndex = 12;
			this.label4.Text = "EMS";
			// 
			// txtEMSFreight
			// 
			this.txtEMSFreight.Location = new System.Drawing.Point(328, 180);
			this.txtEMSFreight.Name = "txtEMSFreight";
			this.txtEMSFreight.Size = new System.Drawing.Size(56, 21);
			this.txtEMSFreight.TabIndex = 13;
			this.txtEMSFreight.Text = "";
			// 
			// frmProductInfo2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(760, 480);
			this.Controls.Add(this.txtEMSFreight);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtExpressFreight);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtPostFreight);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.chkInvoice);
			this.Controls.Add(this.chkWarranty);
			this.Controls.Add(this.btnSelectArea);
			this.Controls.Add(this.txtCity);
			this.Controls.Add(this.txtProvince);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkDiscountType);
			this.Name = "frmProductInfo2";
			this.Text = "frmProductInfo2";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 会员打折: "true" or "false"
		/// </summary>
		public string DiscountType
		{
			// These are lowercase literals, not bool.ToString, which would give "True" or "False".
			get { return chkDiscountType.Checked ? "true" : "false"; }
		}

		/// <summary>
		/// 省份
		/// </summary>
		public string Province
		{
			// The box is read-only and starts empty, so this is "" until an area has been picked.
			get { return txtProvince.Text.Trim(); }
		}

		/// <summary>
		/// 城市
		/// </summary>
		public string City
		{
			get { return txtCity.Text.Trim(); }
		}

		/// <summary>
		/// 保修: "1" yes, "0" no
		/// </summary>
		public string Warranty
		{
			get { return chkWarranty.Checked ? "1" : "0"; }
		}

		/// <summary>
		/// 发票: "1" yes, "0" no
		/// </summary>
		public string Invoice
		{
			get { return chkInvoice.Checked ? "1" : "0"; }
		}

		/// <summary>
		/// 运费承担: "2" the seller, "1" the buyer
		/// </summary>
		public string FreightPay
		{
			// Both radios share panel1, so only one can be checked. rbFreightPay1 starts checked,
			// so an untouched page gives "1".
			get { return rbFreightPay2.Checked ? "2" : "1"; }
		}

		/// <summary>
		/// 平邮运费
		/// </summary>
		public string PostFreight
		{
			// An empty box gives ""; non-numeric text such as "abc" is passed on as it is.
			get { return txtPostFreight.Text.Trim(); }
		}

		/// <summary>
		/// 快递运费
		/// </summary>
		public string ExpressFreight
		{
			get { return txtExpressFreight.Text.Trim(); }
		}

		/// <summary>
		/// EMS运费
		/// </summary>
		public string EMSFreight
		{
			get { return txtEMSFreight.Text.Trim(); }
		}

		private void btnSelectArea_Click(object sender, EventArgs e)
		{
			frmZone CObj = new frmZone();
			// Cancelling the picker leaves the earlier province and city in place.
			if (CObj.ShowDialog() == DialogResult.OK)
			{
				txtProvince.Text = CObj.Province;
				txtCity.Text = CObj.City;
			}
		}
	}
}
