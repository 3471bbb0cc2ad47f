/*
 * A batch panel that rewrites the Remark text of chosen products: an optional prefix and suffix,
 * then up to six keyword pairs that each replace every match of an old word with its new word. The
 * prefix and suffix boxes start read-only and are unlocked by their check boxes through the
 * CheckedChanged handlers. Update gathers product ids into OR queries in chunks, loads ProductID
 * and Remark, edits every loaded row in memory and writes the whole table back by ProductID.
 */
namespace EShopAssistantData
{
	using EShopAssistantAction;
	using EShopAssistantCommon.Object;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using RenveRix.DB;

	public class UCRemarkBatch : UCBatchHandle
	{
		/// <summary>
		/// Read-only until chkSuffix is checked; its trimmed text is appended to each Remark.
		/// </summary>
		private TextBox txtSuffix;
		private TextBox txtPrefix;
		private GroupBox gbKeyWord;
		private Label label6;
		private Label label5;
		private TextBox txtNewWord6;
		private TextBox txtNewWord5;
		/// <summary>
		/// Old and new word boxes pair by their number, so txtOldWordN is replaced by txtNewWordN
		/// in Update.
		/// </summary>
		private TextBox txtOldWord6;
		private TextBox txtOldWord5;
		private TextBox txtNewWord4;
		private TextBox txtOldWord4;
		private Label label4;
		private TextBox txtNewWord3;
		private Label label3;
		private TextBox txtOldWord3;
		private Label label2;
		private TextBox txtNewWord2;
		private TextBox txtOldWord2;
		private TextBox txtNewWord1;
		private Label label1;
		private TextBox txtOldWord1;
		private CheckBox chkSuffix;
		private CheckBox chkPrefix;
		private System.ComponentModel.Container components = null;

