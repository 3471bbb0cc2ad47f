/*
 * Imports a tab-separated, UTF-16 product export file into the M_StockProductList table. The
 * caller sets FileName, then calls ImportData. The method reads the file, copies each source row
 * into m_DataList by column position, and fills the remaining columns with fixed values or a
 * generated key. It then sends the whole table to the database in one BatchExec call. The
 * DataTable is built once in the constructor and is cleared at the start of every import.
 */
using System;
using System.Text;
using System.Data;
using RenveRix.DB;
using RenveRix.Common.CsvLib;

namespace EShopAssistantAction
{
    public class ImportCsvFile
    {
        /// <summary>
        /// Must be set before ImportData; it is passed straight to the CSV reader.
        /// </summary>
        public string FileName;
        /// <summary>
        /// Holds the rows for one import; its column names are the ones passed to BatchExec.
        /// </summary>
        private DataTable m_DataList;

        public ImportCsvFile()
        {
            InitTableData();
        }

        /// <summary>
        /// Columns added by name only have the string type, which is why every value below is
        /// stored as text.
        /// </summary>
        private void InitTableData()
        {
            m_DataList = new DataTable();

            m_DataList.Columns.Add("TradeType");
            m_DataList.Columns.Add("WebsiteCategory");
            m_DataList.Columns.Add("WebsiteCategoryText");
            m_DataList.Columns.Add("ProductAttribute");
            m_DataList.Columns.Add("ProductAttributeText");
            m_DataList.Columns.Add("Title");
            m_DataList.Columns.Add("ImageFileName");
            m_DataList.Columns.Add("ProductType");
            m_DataList.Columns.Add("Quantity");
            m_DataList.Columns.Add("SellPrice");
            m_DataList.Columns.Add("DiscountType");
            m_DataList.Columns.Add("Province");
            m_DataList.Columns.Add("City");
            m_DataList.Columns.Add("Warranty");
            m_DataList.Columns.Add("Invoice");
            m_DataList.Columns.Add("FreightPay");
            m_DataList.Columns.Add("PostFreight");
            m_DataList.Columns.Add("ExpressFreight");
            m_DataList.Columns.Add("EMSFreight");
            m_DataList.Columns.Add("Remark");
            m_DataList.Columns.Add("ValidPeriod");
            m_DataList.Columns.Add("UpShelfType");
            m_DataList.Columns.Add("AutoUpShelf");
            m_DataList.Columns.Add("Recommend");
            m_DataList.Columns.Add("Story");
            m_DataList.Columns.Add("ProductID");

            // These last four columns have no source in the file; ImportData sets them itself.
            m_DataList.Columns.Add("UpshelfFailure");
            m_DataList.Columns.Add("UpdateDate");
            m_DataList.Columns.Add("ShopCategoryID");
            m_DataList.Columns.Add("ShopID");
        }

        public void ImportData()
        {
            CsvStreamReader csv = new CsvStreamReader();
            // The reader decodes the file as UTF-16 and splits fields on tab characters, not
            // commas.
            csv.FileEncoding = System.Text.Encoding.GetEncoding("utf-16");
            csv.SplitChar = '\t';//分隔符为Ascii值为9的Tab字符
            csv.FileName = this.FileName;
            // The indexer arguments choose the part of the file that is read. The code below then
            // reads columns by position, from 0 up to 25.
            DataTable srcDataList = csv[2, -1, 1, -1];
            // Clearing stops a second call on the same object from resending the rows of the last
            // import.
            this.m_DataList.Rows.Clear();
            for (int i = 0; i < srcDataList.Rows.Count; i++)
            {
                DataRow newRow = this.m_DataList.NewRow();

                // The mapping is by position. Source columns 2 and 16 each feed both a value
                // column and its "Text" column. Columns 1, 8, 15 and 22 are never read. Any row
                // with fewer than 26 columns throws here.
                newRow["TradeType"] = srcDataList.Rows[i][6].ToString();
                newRow["WebsiteCategory"] = srcDataList.Rows[i][2].ToString(); ;
                newRow["WebsiteCategoryText"] = srcDataList.Rows[i][2].ToString(); ;
                newRow["ProductAttribute"] = srcDataList.Rows[i][16].ToString(); ;
                newRow["ProductAttributeText"] = srcDataList.Rows[i][16].ToString(); ;
                newRow["Title"] = srcDataList.Rows[i][0].ToString(); ;
                newRow["ImageFileName"] = srcDataList.Rows[i][25].ToString(); ;
                newRow["ProductType"] = srcDataList.Rows[i][3].ToString(); ;
                newRow["Quantity"] = srcDataList.Rows[i][9].ToString(); ;
                newRow["SellPrice"] = srcDataList.Rows[i][7].ToString(); ;
                newRow["DiscountType"] = "";
                newRow["Province"] = srcDataList.Rows[i][4].ToString(); ;
                newRow["City"] = srcDataList.Rows[i][5].ToString(); ;
                newRow["Warranty"] = srcDataList.Rows[i][17].ToString(); ;
                newRow["Invoice"] = srcDataList.Rows[i][18].ToString(); ;
                newRow["FreightPay"] = srcDataList.Rows[i][11].ToString(); ;
                newRow["PostFreight"] = srcDataList.Rows[i][12].ToString(); ;
                newRow["ExpressFreight"] = srcDataList.Rows[i][14].ToString(); ;
                newRow["EMSFreight"] = srcDataList.Rows[i][13].ToString(); ;
                newRow["Remark"] = srcDataList.Rows[i][24].ToString(); ;
                newRow["ValidPeriod"] = srcDataList.Rows[i][10].ToString(); ;
                newRow["UpShelfType"] = srcDataList.Rows[i][20].ToString(); ;
                newRow["AutoUpShelf"] = srcDataList.Rows[i][19].ToString(); ;
                newRow["Recommend"] = srcDataList.Rows[i][21].ToString(); ;
                newRow["Story"] = srcDataList.Rows[i][23].ToString(); ;
                // The key is built from the row's index in this import.
                newRow["ProductID"] = RenveRix.DB.Util.GetPrimaryKey(i);

                newRow["UpshelfFailure"] = "";
                // Every row in one import gets the current time, formatted as sortable text.
                newRow["UpdateDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                newRow["ShopCategoryID"] = "";
                newRow["ShopID"] = "";
                this.m_DataList.Rows.Add(newRow);
            }

            // Sends all rows at once. There is no catch here, so a database error reaches the
            // caller after m_DataList has already been filled.
            Global.GetProductListDBOperator().BatchExec(this.m_DataList, "M_StockProductList");
        }
    }
}
