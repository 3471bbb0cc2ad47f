/*
 * Converts a shipping-slip template between an O_ExpressTemplate and an XML file written through a
 * DataSet along with its schema. Saving writes two tables. The first holds one row with the create
 * date, the version and the background image as Base64. The second holds one row per item with
 * position, size, field, text, font parts and RGB color. Loading reads the same two tables and
 * rebuilds the fonts and colors. Tables are found by index, so the order they are saved in decides
 * what loading reads.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 快递单模板
	/// </summary>
	public class ExpressTemplate
	{
        public ExpressTemplate()
        { 
        }

        /// <summary>
        /// 获得快递单模板
        /// </summary>
        /// <returns></returns>
        public Object.O_ExpressTemplate GetExpressTemplate(string fileName)
        {
            EShopAssistantPrint.Object.O_ExpressTemplate expressTemplate = new EShopAssistantPrint.Object.O_ExpressTemplate();
            DataSet ds = new DataSet();
            // ReadSchema takes the table layout from the schema stored in the file. Table 0 needs
            // at least one row and table 1 needs the item columns, or the indexing and conversions
            // below throw.
            ds.ReadXml(fileName,XmlReadMode.ReadSchema);
            // The stream stays open because an Image made by Image.FromStream needs its stream for
            // as long as the image is used.
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(@ds.Tables[0].Rows[0]["BackgroudImage"].ToString()));
            expressTemplate.CreateDate = ds.Tables[0].Rows[0]["CreateDate"].ToString();
            expressTemplate.Version = ds.Tables[0].Rows[0]["Version"].ToString();
            expressTemplate.BackgroudImage = Image.FromStream(ms);

            for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
            {
                EShopAssistantPrint.Object.O_Item item = new EShopAssistantPrint.Object.O_Item();
                // Every value is stored as text and converted back here; X, Y, Width and Height
                // must be whole numbers.
                item.X = Convert.ToInt32(ds.Tables[1].Rows[i]["X"].ToString());
                item.Y = Convert.ToInt32(ds.Tables[1].Rows[i]["Y"].ToString());
                item.Width = Convert.ToInt32(ds.Tables[1].Rows[i]["Width"].ToString());
                item.Height = Convert.ToInt32(ds.Tables[1].Rows[i]["Height"].ToString());
                item.Field = ds.Tables[1].Rows[i]["Field"].ToString();
                item.ShowText = ds.Tables[1].Rows[i]["ShowText"].ToString();

                string fontName = ds.Tables[1].Rows[i]["FontName"].ToString();
                double fontSize = Convert.ToDouble(ds.Tables[1].Rows[i]["FontSize"].ToString());
                // These parse the True/False strings that bool.ToString writes on save.
                bool fontBold = Convert.ToBoolean(ds.Tables[1].Rows[i]["FontBold"].ToString());
                bool fontItalic = Convert.ToBoolean(ds.Tables[1].Rows[i]["FontItalic"].ToString());
                bool fontUnderline = Convert.ToBoolean(ds.Tables[1].Rows[i]["FontUnderline"].ToString());
                bool fontStrikeout = Convert.ToBoolean(ds.Tables[1].Rows[i]["FontStrikeout"].ToString());
                // Starts as Regular (0) and ORs in each set flag; bold plus italic gives
                // Bold|Italic.
                FontStyle fontStyle = new FontStyle();
                if (fontBold)
                {
                    fontStyle |= FontStyle.Bold;
                }
                if (fontItalic)
                {
                    fontStyle |= FontStyle.Italic;
                }
                if (fontUnderline)
                {
                    fontStyle |= FontStyle.Underline;
                }
                if (fontStrikeout)
                {
                    fontStyle |= FontStyle.Strikeout;
                }
                item.NowFont = new Font(fontName, (float)fontSize, fontStyle);
                // The texts come from the color's byte values, 0 to 255. Color.FromArgb with three
                // values makes the color fully opaque.
                int r = Convert.ToInt16(ds.Tables[1].Rows[i]["R"].ToString());
                int g = Convert.ToInt16(ds.Tables[1].Rows[i]["G"].ToString());
                int b = Convert.ToInt16(ds.Tables[1].Rows[i]["B"].ToString());
                item.ShowColor = Color.FromArgb(r, g, b);
                expressTemplate.ItemList.Add(item);

            }
            return expressTemplate;
        }

        public void SaveExpressTemplate(EShopAssistantPrint.Object.O_ExpressTemplate _O_ExpressTemplate, string fileName)
        {
            //创建数据集
            DataSet ds = new DataSet();

            //1.创建数据表并保存主数据
            DataTable dt_Main = new DataTable();
            dt_Main.Columns.Add("CreateDate");
            dt_Main.Columns.Add("Version");
            dt_Main.Columns.Add("BackgroudImage");
            DataRow dr_Main = dt_Main.NewRow();
            MemoryStream ms = new MemoryStream();
            // RawFormat keeps the encoding the image was loaded in, so a JPEG stays JPEG before it
            // becomes Base64.
            _O_ExpressTemplate.BackgroudImage.Save(ms, _O_ExpressTemplate.BackgroudImage.RawFormat);
            dr_Main["CreateDate"] = _O_ExpressTemplate.CreateDate.ToString();
            dr_Main["Version"] = _O_ExpressTemplate.Version.ToString();
            dr_Main["BackgroudImage"] = Convert.ToBase64String(ms.ToArray());
            dt_Main.Rows.Add(dr_Main);
            ds.Tables.Add(dt_Main);

            //2.创建数据表并保存明细项目数据
            DataTable dt_Item = new DataTable();
            // These names must match what GetExpressTemplate reads. The columns are untyped
            // strings, so every value is stored as its text.
            dt_Item.Columns.Add("X");
            dt_Item.Columns.Add("Y");
            dt_Item.Columns.Add("Width");
            dt_Item.Columns.Add("Height");
            dt_Item.Columns.Add("Field");
            dt_Item.Columns.Add("ShowText");
            dt_Item.Columns.Add("FontName");
            dt_Item.Columns.Add("FontSize");
            dt_Item.Columns.Add("FontBold");
            dt_Item.Columns.Add("FontItalic");
            dt_Item.Columns.Add("FontUnderline");
            dt_Item.Columns.Add("FontStrikeout");
            dt_Item.Columns.Add("R");
            dt_Item.Columns.Add("G");
            dt_Item.Columns.Add("B");

            for (int i = 0; i < _O_ExpressTemplate.ItemList.Count; i++)
            {
                EShopAssistantPrint.Object.O_Item item = (EShopAssistantPrint.Object.O_Item)_O_ExpressTemplate.ItemList[i];
                DataRow dr = dt_Item.NewRow();
                dr["X"] = item.X;
                dr["Y"] = item.Y;
                dr["Width"] = item.Width;
                dr["Height"] = item.Height;
                dr["Field"] = item.Field;
                dr["ShowText"] = item.ShowText;
                dr["FontName"] = item.NowFont.Name;
                dr["FontSize"] = item.NowFont.Size.ToString();
                dr["FontBold"] = item.NowFont.Bold.ToString();
                dr["FontItalic"] = item.NowFont.Italic.ToString();
                dr["FontUnderline"] = item.NowFont.Underline.ToString();
                dr["FontStrikeout"] = item.NowFont.Strikeout.ToString();
                dr["R"] = item.ShowColor.R.ToString();
                dr["G"] = item.ShowColor.G.ToString();
                dr["B"] = item.ShowColor.B.ToString();
                dt_Item.Rows.Add(dr);
            }

            ds.Tables.Add(dt_Item);

            // WriteSchema stores the table layout with the data, so that a ReadSchema load finds
            // the same two tables.
            ds.WriteXml(fileName, XmlWriteMode.WriteSchema);
        }
	}
}
