/*
 * Tests the express-slip designer and ExpressPrint in two ways. One renders pages through
 * PreviewPrintController and compares their pixels with pages drawn independently. The other
 * prints to a PDF queue and reads the result with pdftotext and pdfimages. Test images and
 * templates are written to the temp directory, and timers press OK on the modal dialogs so that
 * the print calls return. The position test writes custom item texts to SystemSet.ini and restores
 * the earlier file afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EShopAssistantAction;
using EShopAssistantPrint;
using EShopAssistantPrint.Object;
using Xunit;

namespace EShopAssistant.Tests
{
	// The express-slip designer and slip printing/preview. Printing needs a CUPS printer
	// (Mono refuses page sizes without one); pages are rendered to images by PreviewPrintController.
	public class PrintTests
	{
		static string Tmp(string name) { return Path.Combine(Path.GetTempPath(), "print_" + name); }

		/// <summary>
		/// The black pixel at (5,7) lets a test check that the image comes back unscaled and
		/// unflipped. The file is named after the colour, so each colour gets its own file.
		/// </summary>
		static string SlipImage(Color c)
		{
			string file = Tmp(c.Name + ".png");
			using (Bitmap b = new Bitmap(300, 200))
			{
				using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
				b.SetPixel(5, 7, Color.Black);
				b.Save(file, ImageFormat.Png);
			}
			return file;
		}

		/// <summary>
		/// Calls the protected OnMouseDown/Move/Up directly, with coordinates relative to the item.
		/// </summary>
		static void Mouse(Control c, string what, int x, int y)
		{
			c.GetType().GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void Designer_SavesItemsFontsColoursAndImage_TemplateReadsThemBack()
		{
			using (Form f = new Form())
			{
				UCDesignPanel panel = new UCDesignPanel();
				f.Controls.Add(panel);
				f.Show();
				panel.SetBackgroundImage(SlipImage(Color.LightYellow));
				panel.AddItem(new O_Item("收件人", "BuyerName") { X = 20, Y = 30, ShowColor = Color.Red });
				panel.AddItem(new O_Item("地址", "Address") { X = 40, Y = 90 });
				// Uses a field that is already placed, so the panel refuses it and the count stays
				// 2.
				panel.AddItem(new O_Item("又一个", "BuyerName"));
				Assert.Equal(2, panel.GetItemCount());
				UCItem buyer = (UCItem)panel.Controls[0], address = (UCItem)panel.Controls[1];

				Font all = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold);
				Font one = new Font(FontFamily.GenericSerif, 14F, FontStyle.Italic | FontStyle.Underline);
				panel.SetAllItemFont(all);
				Mouse(buyer, "Down", 5, 5);
				Mouse(address, "Down", 3, 4);          // selecting one item deselects the other
				// Dragging from (3,4) to (28,14) moves the item by (25,10): from (40,90) to
				// (65,100), as asserted below.
				Mouse(address, "Move", 28, 14);        // and dragging moves it
				Mouse(address, "Up", 28, 14);
				Assert.True(address.Selected);
				Assert.False(buyer.Selected);
				panel.SetSelectedItemFont(one);
				panel.SetSelectedItemColor(Color.Blue);
				string file = Tmp("designer.xml");
				panel.Save(file);
				Application.DoEvents();

				O_ExpressTemplate t = new ExpressTemplate().GetExpressTemplate(file);
				Assert.Equal(2, t.ItemList.Count);
				O_Item a = (O_Item)t.ItemList[0], b = (O_Item)t.ItemList[1];
				// 150x32 is the default size of an item.
				Assert.Equal(new object[] { "BuyerName", "收件人", 20, 30, 150, 32 }, new object[] { a.Field, a.ShowText, a.X, a.Y, a.Width, a.Height });
				Assert.Equal(new object[] { "Address", "地址", 65, 100 }, new object[] { b.Field, b.ShowText, b.X, b.Y });
				Assert.Equal(new object[] { all.Name, 12F, FontStyle.Bold }, new object[] { a.NowFont.Name, a.NowFont.Size, a.NowFont.Style });
				Assert.Equal(new object[] { one.Name, 14F, FontStyle.Italic | FontStyle.Underline }, new object[] { b.NowFont.Name, b.NowFont.Size, b.NowFont.Style });
				Assert.Equal(Color.Red.ToArgb(), a.ShowColor.ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), b.ShowColor.ToArgb());
				Bitmap img = (Bitmap)t.BackgroudImage;
				Assert.Equal(new Size(300, 200), img.Size);
				Assert.Equal(Color.Black.ToArgb(), img.GetPixel(5, 7).ToArgb());
				Assert.Equal(Color.LightYellow.ToArgb(), img.GetPixel(100, 100).ToArgb());
			}
		}

		/// <summary>
		/// Every column holds strings; only BuyerName and Mobile are filled, and the two rows give
		/// two pages.
		/// </summary>
		static DataTable Orders()
		{
			DataTable dt = new DataTable();
			foreach (string c in ("OrderNO,ProductName,Quantity,SellPrice,Fee,BuyerName,WangWang,Telphone,Mobile,Address,Email,CarryMethod,Remark,"
				+ "TradeDate,Param1,Param2,Param3,Param4,Param5,ProductUrl,ProductID,SellerWangWang,OrderState,PostCode").Split(','))
				dt.Columns.Add(c);
			foreach (string[] o in new[] { new[] { "张三", "13800000001" }, new[] { "李四光", "13900000002" } })
			{
				DataRow r = dt.NewRow();
				r["BuyerName"] = o[0];
				r["Mobile"] = o[1];
				dt.Rows.Add(r);
			}
			return dt;
		}

		static O_Item Item(string field, int x, int y, Color c) { return new O_Item(field, field) { X = x, Y = y, ShowColor = c }; }

		/// <summary>
		/// Two items are bound to order columns, and two are custom items whose texts come from
		/// SystemSet.
		/// </summary>
		static string Template()
		{
			O_ExpressTemplate t = new O_ExpressTemplate { CreateDate = "2020-01-01", Version = "1.0" };
			t.BackgroudImage = Image.FromFile(SlipImage(Color.Lime));
			t.ItemList.AddRange(new[] { Item("BuyerName", 100, 100, Color.Red), Item("Mobile", 300, 60, Color.Blue),
				Item("Custom1", 100, 200, Color.Green), Item("Custom7", 400, 300, Color.Black) });
			string file = Tmp("print.xml");
			new ExpressTemplate().SaveExpressTemplate(t, file);
			return file;
		}

		// Prints the document through a controller that draws the pages to images.
		static PreviewPageInfo[] Render(PrinterPageSetting pps)
		{
			PreviewPrintController pc = new PreviewPrintController();
			pps.PrintDocument.PrintController = pc;
			pps.PrintDocument.Print();
			return pc.GetPreviewPageInfo();
		}

		/// <summary>
		/// Copies the whole buffer, stride padding included, so equal arrays mean every pixel
		/// matches.
		/// </summary>
		static byte[] Pixels(Bitmap b)
		{
			BitmapData d = b.LockBits(new Rectangle(Point.Empty, b.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] px = new byte[d.Stride * d.Height];
			System.Runtime.InteropServices.Marshal.Copy(d.Scan0, px, 0, px.Length);
			b.UnlockBits(d);
			return px;
		}

		// The page must equal a white page with the given texts drawn at the given points (item font, 150x32 box).
		static void AssertPage(PreviewPageInfo page, Image background, RectangleF bgRect, params object[] textAt)
		{
			Bitmap actual = (Bitmap)page.Image;
			using (Bitmap expected = new Bitmap(actual.Width, actual.Height))
			using (Graphics g = Graphics.FromImage(expected))
			{
				g.Clear(Color.White);
				if (background != null) g.DrawImage(background, bgRect);
				for (int i = 0; i < textAt.Length; i += 4)
					g.DrawString((string)textAt[i], new Font("宋体", 10F), new SolidBrush((Color)textAt[i + 1]),
						new RectangleF((float)textAt[i + 2], (float)textAt[i + 3], 150, 32));
				Assert.True(StructuralComparisons.StructuralEqualityComparer.Equals(Pixels(expected), Pixels(actual)), "page differs from the expected slip");
			}
		}

		[Fact]
		public void ExpressPrint_OnePagePerOrder_FieldsAndCustomItemsAtTheirPlace_OffsetAndScaleApplied()
		{
			string ini = Path.Combine(Application.StartupPath, "SystemData", "SystemSet.ini");
			string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
			Directory.CreateDirectory(Path.GetDirectoryName(ini));
			try
			{
				SystemSet set = new SystemSet();
				for (int i = 1; i <= 7; i++) set.Save("Express", "CustomItem" + i, "自定义" + i);
				PrinterPageSetting pps = new PrinterPageSetting();
				ExpressPrint ep = new ExpressPrint(pps, Orders(), Template());
				ep.PrintLeft = 10; ep.PrintTop = 20; ep.PrintScale = 1.5F;

				// Preview run: slip image inside the margins, texts at margin + X*1.15 + 10, margin + Y*1.35 + 20, unscaled.
				PreviewPageInfo[] pages = Render(pps);
				Assert.Equal(2, pages.Length);
				Margins m = pps.PrintDocument.DefaultPageSettings.Margins;
				PaperSize p = pps.PrintDocument.DefaultPageSettings.PaperSize;
				// The width is the paper height less the top and bottom margins, and the height is
				// the paper width less the side margins.
				RectangleF bg = new RectangleF(m.Left, m.Top, p.Height - m.Top - m.Bottom, p.Width - m.Left - m.Right);
				Image slip = Image.FromFile(SlipImage(Color.Lime));
				// BuyerName at X=100 gives 100*1.15+10=125, plus a left margin of 100, so 225.
				// Mobile at Y=60 gives 60*1.35+20=101, plus 100, so 201.
				AssertPage(pages[0], slip, bg, "张三", Color.Red, 225F, 255F, "13800000001", Color.Blue, 455F, 201F,
					"自定义1", Color.Green, 225F, 390F, "自定义7", Color.Black, 570F, 525F);
				AssertPage(pages[1], slip, bg, "李四光", Color.Red, 225F, 255F, "13900000002", Color.Blue, 455F, 201F,
					"自定义1", Color.Green, 225F, 390F, "自定义7", Color.Black, 570F, 525F);
				// The preview run switches PrintView off, so the next Render prints.
				Assert.False(pps.PrintView);

				// Print runs (twice: the positions must not grow from run to run): no image, (X*1.15 + 10) * 1.5, (Y*1.35 + 20) * 1.5.
				for (int run = 0; run < 2; run++)
				{
					pages = Render(pps);
					Assert.Equal(2, pages.Length);
					// BuyerName gives (100*1.15+10)*1.5=187.5 and (100*1.35+20)*1.5=232.5. No
					// margin is added, and the slip image is absent.
					AssertPage(pages[1], null, bg, "李四光", Color.Red, 187.5F, 232.5F, "13900000002", Color.Blue, 532.5F, 151.5F,
						"自定义1", Color.Green, 187.5F, 435F, "自定义7", Color.Black, 705F, 637.5F);
				}
			}
			finally
			{
				if (saved == null) File.Delete(ini); else File.WriteAllText(ini, saved);
			}
		}

		// Presses the button with the given result on each modal dialog that opens (closing the form if it has none).
		static Timer Answer(DialogResult result, ArrayList seen)
		{
			// Each tick records the type name of every modal form and clicks its matching button,
			// or closes it.
			Timer t = new Timer { Interval = 700 };
			t.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (!f.Modal) continue;
					seen.Add(f.GetType().Name);
					Button ok = FindButton(f, result);
					if (ok != null) ok.PerformClick(); else f.Close();
				}
			};
			t.Start();
			return t;
		}

		static Button FindButton(Control c, DialogResult result)
		{
			foreach (Control x in c.Controls)
			{
				// A Button that does not match is not searched inside; containers are searched
				// depth-first.
				Button b = x as Button ?? FindButton(x, result);
				if (b != null && (b.DialogResult == result || b.Text == result.ToString())) return b;
			}
			return null;
		}

		[Fact]
		public void PrinterPageSetting_PageSetupPrintAndPreviewDialogsOpen()
		{
			PrinterPageSetting pps = new PrinterPageSetting();
			new ExpressPrint(pps, Orders(), Template());
			int pages = 0;
			pps.PrintDocument.PrintPage += delegate { pages++; };
			ArrayList seen = new ArrayList();
			using (Answer(DialogResult.OK, seen))
			{
				// The page-setup dialog returns the document's own default settings object.
				Assert.Same(pps.PrintDocument.DefaultPageSettings, pps.ShowPageSetupDialog());
				pps.ShowPrintSetupDialog();
				// OK in the print dialog prints both orders, so two pages.
				Assert.Equal(2, pages);
				pps.ShowPrintPreviewDialog();
				// The preview renders both orders again, so the count reaches 4.
				Assert.Equal(4, pages);
			}
			Assert.Equal(new object[] { "DialogForm", "DialogForm", "PrintPreviewDialog" }, seen.ToArray());   // and no message box
		}

		// Runs print (answering its dialogs with OK) and gives the PDF that the CUPS PDF queue made of the job: its text
		// (pdftotext -layout) and its image list (pdfimages -list), or null when no job was printed. Earlier jobs are let finish first.
		static string[] Pdf(PrinterPageSetting pps, Action print)
		{
			string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			// Waits up to 30 seconds for the queue to drain, so that an earlier job's PDF is not
			// taken for this one.
			for (DateTime end = DateTime.Now.AddSeconds(30); Run("lpstat", "-o") != "" && DateTime.Now < end; ) System.Threading.Thread.Sleep(200);
			ArrayList before = new ArrayList(Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0]);
			using (Answer(DialogResult.OK, new ArrayList())) print();
			for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; System.Threading.Thread.Sleep(200))
			{
				string[] files = Array.FindAll(Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0], f => !before.Contains(f));
				if (files.Length == 0) continue;
				// Gives the queue time to finish writing the new file before it is read.
				System.Threading.Thread.Sleep(500);
				return new[] { Run("pdftotext", "-layout " + files[0] + " -"), Run("pdfimages", "-list " + files[0]) };
			}
			return null;
		}

		static string Run(string tool, string args)
		{
			using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tool, args) { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				// Reading all output before WaitForExit keeps a full pipe from blocking the tool.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		[Fact]
		public void PrintedSlipsCarryEachOrdersTextOnItsOwnPage()
		{
			PrinterPageSetting pps = new PrinterPageSetting();
			new ExpressPrint(pps, Orders(), Template()).PrintScale = 1;
			pps.PrintView = false;
			string text = Pdf(pps, () => pps.PrintDocument.Print())[0];
			// pdftotext separates pages with form feeds.
			string[] pages = text.Split('\f');
			Assert.Contains("张三", pages[0]);
			Assert.Contains("13800000001", pages[0]);
			Assert.Contains("李四光", pages[1]);
			Assert.Contains("13900000002", pages[1]);
		}

		[Fact]
		public void APrintBeforeAnyPreviewLeavesTheSlipPictureOut()
		{
			PrinterPageSetting pps = new PrinterPageSetting();
			new ExpressPrint(pps, Orders(), Template()).PrintScale = 1;
			string images = Pdf(pps, () => pps.ShowPrintSetupDialog())[1];
			// pdfimages lists its images below the dashed header line, so no "image" row means the
			// PDF holds no picture.
			Assert.DoesNotContain("image", images.Substring(images.IndexOf("---")));
		}

		[Fact]
		public void APrintAfterAPreviewIsSentToThePrinter()
		{
			PrinterPageSetting pps = new PrinterPageSetting();
			new ExpressPrint(pps, Orders(), Template()).PrintScale = 1;
			// The preview is shown and closed first; the print after it must still produce a PDF
			// with the orders.
			using (Answer(DialogResult.OK, new ArrayList())) pps.ShowPrintPreviewDialog();
			string[] pdf = Pdf(pps, () => pps.ShowPrintSetupDialog());
			Assert.NotNull(pdf);
			Assert.Contains("李四光", pdf[0]);
		}
	}
}