		public UCRemarkBatch()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.txtSuffix = new TextBox();
			this.txtPrefix = new TextBox();
			this.gbKeyWord = new GroupBox();
			this.label6 = new Label();
			this.label5 = new Label();
			this.txtNewWord6 = new TextBox();
			this.txtNewWord5 = new TextBox();
			this.txtOldWord6 = new TextBox();
			this.txtOldWord5 = new TextBox();
			this.txtNewWord4 = new TextBox();
			this.txtOldWord4 = new TextBox();
			this.label4 = new Label();
			this.txtNewWord3 = new TextBox();
			this.label3 = new Label();
			this.txtOldWord3 = new TextBox();
			this.label2 = new Label();
			this.txtNewWord2 = new TextBox();
			this.txtOldWord2 = new TextBox();
			this.txtNewWord1 = new TextBox();
			this.label1 = new Label();
			this.txtOldWord1 = new TextBox();
			this.chkSuffix = new CheckBox();
			this.chkPrefix = new CheckBox();
			this.gbKeyWord.SuspendLayout();
			base.SuspendLayout();
			this.txtSuffix.Location = new Point(0x84, 0x22);
			this.txtSuffix.Multiline = true;
			this.txtSuffix.Name = "txtSuffix";
			this.txtSuffix.ReadOnly = true;
			this.txtSuffix.ScrollBars = ScrollBars.Vertical;
			this.txtSuffix.Size = new Size(0xf8, 0x15);
			this.txtSuffix.TabIndex = 10;
			this.txtSuffix.Text = "";
			this.txtPrefix.Location = new Point(0x84, 10);
			this.txtPrefix.Multiline = true;
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.ReadOnly = true;
			this.txtPrefix.ScrollBars = ScrollBars.Vertical;
			this.txtPrefix.Size = new Size(0xf8, 0x15);
			this.txtPrefix.TabIndex = 9;
			this.txtPrefix.Text = "";
			this.gbKeyWord.Controls.Add(this.label6);
			this.gbKeyWord.Controls.Add(this.label5);
			this.gbKeyWord.Controls.Add(this.txtNewWord6);
			this.gbKeyWord.Controls.Add(this.txtNewWord5);
			this.gbKeyWord.Controls.Add(this.txtOldWord6);
			this.gbKeyWord.Controls.Add(this.txtOldWord5);
			this.gbKeyWord.Controls.Add(this.txtNewWord4);
			this.gbKeyWord.Controls.Add(this.txtOldWord4);
			this.gbKeyWord.Controls.Add(this.label4);
			this.gbKeyWord.Controls.Add(this.txtNewWord3);
			this.gbKeyWord.Controls.Add(this.label3);
			this.gbKeyWord.Controls.Add(this.txtOldWord3);
			this.gbKeyWord.Controls.Add(this.label2);
			this.gbKeyWord.Controls.Add(this.txtNewWord2);
			this.gbKeyWord.Controls.Add(this.txtOldWord2);
			this.gbKeyWord.Controls.Add(this.txtNewWord1);
			this.gbKeyWord.Controls.Add(this.label1);
			this.gbKeyWord.Controls.Add(this.txtOldWord1);
			this.gbKeyWord.Location = new Point(20, 0x48);
			this.gbKeyWord.Name = "gbKeyWord";
			this.gbKeyWord.Size = new Size(360, 0xe0);
			this.gbKeyWord.TabIndex = 8;
			this.gbKeyWord.TabStop = false;
			this.gbKeyWord.Text = "关键词替换";
			this.label6.Location = new Point(160, 0xc0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(0x30, 0x17);
			this.label6.TabIndex = 0x11;
			this.label6.Text = "替换成";
			this.label5.Location = new Point(160, 160);
			this.label5.Name = "label5";
			this.label5.Size = new Size(0x30, 0x17);
			this.label5.TabIndex = 0x10;
			this.label5.Text = "替换成";
			this.txtNewWord6.Location = new Point(0xf8, 0xc0);
			this.txtNewWord6.Name = "txtNewWord6";
			this.txtNewWord6.TabIndex = 0xf;
			this.txtNewWord6.Text = "";
			this.txtNewWord5.Location = new Point(0xf8, 160);
			this.txtNewWord5.Name = "txtNewWord5";
			this.txtNewWord5.TabIndex = 14;
			this.txtNewWord5.Text = "";
			this.txtOldWord6.Location = new Point(0x10, 0xc0);
			this.txtOldWord6.Name = "txtOldWord6";
			this.txtOldWord6.TabIndex = 13;
			this.txtOldWord6.Text = "";
			this.txtOldWord5.Location = new Point(0x10, 160);
			this.txtOldWord5.Name = "txtOldWord5";
			this.txtOldWord5.TabIndex = 12;
			this.txtOldWord5.Text = "";
			this.txtNewWord4.Location = new Point(0xf8, 0x80);
			this.txtNewWord4.Name = "txtNewWord4";
			this.txtNewWord4.TabIndex = 11;
			this.txtNewWord4.Text = "";
			this.txtOldWord4.Location = new Point(0x10, 0x80);
			this.txtOldWord4.Name = "txtOldWord4";
			this.txtOldWord4.TabIndex = 10;
			this.txtOldWord4.Text = "";
			this.label4.Location = new Point(160, 0x80);
			this.label4.Name = "label4";
			this.label4.Size = new Size(0x30, 0x17);
			this.label4.TabIndex = 9;
			this.label4.Text = "替换成";
			this.txtNewWord3.Location = new Point(0xf8, 0x60);
			this.txtNewWord3.Name = "txtNewWord3";
			this.txtNewWord3.TabIndex = 8;
			this.txtNewWord3.Text = "";
			this.label3.Location = new Point(160, 0x60);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0x48, 0x17);
			this.label3.TabIndex = 7;
			this.label3.Text = "替换成";
			this.txtOldWord3.Location = new Point(0x10, 0x60);
			this.txtOldWord3.Name = "txtOldWord3";
			this.txtOldWord3.TabIndex = 6;
			this.txtOldWord3.Text = "";
			this.label2.Location = new Point(160, 0x40);
			this.label2.Name = "label2";
			this.label2.Size = new Size(80, 0x17);
			this.label2.TabIndex = 5;
			this.label2.Text = "替换成";
			this.txtNewWord2.Location = new Point(0xf8, 0x40);
			this.txtNewWord2.Name = "txtNewWord2";
			this.txtNewWord2.TabIndex = 4;
			this.txtNewWord2.Text = "";
			this.txtOldWord2.Location = new Point(0x10, 0x40);
			this.txtOldWord2.Name = "txtOldWord2";
			this.txtOldWord2.TabIndex = 3;
			this.txtOldWord2.Text = "";
			this.txtNewWord1.Location = new Point(0xf8, 0x20);
			this.txtNewWord1.Name = "txtNewWord1";
			this.txtNewWord1.TabIndex = 2;
			this.txtNewWord1.Text = "";
			this.label1.Location = new Point(160, 0x20);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0x38, 0x17);
			this.label1.TabIndex = 1;
			this.label1.Text = "替换成";
			this.txtOldWord1.Location = new Point(0x10, 0x20);
			this.txtOldWord1.Name = "txtOldWord1";
			this.txtOldWord1.TabIndex = 0;
			this.txtOldWord1.Text = "";
			this.chkSuffix.FlatStyle = FlatStyle.System;
			this.chkSuffix.Location = new Point(20, 0x22);
			this.chkSuffix.Name = "chkSuffix";
			this.chkSuffix.TabIndex = 7;
			this.chkSuffix.Text = "添加后缀";
			this.chkSuffix.CheckedChanged += new EventHandler(this.chkSuffix_CheckedChanged);
			this.chkPrefix.FlatStyle = FlatStyle.System;
			this.chkPrefix.Location = new Point(20, 10);
			this.chkPrefix.Name = "chkPrefix";
			this.chkPrefix.TabIndex = 6;
			this.chkPrefix.Text = "添加前缀";
			this.chkPrefix.CheckedChanged += new EventHandler(this.chkPrefix_CheckedChanged);
			base.Controls.Add(this.txtSuffix);
			base.Controls.Add(this.txtPrefix);
			base.Controls.Add(this.gbKeyWord);
			base.Controls.Add(this.chkSuffix);
			base.Controls.Add(this.chkPrefix);
			base.Name = "UCRemarkBatch";
			this.gbKeyWord.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// This uses the same 200-step chunking as the quantity panel. Per row the edits run in a
		/// fixed order: prefix, suffix, then replacements 1 to 6. Later steps therefore also act on
		/// text added by earlier ones, so prefix "A" with replacement "A" to "B" yields "B".
		/// </summary>
		public override void Update(ArrayList productList)
		{
			string query = "select ProductID,Remark from M_StockProductList where ";
			// Stays empty when the list is empty, so no query or update runs.
			string sql = "";
			for (int i = 0; i < productList.Count; i++)
			{
				if (i == 0)
				{
					sql = query;
				}
				if (sql != query)
				{
					sql = sql + " or ";
				}
				sql = sql + " ProductID = " + RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());
				if (((i > 0) && ((i % 200) == 0)) || (i == (productList.Count - 1)))
				{
					// Only ids with a stored row come back, so unknown ids are neither edited nor
					// written.
					DataTable table = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for (int j = 0; j < table.Rows.Count; j++)
					{
						if (this.chkPrefix.Checked)
						{
							// A null Remark reads as empty text, so only the prefix is stored.
							table.Rows[j]["Remark"] = this.txtPrefix.Text.Trim() + table.Rows[j]["Remark"].ToString();
						}
						if (this.chkSuffix.Checked)
						{
							// The suffix goes on after the prefix, so with both checked a remark
							// "r", prefix "P" and suffix "S" becomes "PrS".
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString() + this.txtSuffix.Text.Trim();
						}
						// Blank old words are skipped because String.Replace throws on an empty
						// search value. A blank new word deletes every match. Inputs are trimmed,
						// so edge spaces can't be added or matched.
						if (this.txtOldWord1.Text.Trim() != "")
						{
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString().Replace(this.txtOldWord1.Text.Trim(), this.txtNewWord1.Text.Trim());
						}
						if (this.txtOldWord2.Text.Trim() != "")
						{
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString().Replace(this.txtOldWord2.Text.Trim(), this.txtNewWord2.Text.Trim());
						}
						if (this.txtOldWord3.Text.Trim() != "")
						{
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString().Replace(this.txtOldWord3.Text.Trim(), this.txtNewWord3.Text.Trim());
						}
						if (this.txtOldWord4.Text.Trim() != "")
						{
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString().Replace(this.txtOldWord4.Text.Trim(), this.txtNewWord4.Text.Trim());
						}
						if (this.txtOldWord5.Text.Trim() != "")
						{
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString().Replace(this.txtOldWord5.Text.Trim(), this.txtNewWord5.Text.Trim());
						}
						// Pairs run in order, so a later pair also sees text an earlier pair
						// produced: "a" to "b" then "b" to "c" turns "a" into "c".
						if (this.txtOldWord6.Text.Trim() != "")
						{
							table.Rows[j]["Remark"] = table.Rows[j]["Remark"].ToString().Replace(this.txtOldWord6.Text.Trim(), this.txtNewWord6.Text.Trim());
						}
					}
					// The whole chunk is written back, including rows whose Remark no step
					// changed.
					Global.GetProductListDBOperator().BatchUpdateExec(table, "update M_StockProductList set ProductID = @ProductID ,Remark = @Remark where ProductID = @ProductID");
					// Resetting to the bare select keeps the next chunk's first id from getting a
					// leading "or".
					sql = query;
				}
			}
		}

		/// <summary>
		/// The prefix box is only editable while checked. Update also reads the check state, so
		/// text left in an unchecked box is ignored.
		/// </summary>
		private void chkPrefix_CheckedChanged(object sender, EventArgs e)
		{
			if (this.chkPrefix.Checked)
			{
				this.txtPrefix.ReadOnly = false;
			}
			else
			{
				this.txtPrefix.ReadOnly = true;
			}
		}

		/// <summary>
		/// Works like the prefix handler: the suffix box is editable only while checked.
		/// </summary>
		private void chkSuffix_CheckedChanged(object sender, EventArgs e)
		{
			if (this.chkSuffix.Checked)
			{
				this.txtSuffix.ReadOnly = false;
			}
			else
			{
				this.txtSuffix.ReadOnly = true;
			}
		}
	}
}
