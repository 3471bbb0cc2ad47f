/*
 * Edits one product record: its name, category, stock, prices, image, remark, a grid of up to
 * twenty short parameters and five free-text parameter tabs. Each constructor builds the controls,
 * sets price precision, creates the parameter grid and binds the product type list. For an
 * existing product, the Load handler calls ReadData, which copies the stored object into the
 * controls. Save collects the controls into an O_LocalProductInfo through GetProductInfo and
 * either inserts or updates it, depending on m_ProductID. Delete removes the record by key.
 * Changing the product type rebuilds the grid and the tab captions, which clears any parameter
 * values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using EShopAssistantAction;
using EShopAssistantAction.Object;

namespace EShopAssistantMaster
{
	/// <summary>
	/// frmProductInfo 的摘要说明。
	/// </summary>
	public class frmProductInfo : frmAddBaseDialog
	{
        /// <summary>
        /// Key of the record being edited. It is null for a new product until the first successful
        /// insert stores the generated key here, and it decides between insert and update in
        /// btnSave_Click.
        /// </summary>
        private string m_ProductID;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage6;
        private RenveRix.Control.LORVATECLabel label1;
        private RenveRix.Control.LORVATECLabel label2;
        private RenveRix.Control.LORVATECLabel label3;
        private RenveRix.Control.LORVATECLabel label4;
        private RenveRix.Control.LORVATECLabel label5;
        private RenveRix.Control.LORVATECLabel label6;
        private RenveRix.Control.LORVATECLabel label7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private RenveRix.Control.LORVATECButton btnDelete;
        private RenveRix.Control.LORVATECButton btnSave;
        private RenveRix.Control.LORVATECButton btnClose;
        /// <summary>
        /// Tag holds the file path of the picture shown. Only SetImage sets it, and GetProductInfo
        /// reads it as the stored image path.
        /// </summary>
        private RenveRix.Control.LORVATECPictureBox pbProductImage;
        private RenveRix.Control.LORVATECNumericTextBox txtStockQuantity;
        private RenveRix.Control.LORVATECTextBox txtProductName;
        private RenveRix.Control.LORVATECTextBox txtRemark;
        private RenveRix.Control.LORVATECNumericTextBox txtVipPrice;
        private RenveRix.Control.LORVATECNumericTextBox txtSellPrice;
        private RenveRix.Control.LORVATECNumericTextBox txtPurchasePrice;
        private RenveRix.Control.LORVATECNumericTextBox txtMarketPrice;
        private System.Windows.Forms.Panel AttributePanel;
        private RenveRix.Control.LORVATECLabel label8;
        /// <summary>
        /// Bound in InitData to the product type list. Its SelectedValue is the type code used to
        /// fetch the attribute list and saved as ProductType.
        /// </summary>
        private RenveRix.Control.LORVATECComboBox cmbProductType;
        /// <summary>
        /// Built in code by CreateAttributeGrid, not by the designer. Row 0 is the header, and
        /// column 2 of rows 1 to 20 holds the values exchanged with Attribute1 to Attribute20.
        /// </summary>
        private RenveRix.Control.LORVATECGrid m_AttributeGrid;
        private RenveRix.Control.LORVATECTextBox txtBigAttribute1;
        private RenveRix.Control.LORVATECTextBox txtBigAttribute2;
        private RenveRix.Control.LORVATECTextBox txtBigAttribute3;
        private RenveRix.Control.LORVATECTextBox txtBigAttribute4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private RenveRix.Control.LORVATECLinkLabel lblSelectImage;
        /// <summary>
        /// The filter limits the choice to .jpg and .gif files.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ImageOpenFileDialog;
        /// <summary>
        /// The red asterisk sits beside the product name, the one field CheckData requires.
        /// </summary>
        private RenveRix.Control.LORVATECInfoLabel label13;
        private RenveRix.Control.LORVATECLabel lorvatecLabel1;
        private RenveRix.Control.LORVATECNumericTextBox txtLimitStockQuantity;
        private RenveRix.Control.LORVATECLinkLabel llSelectCategory;
        /// <summary>
        /// Read-only. Text shows the category name and Tag holds the category code; both are set
        /// together by the category dialog or by ReadData.
        /// </summary>
        private RenveRix.Control.LORVATECTextBox txtCategoryName;
        private System.Windows.Forms.TabPage tabPage7;
        /// <summary>
        /// A plain TextBox filling tabPage7, unlike the other four large parameter boxes. It maps
        /// to BigAttribute5.
        /// </summary>
        private System.Windows.Forms.TextBox txtBigAttribute5;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor for a new product. m_ProductID stays null, so Save inserts, Delete does
        /// nothing and Load reads nothing. The grid is filled here for the initially selected type.
        /// </summary>
        public frmProductInfo()
        {
     
            // Must run first, because Init and InitData work on the controls it creates.
            InitializeComponent();
            Init();
            // Binding a non-empty list selects its first entry, which gives ReadAttributeListData
            // below a SelectedValue to use.
            InitData();
            m_ProductID = null;

            ReadAttributeListData();
		}

        /// <summary>
        /// Constructor for an existing product. Its data is read in frmProductInfo_Load, after the
        /// form and the grid exist.
        /// </summary>
        public frmProductInfo(string productID)
        {
           
            InitializeComponent();
            Init();
            InitData();
            m_ProductID = productID;
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
        protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal. The base class then
			// releases the form itself.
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
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmProductInfo));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txtCategoryName = new RenveRix.Control.LORVATECTextBox();
            this.llSelectCategory = new RenveRix.Control.LORVATECLinkLabel();
            this.txtLimitStockQuantity = new RenveRix.Control.LORVATECNumericTextBox();
            this.lorvatecLabel1 = new RenveRix.Control.LORVATECLabel();
            this.label13 = new RenveRix.Control.LORVATECInfoLabel();
            this.lblSelectImage = new RenveRix.Control.LORVATECLinkLabel();
            this.cmbProductType = new RenveRix.Control.LORVATECComboBox();
            this.label8 = new RenveRix.Control.LORVATECLabel();
            this.pbProductImage = new RenveRix.Control.LORVATECPictureBox();
            this.txtStockQuantity = new RenveRix.Control.LORVATECNumericTextBox();
            this.txtProductName = new RenveRix.Control.LORVATECTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtRemark = new RenveRix.Control.LORVATECTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txtVipPrice = new RenveRix.Control.LORVATECNumericTextBox();
            this.txtSellPrice = new RenveRix.Control.LORVATECNumericTextBox();
            this.txtPurchasePrice = new RenveRix.Control.LORVATECNumericTextBox();
            this.txtMarketPrice = new RenveRix.Control.LORVATECNumericTextBox();
            this.label2 = new RenveRix.Control.LORVATECLabel();
            this.label3 = new RenveRix.Control.LORVATECLabel();
            this.label4 = new RenveRix.Control.LORVATECLabel();
            this.label5 = new RenveRix.Control.LORVATECLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new RenveRix.Control.LORVATECLabel();
            this.label6 = new RenveRix.Control.LORVATECLabel();
            this.label1 = new RenveRix.Control.LORVATECLabel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.AttributePanel = new System.Windows.Forms.Panel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.txtBigAttribute1 = new RenveRix.Control.LORVATECTextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.txtBigAttribute2 = new RenveRix.Control.LORVATECTextBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.txtBigAttribute3 = new RenveRix.Control.LORVATECTextBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.txtBigAttribute4 = new RenveRix.Control.LORVATECTextBox();
            this.btnDelete = new RenveRix.Control.LORVATECButton();
            this.btnSave = new RenveRix.Control.LORVATECButton();
            this.btnClose = new RenveRix.Control.LORVATECButton();
            this.ImageOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.txtBigAttribute5 = new System.Windows.Forms.TextBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Location = new System.Drawing.Point(16, 16);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(664, 416);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtCategoryName);
            this.tabPage1.Controls.Add(this.llSelectCategory);
            this.tabPage1.Controls.Add(this.txtLimitStockQuantity);
            this.tabPage1.Controls.Add(this.lorvatecLabel1);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.lblSelectImage);
            this.tabPage1.Controls.Add(this.cmbProductType);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.pbProductImage);
            this.tabPage1.Controls.Add(this.txtStockQuantity);
            this.tabPage1.Controls.Add(this.txtProductName);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(656, 391);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "基本信息";
            // 
            // txtCategoryName
            // 
            this.txtCategoryName.Location = new System.Drawing.Point(120, 45);
            this.txtCategoryName.MaxLength = 100;
            this.txtCategoryName.Name = "txtCategoryName";
            this.txtCategoryName.ReadOnly = true;
            this.txtCategoryName.RequireEnterEvent = true;
            this.txtCategoryName.Size = new System.Drawing.Size(168, 21);
            this.txtCategoryName.TabIndex = 23;
            this.txtCategoryName.Text = "";
            // 
            // llSelectCategory
            // 
            this.llSelectCategory.Location = new System.Drawing.Point(296, 48);
            this.llSelectCategory.Name = "llSelectCategory";
            this.llSelectCategory.Size = new System.Drawing.Size(56, 23);
            this.llSelectCategory.TabIndex = 22;
            this.llSelectCategory.TabStop = true;
            this.llSelectCategory.Text = "选择类目";
            this.llSelectCategory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSelectCategory_LinkClicked);
            // 
            // txtLimitStockQuantity
            // 
            this.txtLimitStockQuantity.DecimalLen = 0;
            this.txtLimitStockQuantity.Location = new System.Drawing.Point(120, 104);
            this.txtLimitStockQuantity.MaxLength = 8;
            this.txtLimitStockQuantity.Name = "txtLimitStockQuantity";
            this.txtLimitStockQuantity.RequireEnterEvent = true;
            this.txtLimitStockQuantity.Size = new System.Drawing.Size(168, 21);
            this.txtLimitStockQuantity.TabIndex = 20;
            this.txtLimitStockQuantity.Text = "";
            this.txtLimitStockQuantity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lorvatecLabel1
            // 
            this.lorvatecLabel1.Location = new System.Drawing.Point(16, 112);
            this.lorvatecLabel1.Name = "lorvatecLabel1";
            this.lorvatecLabel1.TabIndex = 19;
            this.lorvatecLabel1.Text = "警戒库存：";
            // 
            // label13
            // 
            this.label13.ForeColor = System.Drawing.Color.Red;
            this.label13.Location = new System.Drawing.Point(296, 22);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(24, 18);
            this.label13.TabIndex = 17;
            this.label13.Text = "*";
            // 
            // lblSelectImage
            // 
            this.lblSelectImage.Location = new System.Drawing.Point(592, 168);
            this.lblSelectImage.Name = "lblSelectImage";
            this.lblSelectImage.Size = new System.Drawing.Size(56, 23);
            this.lblSelectImage.TabIndex = 16;
            this.lblSelectImage.TabStop = true;
            this.lblSelectImage.Text = "选择图片";
            this.lblSelectImage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblSelectImage_LinkClicked);
            // 
            // cmbProductType
            // 
            this.cmbProductType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProductType.Location = new System.Drawing.Point(120, 136);
            this.cmbProductType.Name = "cmbProductType";
            this.cmbProductType.Size = new System.Drawing.Size(168, 20);
            this.cmbProductType.TabIndex = 3;
            this.cmbProductType.SelectedIndexChanged += new System.EventHandler(this.cmbProductType_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 136);
            this.label8.Name = "label8";
            this.label8.TabIndex = 14;
            this.label8.Text = "商品类型：";
            // 
            // pbProductImage
            // 
            this.pbProductImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbProductImage.Location = new System.Drawing.Point(400, 16);
            this.pbProductImage.Name = "pbProductImage";
            this.pbProductImage.Size = new System.Drawing.Size(240, 144);
            this.pbProductImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbProductImage.TabIndex = 12;
            this.pbProductImage.TabStop = false;
            // 
            // txtStockQuantity
            // 
            this.txtStockQuantity.DecimalLen = 0;
            this.txtStockQuantity.Location = new System.Drawing.Point(120, 72);
            this.txtStockQuantity.MaxLength = 8;
            this.txtStockQuantity.Name = "txtStockQuantity";
            this.txtStockQuantity.RequireEnterEvent = true;
            this.txtStockQuantity.Size = new System.Drawing.Size(168, 21);
            this.txtStockQuantity.TabIndex = 2;
            this.txtStockQuantity.Text = "";
            this.txtStockQuantity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtProductName
            // 
            this.txtProductName.Location = new System.Drawing.Point(120, 16);
            this.txtProductName.MaxLength = 100;
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.RequireEnterEvent = true;
            this.txtProductName.Size = new System.Drawing.Size(168, 21);
            this.txtProductName.TabIndex = 0;
            this.txtProductName.Text = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtRemark);
            this.groupBox2.Location = new System.Drawing.Point(280, 200);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(368, 176);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "说明";
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new System.Drawing.Point(8, 24);
            this.txtRemark.Multiline = true;
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.RequireEnterEvent = true;
            this.txtRemark.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRemark.Size = new System.Drawing.Size(352, 136);
            this.txtRemark.TabIndex = 8;
            this.txtRemark.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtVipPrice);
            this.groupBox1.Controls.Add(this.txtSellPrice);
            this.groupBox1.Controls.Add(this.txtPurchasePrice);
            this.groupBox1.Controls.Add(this.txtMarketPrice);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Location = new System.Drawing.Point(16, 200);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(248, 176);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "价格";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(220, 140);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(24, 23);
            this.label12.TabIndex = 12;
            this.label12.Text = "元";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(220, 110);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(24, 23);
            this.label11.TabIndex = 11;
            this.label11.Text = "元";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(220, 70);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(24, 23);
            this.label10.TabIndex = 10;
            this.label10.Text = "元";
            // 
            // txtVipPrice
            // 
            this.txtVipPrice.DecimalLen = 0;
            this.txtVipPrice.Location = new System.Drawing.Point(104, 136);
            this.txtVipPrice.MaxLength = 8;
            this.txtVipPrice.Name = "txtVipPrice";
            this.txtVipPrice.RequireEnterEvent = true;
            this.txtVipPrice.Size = new System.Drawing.Size(112, 21);
            this.txtVipPrice.TabIndex = 7;
            this.txtVipPrice.Text = "";
            this.txtVipPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSellPrice
            // 
            this.txtSellPrice.DecimalLen = 0;
            this.txtSellPrice.Location = new System.Drawing.Point(104, 104);
            this.txtSellPrice.MaxLength = 8;
            this.txtSellPrice.Name = "txtSellPrice";
            this.txtSellPrice.RequireEnterEvent = true;
            this.txtSellPrice.Size = new System.Drawing.Size(112, 21);
            this.txtSellPrice.TabIndex = 6;
            this.txtSellPrice.Text = "";
            this.txtSellPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPurchasePrice
            // 
            this.txtPurchasePrice.DecimalLen = 0;
            this.txtPurchasePrice.Location = new System.Drawing.Point(104, 64);
            this.txtPurchasePrice.MaxLength = 8;
            this.txtPurchasePrice.Name = "txtPurchasePrice";
            this.txtPurchasePrice.RequireEnterEvent = true;
            this.txtPurchasePrice.Size = new System.Drawing.Size(112, 21);
            this.txtPurchasePrice.TabIndex = 5;
            this.txtPurchasePrice.Text = "";
            this.txtPurchasePrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMarketPrice
            // 
            this.txtMarketPrice.DecimalLen = 0;
            this.txtMarketPrice.Location = new System.Drawing.Point(104, 24);
            this.txtMarketPrice.MaxLength = 8;
            this.txtMarketPrice.Name = "txtMarketPrice";
            this.txtMarketPrice.RequireEnterEvent = true;
            this.txtMarketPrice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtMarketPrice.Size = new System.Drawing.Size(112, 21);
            this.txtMarketPrice.TabIndex = 4;
            this.txtMarketPrice.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.TabIndex = 1;
            this.label2.Text = "市场价格：";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.TabIndex = 2;
            this.label3.Text = "批发价格：";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 112);
            this.label4.Name = "label4";
            this.label4.TabIndex = 3;
            this.label4.Text = "销售价格：";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 144);
            this.label5.Name = "label5";
            this.label5.TabIndex = 4;
            this.label5.Text = "Vip价格：";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(220, 30);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 23);
            this.label9.TabIndex = 9;
            this.label9.Text = "元";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 80);
            this.label7.Name = "label7";
            this.label7.TabIndex = 6;
            this.label7.Text = "库存：";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 48);
            this.label6.Name = "label6";
            this.label6.TabIndex = 5;
            this.label6.Text = "商品类目：";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "商品名称：";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.AttributePanel);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(656, 391);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "商品参数1";
            // 
            // AttributePanel
            // 
            this.AttributePanel.Location = new System.Drawing.Point(8, 8);
            this.AttributePanel.Name = "AttributePanel";
            this.AttributePanel.Size = new System.Drawing.Size(640, 376);
            this.AttributePanel.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.txtBigAttribute1);
            this.tabPage3.Location = new System.Drawing.Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(656, 391);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "商品参数2";
            // 
            // txtBigAttribute1
            // 
            this.txtBigAttribute1.Location = new System.Drawing.Point(16, 8);
            this.txtBigAttribute1.Multiline = true;
            this.txtBigAttribute1.Name = "txtBigAttribute1";
            this.txtBigAttribute1.RequireEnterEvent = true;
            this.txtBigAttribute1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBigAttribute1.Size = new System.Drawing.Size(632, 376);
            this.txtBigAttribute1.TabIndex = 0;
            this.txtBigAttribute1.Text = "";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.txtBigAttribute2);
            this.tabPage4.Location = new System.Drawing.Point(4, 21);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(656, 391);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "商品参数3";
            // 
            // txtBigAttribute2
            // 
            this.txtBigAttribute2.Location = new System.Drawing.Point(16, 8);
            this.txtBigAttribute2.Multiline = true;
            this.txtBigAttribute2.Name = "txtBigAttribute2";
            this.txtBigAttribute2.RequireEnterEvent = true;
            this.txtBigAttribute2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBigAttribute2.Size = new System.Drawing.Size(632, 376);
            this.txtBigAttribute2.TabIndex = 0;
            this.txtBigAttribute2.Text = "";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.txtBigAttribute3);
            this.tabPage5.Location = new System.Drawing.Point(4, 21);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(656, 391);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "商品参数4";
            // 
            // txtBigAttribute3
            // 
            this.txtBigAttribute3.Location = new System.Drawing.Point(16, 8);
            this.txtBigAttribute3.Multiline = true;
            this.txtBigAttribute3.Name = "txtBigAttribute3";
            this.txtBigAttribute3.RequireEnterEvent = true;
            this.txtBigAttribute3.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBigAttribute3.Size = new System.Drawing.Size(632, 376);
            this.txtBigAttribute3.TabIndex = 0;
            this.txtBigAttribute3.Text = "";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.txtBigAttribute4);
            this.tabPage6.Location = new System.Drawing.Point(4, 21);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(656, 391);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "商品参数5";
            // 
            // txtBigAttribute4
            // 
            this.txtBigAttribute4.Location = new System.Drawing.Point(16, 8);
            this.txtBigAttribute4.Multiline = true;
            this.txtBigAttribute4.Name = "txtBigAttribute4";
            this.txtBigAttribute4.RequireEnterEvent = true;
            this.txtBigAttribute4.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBigAttribute4.Size = new System.Drawing.Size(632, 376);
            this.txtBigAttribute4.TabIndex = 0;
            this.txtBigAttribute4.Text = "";
            // 
            // btnDelete
            // 
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDelete.Location = new System.Drawing.Point(448, 440);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "删除";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSave.Location = new System.Drawing.Point(528, 440);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnClose.Location = new System.Drawing.Point(608, 440);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ImageOpenFileDialog
            // 
            this.ImageOpenFileDialog.Filter = "jpg文件|*.jpg|gif文件|*.gif";
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.txtBigAttribute5);
            this.tabPage7.Location = new System.Drawing.Point(4, 21);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(656, 391);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "商品参数6";
            // 
            // txtBigAttribute5
            // 
            this.txtBigAttribute5.Location = new System.Drawing.Point(8, 8);
            this.txtBigAttribute5.Multiline = true;
            this.txtBigAttribute5.Name = "txtBigAttribute5";
            this.txtBigAttribute5.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBigAttribute5.Size = new System.Drawing.Size(640, 368);
            this.txtBigAttribute5.TabIndex = 0;
            this.txtBigAttribute5.Text = "";
            // 
            // frmProductInfo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(694, 468);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmProductInfo";
            this.Text = "商品信息";
            this.Load += new System.EventHandler(this.frmProductInfo_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Intentionally empty: this dialog does not use a group code.
        /// </summary>
        public override void SetGroupCode(string groupCode)
        {

        }

        /// <summary>
        /// Called once from each constructor, after InitializeComponent and before InitData.
        /// </summary>
        private void Init()
        {
            // Prices accept two decimal places. Stock and alert level keep the designer's
            // DecimalLen of 0, so they parse as int in GetProductInfo.
            txtMarketPrice.DecimalLen = 2;
            txtPurchasePrice.DecimalLen = 2;
            txtSellPrice.DecimalLen = 2;
            txtVipPrice.DecimalLen = 2;
            // The grid must exist before ReadAttributeListData or ReadData write into it.
            CreateAttributeGrid();
        }

        private void CreateAttributeGrid()
        {
            // Docked to fill AttributePanel, so it takes the whole first parameter tab.
            m_AttributeGrid = new RenveRix.Control.LORVATECGrid();
            m_AttributeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            AttributePanel.Controls.Add(m_AttributeGrid);
            // One header row and three columns: row header, parameter caption and parameter
            // description. Data rows are appended in ReadAttributeListData.
            m_AttributeGrid.Redim(1, 3);
            // Marks row 0 as a fixed header. This is why ReadAttributeListData removes rows
            // starting at index 1.
            m_AttributeGrid.FixedRows = 1;
            m_AttributeGrid[0, 0] = new RenveRix.Control.LORVATECGrid.GridRowHeader("");
            m_AttributeGrid[0, 1] = new SourceGrid3.Cells.Real.ColumnHeader("商品参数");
            m_AttributeGrid[0, 2] = new SourceGrid3.Cells.Real.ColumnHeader("参数说明");

            // Fixed widths with stretching off, so the description column keeps 385 pixels however
            // the panel is sized.
            m_AttributeGrid.Columns.SetWidth(0, m_AttributeGrid.ROWHEADERWIDTH);
            m_AttributeGrid.Columns.SetWidth(1, 100);
            m_AttributeGrid.Columns.SetWidth(2, 385);
            // Sorting is turned off on both header cells just after this line. ReadData and
            // GetProductInfo address rows 1 to 20 by position, so a sort would pair values with
            // the wrong attributes.
            m_AttributeGrid.AutoStretchColumnsToFitWidth = false;
            ((SourceGrid3.Cells.Real.ColumnHeader)m_AttributeGrid[0, 1]).AutomaticSortEnabled = false;
            ((SourceGrid3.Cells.Real.ColumnHeader)m_AttributeGrid[0, 2]).AutomaticSortEnabled = false;
        }    

        private void InitData()
        {
            // Text1 is the caption shown in the list, and GroupDetailListCode becomes
            // SelectedValue.
            cmbProductType.DisplayMember = "Text1";
            cmbProductType.ValueMember = "GroupDetailListCode";
            // Assigned after DisplayMember and ValueMember, so the list is bound with both already
            // in place.
            cmbProductType.DataSource = GroupInfo.GetProductTypeInfo();
        }

        private void ReadAttributeListData()
        {
            // Rebuilds the parameter grid and the tab captions for the product type currently
            // selected in cmbProductType. SelectedValue must be set, so the product type list
            // cannot be empty.
            DataTable dtData = EShopAssistantAction.ProductAttribute.GetAttributeListTable(cmbProductType.SelectedValue.ToString()); 
            // Row 0 is the fixed header row. Only the data rows below it are removed, so switching
            // the type never leaves rows from the previous type behind.
            if (m_AttributeGrid.Rows.Count > 1)
            {
                // RemoveRange takes a start index and a count. With 21 rows, it removes the 20
                // rows from index 1, leaving only the header.
                m_AttributeGrid.Rows.RemoveRange(1, m_AttributeGrid.Rows.Count - 1);
            }
            // The last five rows of the attribute table are not grid rows, so a table of 25 rows
            // gives 20 grid rows (grid rows 1 to 20). ReadData and GetProductInfo address grid
            // rows 1 to 20 directly, so the table needs at least 25 rows.
            for (int i = 0; i < dtData.Rows.Count - 5; i++)
            {
                // Inserting at Rows.Count appends a row, whose index is then Rows.Count - 1. The
                // cell assignments below use that index.
                m_AttributeGrid.Rows.Insert(m_AttributeGrid.Rows.Count);
                m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 0] = new RenveRix.Control.LORVATECGrid.GridRowHeader("");
                // CustomText is the caption of the parameter shown beside the value cell.
                m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 1] = new RenveRix.Control.LORVATECGrid.GridCell(dtData.Rows[i]["CustomText"].ToString());
                // The cell keeps the attribute's GroupDetailListCode in Tag, next to its displayed
                // caption.
                m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 1].Tag = dtData.Rows[i]["GroupDetailListCode"].ToString();

                // The value cell is typed as string and starts empty, so an unedited cell is
                // either empty or null when GetProductInfo reads it.
                m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 2] = new RenveRix.Control.LORVATECGrid.GridCell("", System.Type.GetType("System.String"));
                // Each parameter description is limited to 0 to 20 characters of any kind.
                m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 2].Editor.RegexMatchTemplate = "^.{0,20}$";
            }

            // Table rows 20 to 24 supply the captions of the free-text parameter tabs. This needs
            // at least 25 rows in the table.
            tabPage3.Text = dtData.Rows[20]["CustomText"].ToString();
            tabPage4.Text = dtData.Rows[21]["CustomText"].ToString();
            tabPage5.Text = dtData.Rows[22]["CustomText"].ToString();
            tabPage6.Text = dtData.Rows[23]["CustomText"].ToString();
            tabPage7.Text = dtData.Rows[24]["CustomText"].ToString();
 
        }

        /// <summary>
        /// Called only from the Load handler, and only when m_ProductID is non-empty.
        /// </summary>
        private void ReadData()
        {
            O_LocalProductInfo oProductInfo = new O_LocalProductInfo();
            // Only the key is set here. The fields read below come from QueryObject, which
            // receives this object.
            oProductInfo.ProductID = m_ProductID;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // A false result means no record with this ID exists. The user is warned, the form
                // closes, and none of the fields are filled.
                if (!new ObjectManage().QueryObject(oProductInfo))
                {
                    Util.ShowWarnMessage("该条数据已被删除!");
                    this.Close();
                    return;
                }
                txtProductName.Text = oProductInfo.ProductName;
                txtCategoryName.Tag = oProductInfo.CategoryCode;
                // The code stays in Tag, so saving without choosing a category again keeps it. The
                // name is looked up only for display.
                txtCategoryName.Text = new CategoryList().GetCategoryName(oProductInfo.CategoryCode);
                // The product type is set before the grid values below. Changing the selection
                // raises SelectedIndexChanged, which rebuilds the grid rows and would wipe any
                // values already written.
                cmbProductType.SelectedValue = oProductInfo.ProductType;
                txtStockQuantity.Text = oProductInfo.StockQuantity.ToString();
                txtLimitStockQuantity.Text = oProductInfo.LimitStockQuantity.ToString();
                // A stored path whose file no longer exists leaves the picture box as it is.
                SetImage(oProductInfo.ProductImage);
                txtRemark.Text = oProductInfo.Remark;
                // Prices are shown with double's default formatting, so 12.5 appears as "12.5".
                txtMarketPrice.Text = oProductInfo.MarketPrice.ToString();
                txtPurchasePrice.Text = oProductInfo.PurchasePrice.ToString();
                txtSellPrice.Text = oProductInfo.SellPrice.ToString();
                txtVipPrice.Text = oProductInfo.VipPrice.ToString();

                // Grid row n holds Attributen, so row 1 is Attribute1 and row 20 is Attribute20.
                // This order must match GetProductInfo.
                m_AttributeGrid[1, 2].Value = oProductInfo.Attribute1;
                // The grid rows must already exist for the current type. Setting the type above
                // rebuilt them, so these values stay in place.
                m_AttributeGrid[2, 2].Value = oProductInfo.Attribute2;
                m_AttributeGrid[3, 2].Value = oProductInfo.Attribute3;
                m_AttributeGrid[4, 2].Value = oProductInfo.Attribute4;
                m_AttributeGrid[5, 2].Value = oProductInfo.Attribute5;
                m_AttributeGrid[6, 2].Value = oProductInfo.Attribute6;
                m_AttributeGrid[7, 2].Value = oProductInfo.Attribute7;
                m_AttributeGrid[8, 2].Value = oProductInfo.Attribute8;
                m_AttributeGrid[9, 2].Value = oProductInfo.Attribute9;
                m_AttributeGrid[10, 2].Value = oProductInfo.Attribute10;
                m_AttributeGrid[11, 2].Value = oProductInfo.Attribute11;
                m_AttributeGrid[12, 2].Value = oProductInfo.Attribute12;
                m_AttributeGrid[13, 2].Value = oProductInfo.Attribute13;
                m_AttributeGrid[14, 2].Value = oProductInfo.Attribute14;
                m_AttributeGrid[15, 2].Value = oProductInfo.Attribute15;
                m_AttributeGrid[16, 2].Value = oProductInfo.Attribute16;
                m_AttributeGrid[17, 2].Value = oProductInfo.Attribute17;
                m_AttributeGrid[18, 2].Value = oProductInfo.Attribute18;
                m_AttributeGrid[19, 2].Value = oProductInfo.Attribute19;
                m_AttributeGrid[20, 2].Value = oProductInfo.Attribute20;

               
                // The five large text boxes on tabs 3 to 7 map in order to BigAttribute1 to
                // BigAttribute5.
                txtBigAttribute1.Text = oProductInfo.BigAttribute1;
                txtBigAttribute2.Text = oProductInfo.BigAttribute2;
                txtBigAttribute3.Text = oProductInfo.BigAttribute3;
                txtBigAttribute4.Text = oProductInfo.BigAttribute4;
                txtBigAttribute5.Text = oProductInfo.BigAttribute5;
            }
            catch (Exception ex)
            {
                // Load errors are logged only, and the form stays open with whatever fields were
                // filled before the failure.
                Util.WriteLog(ex.ToString());
            }
            finally
            {
                // Runs on every exit, including the early return after the warning and any caught
                // exception.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true when the form may be saved. On failure it warns and moves focus to the
        /// field at fault.
        /// </summary>
        private bool CheckData()
        {
            // Only the product name is required. Every other field may be left blank.
            if (txtProductName.Text.Trim() == "")
            {
                Util.ShowWarnMessage("商品名称不能为空");
                // Focus is put back on the name box so the user can type the missing name at once.
                txtProductName.Focus();
                return false;
            }
           
            return true;
        }

        /// <summary>
        /// Builds a new object from the controls without ProductID or dates. btnSave_Click fills
        /// those according to whether it inserts or updates.
        /// </summary>
        private O_LocalProductInfo GetProductInfo()
        {
            O_LocalProductInfo oProductInfo = new O_LocalProductInfo();
            oProductInfo.ProductName = txtProductName.Text.Trim();
            // Without a category chosen, Tag is null and an empty code is stored.
            oProductInfo.CategoryCode = txtCategoryName.Tag == null ? "" : txtCategoryName.Tag.ToString();
            // The type code is saved as a string, the same value ReadData later assigns back to
            // SelectedValue.
            oProductInfo.ProductType = cmbProductType.SelectedValue.ToString();
            // A blank field is stored as 0, so a cleared stock, alert level or price saves as zero
            // rather than failing.
            oProductInfo.StockQuantity = txtStockQuantity.Text.Trim() == "" ? 0 : int.Parse(txtStockQuantity.Text.Trim());
            oProductInfo.LimitStockQuantity = txtLimitStockQuantity.Text.Trim() == "" ? 0 : int.Parse(txtLimitStockQuantity.Text.Trim());
            // Tag holds the path of the last image that existed on disk. With no image, an empty
            // path is stored.
            oProductInfo.ProductImage = pbProductImage.Tag == null ? "" : pbProductImage.Tag.ToString();
            oProductInfo.Remark = txtRemark.Text.Trim();
            // For example, "12.50" parses to 12.5 and a blank box gives 0.
            oProductInfo.MarketPrice = txtMarketPrice.Text.Trim() == "" ? 0 : Double.Parse(txtMarketPrice.Text.Trim());
            oProductInfo.PurchasePrice = txtPurchasePrice.Text.Trim() == "" ? 0 : Double.Parse(txtPurchasePrice.Text.Trim());
            oProductInfo.SellPrice = txtSellPrice.Text.Trim() == "" ? 0 : Double.Parse(txtSellPrice.Text.Trim());
            oProductInfo.VipPrice = txtVipPrice.Text.Trim() == "" ? 0 : Double.Parse(txtVipPrice.Text.Trim());

            // A null cell value, meaning the cell was never edited, is stored as an empty string.
            oProductInfo.Attribute1 = m_AttributeGrid[1, 2].Value == null ? "" : m_AttributeGrid[1, 2].Value.ToString();
            // Each value is converted with ToString, so a cell holding "abc" saves "abc"
            // unchanged.
            oProductInfo.Attribute2 = m_AttributeGrid[2, 2].Value == null ? "" : m_AttributeGrid[2, 2].Value.ToString();
            oProductInfo.Attribute3 = m_AttributeGrid[3, 2].Value == null ? "" : m_AttributeGrid[3, 2].Value.ToString();
            oProductInfo.Attribute4 = m_AttributeGrid[4, 2].Value == null ? "" : m_AttributeGrid[4, 2].Value.ToString();
            oProductInfo.Attribute5 = m_AttributeGrid[5, 2].Value == null ? "" : m_AttributeGrid[5, 2].Value.ToString();
            oProductInfo.Attribute6 = m_AttributeGrid[6, 2].Value == null ? "" : m_AttributeGrid[6, 2].Value.ToString();
            oProductInfo.Attribute7 = m_AttributeGrid[7, 2].Value == null ? "" : m_AttributeGrid[7, 2].Value.ToString();
            oProductInfo.Attribute8 = m_AttributeGrid[8, 2].Value == null ? "" : m_AttributeGrid[8, 2].Value.ToString();
            oProductInfo.Attribute9 = m_AttributeGrid[9, 2].Value == null ? "" : m_AttributeGrid[9, 2].Value.ToString();
            oProductInfo.Attribute10 = m_AttributeGrid[10, 2].Value == null ? "" : m_AttributeGrid[10, 2].Value.ToString();
            oProductInfo.Attribute11 = m_AttributeGrid[11, 2].Value == null ? "" : m_AttributeGrid[11, 2].Value.ToString();
            oProductInfo.Attribute12 = m_AttributeGrid[12, 2].Value == null ? "" : m_AttributeGrid[12, 2].Value.ToString();
            oProductInfo.Attribute13 = m_AttributeGrid[13, 2].Value == null ? "" : m_AttributeGrid[13, 2].Value.ToString();
            oProductInfo.Attribute14 = m_AttributeGrid[14, 2].Value == null ? "" : m_AttributeGrid[14, 2].Value.ToString();
            oProductInfo.Attribute15 = m_AttributeGrid[15, 2].Value == null ? "" : m_AttributeGrid[15, 2].Value.ToString();
            oProductInfo.Attribute16 = m_AttributeGrid[16, 2].Value == null ? "" : m_AttributeGrid[16, 2].Value.ToString();
            oProductInfo.Attribute17 = m_AttributeGrid[17, 2].Value == null ? "" : m_AttributeGrid[17, 2].Value.ToString();
            oProductInfo.Attribute18 = m_AttributeGrid[18, 2].Value == null ? "" : m_AttributeGrid[18, 2].Value.ToString();
            oProductInfo.Attribute19 = m_AttributeGrid[19, 2].Value == null ? "" : m_AttributeGrid[19, 2].Value.ToString();
            oProductInfo.Attribute20 = m_AttributeGrid[20, 2].Value == null ? "" : m_AttributeGrid[20, 2].Value.ToString();

            // Trim also strips leading and trailing line breaks from these multiline texts.
            oProductInfo.BigAttribute1 = txtBigAttribute1.Text.Trim();
            oProductInfo.BigAttribute2 = txtBigAttribute2.Text.Trim();
            oProductInfo.BigAttribute3 = txtBigAttribute3.Text.Trim();
            oProductInfo.BigAttribute4 = txtBigAttribute4.Text.Trim();
            oProductInfo.BigAttribute5 = txtBigAttribute5.Text.Trim();

            // The caller receives a fresh object on every call. No control is changed here.
            return oProductInfo;
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves only after CheckData passes. A new product is inserted, an existing one is
        /// updated, and the user gets a message either way.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (CheckData())
            {
                // The object comes straight from the controls. The key and the audit fields are
                // added below in the branch that applies.
                EShopAssistantAction.Object.O_LocalProductInfo oProductInfo = GetProductInfo();
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // A null ID means the product was never saved, so it is inserted with a new
                    // key and creation date.
                    if (m_ProductID == null)
                    {
                        // A fresh key is generated for every insert.
                        oProductInfo.ProductID = RenveRix.DB.Util.GetPrimaryKey();
                        oProductInfo.CreateDate = EShopAssistantCommon.Util.GetNowTime();
                        //los local没有用户概念
                        oProductInfo.CreatePerson = "";
                        new ObjectManage().InsertObject(oProductInfo);
                        // The new key is kept so a second Save on the same form updates this
                        // record instead of inserting a duplicate.
                        m_ProductID = oProductInfo.ProductID;
                    }
                    else
                    {
                        // GetProductInfo leaves the key unset, so the stored key is copied in to
                        // target the existing record.
                        oProductInfo.ProductID = m_ProductID;
                        oProductInfo.UpdateDate = EShopAssistantCommon.Util.GetNowTime();
                        // Update keeps the stored ID and sets the update date. The person stays
                        // empty, as on insert.
                        oProductInfo.UpdatePerson = "";
                        new ObjectManage().UpdateObject(oProductInfo);

                    }                   
                    // Set only after a successful insert or update, to mark that data changed.
                    m_UpdateData = true;
                    // The form stays open after saving, so the user can keep editing. Later saves
                    // go down the update branch.
                    Util.ShowOKMessage("保存成功!");
                }
                catch (Exception ex)
                {
                    // A failed save is logged and reported, and m_UpdateData is left unchanged.
                    Util.WriteLog(ex.ToString());
                    // Failure is reported through the same OK-style message box as success, with
                    // different text.
                    Util.ShowOKMessage("保存失败!");
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes by key and closes the form.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // Delete applies only to a product already saved. On a new, unsaved form it does
            // nothing.
            if (m_ProductID != null)
            {
                // Any answer other than OK leaves the record and the form untouched.
                if (Util.ShowMessage("确定要删除当前数据?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    EShopAssistantAction.Object.O_LocalProductInfo oProductInfo = new EShopAssistantAction.Object.O_LocalProductInfo();
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        oProductInfo.ProductID = m_ProductID;
                        // Only the key is set on the object handed to DeleteObject.
                        new ObjectManage().DeleteObject(oProductInfo);
                        // Marked as changed before closing so the change is recorded. On failure
                        // the form stays open and the error is logged and reported.
                        m_UpdateData = true;
                        this.Close();
                    }
                    catch (Exception ex)
                    {
                        Util.WriteLog(ex.ToString());
                        Util.ShowWarnMessage("删除失败!");
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Fires once, when the form is first shown, after the constructor has set m_ProductID.
        /// </summary>
        private void frmProductInfo_Load(object sender, System.EventArgs e)
        {
            // Both null and empty IDs mean there is nothing to load.
            if (m_ProductID != null && m_ProductID != "")
            {
                ReadData();
            }
        }

        /// <summary>
        /// Shows the image at fileName and records its path in the picture box Tag. Used both for
        /// loading and for user selection.
        /// </summary>
        private void SetImage(string fileName)
        {
            // A path that does not exist is ignored. The previous picture and its path in Tag
            // stay, so a stored image whose file was removed saves back as empty only if no image
            // was ever set.
            if (System.IO.File.Exists(fileName))
            {
                // The path is recorded before the image loads. If loading throws, Tag already
                // points to the new file while the old picture is still shown.
                pbProductImage.Tag = fileName;
                System.Drawing.Image oldImage = pbProductImage.Image;
                // Image.FromFile keeps the file locked for as long as the image is in use.
                pbProductImage.Image = System.Drawing.Image.FromFile(fileName);
                if (oldImage != null)
                {
                    // The old image is disposed only after the new one replaces it, which releases
                    // its resources and its file lock.
                    oldImage.Dispose();
                }
            }
        }
        private void lblSelectImage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Cancelling the dialog leaves the current picture and path unchanged.
            if (ImageOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                SetImage(ImageOpenFileDialog.FileName);
            }
        }

        /// <summary>
        /// Fires on every change of selection, including the one made in ReadData when a stored
        /// product loads.
        /// </summary>
        private void cmbProductType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Rebuilding the grid discards any parameter values entered for the previous type.
            ReadAttributeListData();
        }

        private void llSelectCategory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // A new dialog is created on each click and disposed below, since a form shown with
            // ShowDialog is not disposed when it closes.
            frmSelectCategory frmSelectCategory = new frmSelectCategory();
            // Category name and code change only when the selection dialog returns OK. Cancelling
            // keeps the current category.
            if (frmSelectCategory.ShowDialog() == DialogResult.OK)
            {
                txtCategoryName.Text = frmSelectCategory.CategoryName;
                txtCategoryName.Tag = frmSelectCategory.CategoryCode;
            }
            // Runs whatever the dialog returned, after its CategoryName and CategoryCode have been
            // read.
            frmSelectCategory.Dispose();
        }
  
    }
}
