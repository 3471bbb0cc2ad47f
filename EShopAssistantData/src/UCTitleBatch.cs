/*
 * A WinForms panel that rewrites the titles of the given products in M_StockProductList. For each
 * batch of product IDs, Update selects ProductID and Title, edits every returned row in memory
 * using the current control values, and writes the table back with BatchUpdateExec. A title gets
 * an optional prefix and suffix, then up to six keyword replacements. The two check box handlers
 * only switch whether the prefix and suffix boxes can be edited. Update reads the Checked states
 * directly, and the controls exist only after the constructor has run InitializeComponent.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EShopAssistantData;
using EShopAssistantAction;
using EShopAssistantCommon;
using RenveRix.Common;
using RenveRix.DB;
using Global = EShopAssistantAction.Global;
using Util = RenveRix.DB.Util;
using TaobaoDataAction;
using RenveRix.Control;

namespace EShopAssistantData
{
	/// <summary>
	/// UCTitleBatch 宝贝标题批处理算法控件(关键词替换, 添加前缀, 后缀等)
	/// </summary>
	public class UCTitleBatch : UCBatchHandle
	{
		#region IDE Code
		// CheckBox控件
		private System.Windows.Forms.CheckBox chkPrefix;
		private System.Windows.Forms.CheckBox chkSuffix;
		// Label控件
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		// GroupBox控件
		private System.Windows.Forms.GroupBox gbKeyWord;
		// 文本框控件
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.TextBox txtSuffix;
		/// <summary>
		/// Old and new boxes pair by number: txtOldWordN is searched for and replaced by
		/// txtNewWordN.
		/// </summary>
		private System.Windows.Forms.TextBox txtOldWord1;
		private System.Windows.Forms.TextBox txtOldWord2;
		private System.Windows.Forms.TextBox txtOldWord3;
		private System.Windows.Forms.TextBox txtOldWord4;
		private System.Windows.Forms.TextBox txtOldWord5;
		private System.Windows.Forms.TextBox txtOldWord6;
		private System.Windows.Forms.TextBox txtNewWord1;
		private System.Windows.Forms.TextBox txtNewWord2;
		private System.Windows.Forms.TextBox txtNewWord3;
		private System.Windows.Forms.TextBox txtNewWord4;
		private System.Windows.Forms.TextBox txtNewWord5;
		private System.Windows.Forms.TextBox txtNewWord6;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCTitleBatch()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		// 清理所有正在使用的资源。
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Nothing in this class assigns components, so this branch only acts if a
				// container is attached elsewhere.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region IDE

		/// <summary>
		/// Both text boxes start read-only to match their unchecked boxes, and the CheckedChanged
		/// handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkPrefix = new System.Windows.Forms.CheckBox();
			this.chkSuffix = new System.Windows.Forms.CheckBox();
			this.gbKeyWord = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.txtNewWord6 = new System.Windows.Forms.TextBox();
			this.txtNewWord5 = new System.Windows.Forms.TextBox();
			this.txtOldWord6 = new System.Windows.Forms.TextBox();
			this.txtOldWord5 = new System.Windows.Forms.TextBox();
			this.txtNewWord4 = new System.Windows.Forms.TextBox();
			this.txtOldWord4 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtNewWord3 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtOldWord3 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNewWord2 = new System.Windows.Forms.TextBox();
			this.txtOldWord2 = new System.Windows.Forms.TextBox();
			this.txtNewWord1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtOldWord1 = new System.Windows.Forms.TextBox();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.txtSuffix = new System.Windows.Forms.TextBox();
			this.gbKeyWord.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkPrefix
			// 
			this.chkPrefix.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPrefix.Location = new System.Drawing.Point(16, 8);
			this.chkPrefix.Name = "chkPrefix";
			this.chkPrefix.TabIndex = 0;
			this.chkPrefix.Text = "添加前缀";
			this.chkPrefix.CheckedChanged += new System.EventHandler(this.chkPrefix_CheckedChanged);
			// 
			// chkSuffix
			// 
			this.chkSuffix.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSuffix.Location = new System.Drawing.Point(16, 32);
			this.chkSuffix.Name = "chkSuffix";
			this.chkSuffix.TabIndex = 1;
			this.chkSuffix.Text = "添加后缀";
			this.chkSuffix.CheckedChanged += new System.EventHandler(this.chkSuffix_CheckedChanged);
			// 
			// gbKeyWord
			// 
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
			this.gbKeyWord.Location = new System.Drawing.Point(16, 64);
			this.gbKeyWord.Name = "gbKeyWord";
			this.gbKeyWord.Size = new System.Drawing.Size(360, 224);
			this.gbKeyWord.TabIndex = 3;
			this.gbKeyWord.TabStop = false;
			this.gbKeyWord.Text = "关键词替换";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(160, 192);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 23);
			this.label6.TabIndex = 17;
			this.label6.Text = "替换成";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(160, 160);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 23);
			this.label5.TabIndex = 16;
			this.label5.Text = "替换成";
			// 
			// txtNewWord6
			// 
			this.txtNewWord6.Location = new System.Drawing.Point(248, 192);
			this.txtNewWord6.Name = "txtNewWord6";
			this.txtNewWord6.TabIndex = 15;
			this.txtNewWord6.Text = "";
			// 
			// txtNewWord5
			// 
			this.txtNewWord5.Location = new System.Drawing.Point(248, 160);
			this.txtNewWord5.Name = "txtNewWord5";
			this.txtNewWord5.TabIndex = 14;
			this.txtNewWord5.Text = "";
			// 
			// txtOldWord6
			// 
			this.txtOldWord6.Location = new System.Drawing.Point(16, 192);
			this.txtOldWord6.Name = "txtOldWord6";
			this.txtOldWord6.TabIndex = 13;
			this.txtOldWord6.Text = "";
			// 
			// txtOldWord5
			// 
			this.txtOldWord5.Location = new System.Drawing.Point(16, 160);
			this.txtOldWord5.Name = "txtOldWord5";
			this.txtOldWord5.TabIndex = 12;
			this.txtOldWord5.Text = "";
			// 
			// txtNewWord4
			// 
			this.txtNewWord4.Location = new System.Drawing.Point(248, 128);
			this.txtNewWord4.Name = "txtNewWord4";
			this.txtNewWord4.TabIndex = 11;
			this.txtNewWord4.Text = "";
			// 
			// txtOldWord4
			// 
			this.txtOldWord4.Location = new System.Drawing.Point(16, 128);
			this.txtOldWord4.Name = "txtOldWord4";
			this.txtOldWord4.TabIndex = 10;
			this.txtOldWord4.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(160, 128);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 9;
			this.label4.Text = "替换成";
			// 
			// txtNewWord3
			// 
			this.txtNewWord3.Location = new System.Drawing.Point(248, 96);
			this.txtNewWord3.Name = "txtNewWord3";
			this.txtNewWord3.TabIndex = 8;
			this.txtNewWord3.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(160, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 23);
			this.label3.TabIndex = 7;
			this.label3.Text = "替换成";
			// 
			// txtOldWord3
			// 
			this.txtOldWord3.Location = new System.Drawing.Point(16, 96);
			this.txtOldWord3.Name = "txtOldWord3";
			this.txtOldWord3.TabIndex = 6;
			this.txtOldWord3.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(160, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 23);
			this.label2.TabIndex = 5;
			this.label2.Text = "替换成";
			// 
			// txtNewWord2
			// 
			this.txtNewWord2.Location = new System.Drawing.Point(248, 64);
			this.txtNewWord2.Name = "txtNewWord2";
			this.txtNewWord2.TabIndex = 4;
			this.txtNewWord2.Text = "";
			// 
			// txtOldWord2
			// 
			this.txtOldWord2.Location = new System.Drawing.Point(16, 64);
			this.txtOldWord2.Name = "txtOldWord2";
			this.txtOldWord2.TabIndex = 3;
			this.txtOldWord2.Text = "";
			// 
			// txtNewWord1
			// 
			this.txtNewWord1.Location = new System.Drawing.Point(248, 32);
			this.txtNewWord1.Name = "txtNewWord1";
			this.txtNewWord1.TabIndex = 2;
			this.txtNewWord1.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(160, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "替换成";
			// 
			// txtOldWord1
			// 
			this.txtOldWord1.Location = new System.Drawing.Point(16, 32);
			this.txtOldWord1.Name = "txtOldWord1";
			this.txtOldWord1.TabIndex = 0;
			this.txtOldWord1.Text = "";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(128, 8);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.ReadOnly = true;
			this.txtPrefix.Size = new System.Drawing.Size(248, 21);
			this.txtPrefix.TabIndex = 4;
			this.txtPrefix.Text = "";
			// 
			// txtSuffix
			// 
			this.txtSuffix.Location = new System.Drawing.Point(128, 32);
			this.txtSuffix.Name = "txtSuffix";
			this.txtSuffix.ReadOnly = true;
			this.txtSuffix.Size = new System.Drawing.Size(248, 21);
			this.txtSuffix.TabIndex = 5;
			this.txtSuffix.Text = "";
			// 
			// UCTitleBatch
			// 
			this.Controls.Add(this.txtSuffix);
			this.Controls.Add(this.txtPrefix);
			this.Controls.Add(this.gbKeyWord);
			this.Controls.Add(this.chkSuffix);
			this.Controls.Add(this.chkPrefix);
			this.Name = "UCTitleBatch";
			this.gbKeyWord.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Method
		// 执行修改
		public override void Update(ArrayList productList)
		{
			// Only the key and the edited column are fetched, which gives the table the shape the
			// update statement below binds to.
			string sqlSelect = "select ProductID,Title from M_StockProductList where ";
			string sql = "";
			// Ids are joined with OR into one select per batch. The first batch flushes at i ==
			// 200 and so holds 201 ids; later ones hold 200 (201 to 400, 401 to 600). An empty
			// list runs no query.
			for(int i=0;i<productList.Count;i++)
			{
				// The query text is first built here, so an empty list leaves sql empty and sends
				// nothing to the database.
				if(i==0)
					sql = sqlSelect;

				// After a flush sql is reset to sqlSelect, so the next id starts a fresh clause
				// without a leading or.
				if(sql != sqlSelect)
					sql += " or ";

				// Each ID is passed through Util.FormatSqlParamter before it is put into the
				// statement text.
				sql += " ProductID = "+Util.FormatSqlParamter(productList[i].ToString());

				// 每循环200次或最后一次更新
				if(i>0 && i%200==0 || i==productList.Count-1)
				{
					// IDs with no matching record return no row, so they are neither edited nor
					// updated.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					// Prefix and suffix are added first, so the keyword replacements below also
					// act on them. Replacements run in order 1 to 6, each on the result of the one
					// before.
					for(int id =0;id<newData.Rows.Count;id++)
					{
						// 添加前缀
						if(chkPrefix.Checked)
							newData.Rows[id]["Title"] = txtPrefix.Text.Trim() + newData.Rows[id]["Title"].ToString();

						// 添加后缀
						if(chkSuffix.Checked)
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString() + txtSuffix.Text.Trim();

						// 关键词替换
						if(txtOldWord1.Text.Trim() != "")
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString().Replace(txtOldWord1.Text.Trim(),txtNewWord1.Text.Trim());
						// Blank old words are skipped because String.Replace rejects an empty
						// search string. A blank new word deletes every match. All inputs are
						// trimmed, so edge spaces never count.
						if(txtOldWord2.Text.Trim() != "")
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString().Replace(txtOldWord2.Text.Trim(),txtNewWord2.Text.Trim());
						// Because the replacements are chained, if pair 1 turns "A" into "B" and
						// pair 2 turns "B" into "C", an original "A" ends up as "C".
						if(txtOldWord3.Text.Trim() != "")
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString().Replace(txtOldWord3.Text.Trim(),txtNewWord3.Text.Trim());
						if(txtOldWord4.Text.Trim() != "")
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString().Replace(txtOldWord4.Text.Trim(),txtNewWord4.Text.Trim());
						if(txtOldWord5.Text.Trim() != "")
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString().Replace(txtOldWord5.Text.Trim(),txtNewWord5.Text.Trim());
						if(txtOldWord6.Text.Trim() != "")
							newData.Rows[id]["Title"] = newData.Rows[id]["Title"].ToString().Replace(txtOldWord6.Text.Trim(),txtNewWord6.Text.Trim());
					}
					// The select fetched exactly the columns this statement names, and rows are
					// matched back by ProductID.
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,Title = @Title where ProductID = @ProductID");
					// Resetting to the bare select makes the next ID open a new clause, so it gets
					// no leading or.
					sql = sqlSelect;
				}
			}	
		}
		#endregion

		#region Event Handle

		/// <summary>
		/// Unchecking only locks the box. Its text stays but Update ignores it.
		/// </summary>
		private void chkPrefix_CheckedChanged(object sender, System.EventArgs e)
		{
			// The text box can be edited only while its check box is checked.
			if(chkPrefix.Checked)
			   txtPrefix.ReadOnly = false;
			else
				txtPrefix.ReadOnly = true;
		}

		/// <summary>
		/// Mirrors the prefix handler for the suffix box.
		/// </summary>
		private void chkSuffix_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkSuffix.Checked)
				txtSuffix.ReadOnly = false;
			else
				txtSuffix.ReadOnly = true;
		}

		#endregion
	}
}
