/*
 * Tests for the RenveRix.Common helpers and the AccessDBOperator database wrapper. Each fact feeds
 * one library call small literal input and checks the exact output. The regex helpers run on an
 * HTML fragment with mixed case and a line break, and the byte escaper on two code pages. The
 * expression evaluator is checked on precedence and sign, the CSV reader and writer through a
 * temp-file round trip, and the database calls on a temp database built from the shipped schema.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using RenveRix.Common;
using RenveRix.Common.CsvLib;
using RenveRix.DB;
using Xunit;

namespace EShopAssistant.Tests
{
	// The maker's library rules the parsers, CSV files and databases rest on.
	public class RenveRixCommonTests
	{
		[Fact]
		public void ParseContextMatchesAcrossLinesAndCaseAndGivesEmptyWhenNothingMatches()
		{
			// The rows mix "TR" and "tr" and hold a CRLF, so the results below only come out as
			// expected if matching ignores case and '.' spans line breaks.
			string page = "<TR class='trade'>\r\n<td>trade_id=11&a</TD></tr><tr class='trade'><td>trade_id=22&b</td></tr>";
			Assert.Equal("", ParseContext.GetHandleGroupResultValue(page, "buyer=(?<B>.+?)&"));
			// The '.' in "trade.id" matches the underscore, and only the first match is returned,
			// so the second row's 22 is not seen.
			Assert.Equal("11", ParseContext.GetHandleGroupResultValue(page, "trade.id=(?<OrderNO>.+?)&"));
			// The lazy group stops at the first "</TD>", which only matches "</td>"
			// case-insensitively, and the capture keeps the CRLF that follows the opening tag.
			Assert.Equal("\r\n<td>trade_id=11&a", ParseContext.GetKeyWord(page, "<tr class=.trade.>(?<Row>.+?)</td>", "Row"));

			// Each element is the GroupCollection of one match, so group names index it.
			ArrayList rows = ParseContext.GetHandleGroupResult(page, "<tr.+?trade_id=(?<Id>\\d+)");
			Assert.Equal(2, rows.Count);
			Assert.Equal("22", ((GroupCollection)rows[1])["Id"].ToString());
			Assert.Equal(2, ParseContext.GetHandleResult(page, "<td>.+?</td>").Count);

			string shop = "<a href='x0'>外</a>店铺类目<div>CommonPanelBody<a href='u1'>鞋</a><a href='u2'>帽</a></div><a href='x'>外</a>";
			// The first pattern cuts out the text from the category heading to the first "</div>",
			// and the link pattern runs only inside that slice, so the x0 and x links outside it
			// are not counted.
			ArrayList links = ParseContext.GetHandleGroupResultByRange(shop, "店铺类目.*?CommonPanelBody.*?</div>", "<a href=.(?<URL>[^<]*).>(?<Text>.*?)</a>");
			Assert.Equal(2, links.Count);
			Assert.Equal("u2", ((GroupCollection)links[1])["URL"].ToString());
		}

		[Fact]
		public void FormatCodeTextEscapesEachByteOfTheCodePageWithoutPadding()
		{
			// Code page 54936 gives two escaped bytes for each Chinese character, a space becomes
			// %20, and letters and digits stay as they are; bytes below 0x10 keep a single hex
			// digit, so CR and LF come out as %D and %A.
			Assert.Equal("%C9%BE%20%B3%FDab1%D%A", HtmlPage.GetFormatCodeText("删 除ab1\r\n", 54936));
			// In UTF-8 the same character gives three bytes.
			Assert.Equal("%E5%88%A0", HtmlPage.GetFormatCodeText("删", 65001));
		}

		[Fact]
		public void SimpleRpnComputesWithPrecedenceParenthesesAndSign()
		{
			// Multiplication comes first: 88.00*1.1 is 96.8, plus 2 is 98.8, and trailing zeros
			// are dropped.
			Assert.Equal("98.8", SimpleRPN.ComputeRPN("88.00*1.1+2"));
			// The minus right after '*' is read as a sign, so this is 3 * -3.
			Assert.Equal("-9", SimpleRPN.ComputeRPN("(1+2)*-3"));
			Assert.Equal("2.5", SimpleRPN.ComputeRPN("10/4"));
			Assert.Throws<FormatException>(() => SimpleRPN.ComputeRPN("2*(3"));
		}

		/// <summary>
		/// The indexer takes first row, last row, first column and last column, all 1-based, with
		/// -1 meaning "to the end".
		/// </summary>
		[Fact]
		public void CsvReaderTakesOneBasedRangesAndQuotedFields()
		{
			string file = Path.GetTempFileName();
			// Row 1 has a quoted comma, and row 3 has a quoted CRLF, a doubled quote and only two
			// fields.
			File.WriteAllText(file, "a,\"b,1\",c\r\n1,2,3\r\n\"x\r\ny\",\"q\"\"q\"\r\n", Encoding.Default);
			CsvStreamReader reader = new CsvStreamReader(file);
			DataTable all = reader[1, -1, 1, -1];
			Assert.Equal(3, all.Rows.Count);
			Assert.Equal(3, all.Columns.Count);
			Assert.Equal("b,1", all.Rows[0][1]);
			Assert.Equal("x\r\ny", all.Rows[2][0]);
			// Rows 2 to 3 from column 2 on: row 2 gives "2","3", and row 3 gives the unescaped q"q
			// plus an empty cell for its missing third field.
			DataTable part = reader[2, 3, 2, -1];
			Assert.Equal(2, part.Rows.Count);
			Assert.Equal(2, part.Columns.Count);
			Assert.Equal("2", part.Rows[0][0]);
			Assert.Equal("q\"q", part.Rows[1][0]);
			Assert.Equal("", part.Rows[1][1]);

			CsvStreamWriter writer = new CsvStreamWriter(file);
			writer.AddData(all, 1);
			writer.Save();
			// Reading the rewritten file back gives the line break and the quote again, so the
			// writer quoted those fields.
			DataTable again = new CsvStreamReader(file)[1, -1, 1, -1];
			File.Delete(file);
			Assert.Equal("x\r\ny", again.Rows[2][0]);
			Assert.Equal("q\"q", again.Rows[2][1]);
		}

		[Fact]
		public void AccessDBOperatorBatchesRowsAndBindsEachNamedColumn()
		{
			AccessDBOperator db = TestDatabase.CreateTemp("ProductStock.mdb");
			DataTable rows = new DataTable();
			rows.Columns.Add("ProductID");
			rows.Columns.Add("Title");
			rows.Rows.Add("1", "旧一");
			// The apostrophe must survive both the insert and the query below.
			rows.Rows.Add("2", "旧'二");
			// Each row is inserted into the named table, with values taken column by column by
			// name.
			db.BatchExec(rows, "M_StockProductList");

			DataTable changed = db.Query("select ProductID,Title from M_StockProductList where ProductID = '2'").Tables[0];
			Assert.Equal("旧'二", changed.Rows[0]["Title"]);
			changed.Rows[0]["Title"] = "新二";
			// @ProductID appears twice; every occurrence is bound to the row's ProductID value.
			db.BatchUpdateExec(changed, "update M_StockProductList set ProductID = @ProductID ,Title = @Title where ProductID = @ProductID");

			// Ordering by ProductID descending returns row "2", so its Title shows whether the
			// update took effect.
			DataTable after = db.Query("select top 1 Title from M_StockProductList order by ProductID desc").Tables[0];
			Assert.Equal(1, after.Rows.Count);
			Assert.Equal("新二", after.Rows[0]["Title"]);
			// Exec returns the affected row count.
			Assert.Equal(1, db.Exec("delete from M_StockProductList where Title = '旧一'"));
			Directory.Delete(db.DBPath, true);
		}
	}
}
