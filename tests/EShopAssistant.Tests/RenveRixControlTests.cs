/*
 * Drives the RenveRix text boxes, grid and browser as real WinForms controls. Protected On*
 * handlers are invoked through Call by reflection, so a control's own overrides run as if the user
 * had typed or moved focus. The Enter-key test needs a shown form that holds the X keyboard focus.
 * GiveKeyboardFocus sets that through Mono's internal window classes and a direct XSetInputFocus,
 * and Pump runs queued messages after each step. Tests that only touch properties and handlers
 * need no form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenveRix.Control;
using Xunit;

namespace EShopAssistant.Tests
{
	/// <summary>RenveRix's own rules, through the real controls.</summary>
	public class RenveRixControlTests
	{
		/// <summary>
		/// Covers protected and internal members as well as static fields, which the reflection
		/// calls below need.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private static void Call(Control control, string method, EventArgs e)
		{
			// The method is looked up on Control, but invoking a virtual MethodInfo still
			// dispatches to the control's override.
			typeof(Control).GetMethod(method, Any).Invoke(control, new object[] { e });
		}

		/// <summary>Types one key; true when the box refuses it.</summary>
		private static bool Refused(TextBox box, char key)
		{
			KeyPressEventArgs e = new KeyPressEventArgs(key);
			Call(box, "OnKeyPress", e);
			// Handled is set by the box's key handler when it rejects the character.
			return e.Handled;
		}

		private static void Pump()
		{
			// About 200 ms of message pumping, so messages posted during a step, such as a sent
			// key, are handled before the test checks.
			for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
		}

		[DllImport("libX11")]
		private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);

		/// <summary>Xvfb has no window manager: give the form the X keyboard focus a desktop would give it.</summary>
		private static void GiveKeyboardFocus(Form form)
		{
			Assembly swf = typeof(Form).Assembly;
			// Mono's Hwnd object maps the form's handle to its X windows; whole_window is the
			// outer one that takes focus.
			object hwnd = swf.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle", Any).Invoke(null, new object[] { form.Handle });
			IntPtr window = (IntPtr)hwnd.GetType().GetField("whole_window", Any).GetValue(hwnd);
			IntPtr display = (IntPtr)swf.GetType("System.Windows.Forms.XplatUIX11").GetField("DisplayHandle", Any).GetValue(null);
			XSetInputFocus(display, window, 1, IntPtr.Zero);
			Pump();
		}

		[Fact]
		public void NumericBoxKeepsItsDigitLimits()
		{
			LORVATECNumericTextBox box = new LORVATECNumericTextBox();
			box.IntegerLen = 5;
			box.DecimalLen = 2;
			// 5 integer digits, 1 decimal point and 2 decimals give 8.
			Assert.Equal(8, box.MaxLength);
			// The designer keeps a DecimalLen of 2: it differs from the box's initial 0.
			Assert.True(TypeDescriptor.GetProperties(box)["DecimalLen"].ShouldSerializeValue(box));

			box.Text = "12.3";
			// Keys are checked at the caret, so it is put after the last character.
			box.SelectionStart = box.Text.Length;
			Assert.False(Refused(box, '4'));
			Assert.True(Refused(box, 'a'));
			box.Text = "12.34";
			box.SelectionStart = box.Text.Length;
			// With two decimals already typed, a third decimal digit is refused.
			Assert.True(Refused(box, '5'));

			// Text that is not a number with at most two decimals is rolled back.
			box.Text = "12x";
			// Setting Text from code is validated too; an invalid value reverts to the last valid
			// text.
			Assert.Equal("12.34", box.Text);
			box.Text = "1.234";
			Assert.Equal("12.34", box.Text);
			box.Text = "12.ab";
			Assert.Equal("12.34", box.Text);
			box.Text = "";
			Assert.Equal("", box.Text);

			box.DecimalLen = 0;
			// With no decimals the point is dropped from the length: 5.
			Assert.Equal(5, box.MaxLength);
			Assert.True(Refused(box, '.'));
			// Assert.Throws needs exactly Exception, not a subclass.
			Assert.Throws<Exception>(() => box.IntegerLen = -1);
		}

		[Fact]
		public void EnterInASingleLineBoxMovesToTheNextField()
		{
			using (Form form = new Form())
			{
				// The three boxes sit at tops 0, 40 and 120, so each logged key tells from its Top
				// which box raised it.
				LORVATECTextBox single = new LORVATECTextBox();
				LORVATECTextBox multi = new LORVATECTextBox();
				multi.Multiline = true;
				multi.Top = 40;
				LORVATECTextBox off = new LORVATECTextBox();
				off.RequireEnterEvent = false;
				off.Top = 120;
				form.Controls.AddRange(new Control[] { single, multi, off });
				form.Show();
				// Without real keyboard focus, keys the box sends itself would not reach the
				// focused control.
				GiveKeyboardFocus(form);

				List<string> keys = new List<string>();
				foreach (TextBox box in new TextBox[] { single, multi, off })
				{
					box.Focus();
					Pump();
					// The handler is attached after focusing, so only keys raised from here on are
					// logged.
					box.KeyDown += delegate(object s, KeyEventArgs e) { keys.Add(((Control)s).Top + ":" + e.KeyCode); };
					Call(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
					Pump();
				}
				// Enter in the plain single-line box also raises a Down on the same box; the
				// multiline box and the box with RequireEnterEvent off log only the Enter.
				Assert.Equal(new[] { "0:Enter", "0:Down", "40:Enter", "120:Enter" }, keys);

				// The Down that Enter sends moves on to the next field.
				single.Focus();
				Pump();
				Call(single, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Pump();
				// multi was added second, so it is next in tab order after single.
				Assert.Same(multi, form.ActiveControl);
			}
		}

		[Fact]
		public void InfoBoxShowsItsHintOnlyWhileEmpty()
		{
			LORVATECInfoTextBox box = new LORVATECInfoTextBox();
			box.InfoText = "请输入关键字";
			// With no typed text, setting InfoText shows the hint as the Text.
			Assert.Equal("请输入关键字", box.Text);

			Call(box, "OnEnter", EventArgs.Empty);
			Assert.Equal("", box.Text);
			box.Text = "   ";
			// Whitespace-only text counts as empty, so leaving puts the hint back.
			Call(box, "OnLeave", EventArgs.Empty);
			Assert.Equal("请输入关键字", box.Text);

			// Typed text survives leaving and a new hint.
			box.Text = "手机";
			Call(box, "OnLeave", EventArgs.Empty);
			box.InfoText = "关键字";
			Assert.Equal("手机", box.Text);
		}

		[Fact]
		public void GridResetKeepsOnlyTheHeaderRow()
		{
			LORVATECGrid grid = new LORVATECGrid();
			grid.Redim(1, 2);
			// Redim(1, 2) leaves only row 0, which holds the column header.
			grid[0, 1] = new LORVATECGrid.GridColumnHeader("名称");
			grid.Reset();
			Assert.Equal(1, grid.RowsCount);

			for (int i = 1; i <= 3; i++)
			{
				// Each new row is appended at the current end.
				grid.Rows.Insert(grid.RowsCount);
				grid[i, 0] = new LORVATECGrid.GridRowHeader();
				grid[i, 1] = new LORVATECGrid.GridCell("行" + i);
			}
			grid.Reset();
			Assert.Equal(1, grid.RowsCount);
			// Reset drops the data rows but leaves the header cell's value.
			Assert.Equal("名称", grid[0, 1].Value);
		}

		[Fact]
		public void GridCellReportsItsValueChangeWithItsPosition()
		{
			LORVATECGrid grid = new LORVATECGrid();
			grid.Redim(3, 2);
			LORVATECGrid.GridCell cell = new LORVATECGrid.GridCell("", typeof(string));
			string seen = null;
			cell.ValueChanged += delegate(object sender, EventArgs e)
			{
				// The sender is a SourceGrid3 CellContext carrying the cell's grid position and
				// the cell itself.
				SourceGrid3.CellContext context = (SourceGrid3.CellContext)sender;
				seen = context.Position.Row + "," + context.Position.Column + "=" + context.Cell.Value;
			};
			grid[2, 1] = cell;
			// The cell must already sit in the grid at [2,1] for the event to report that
			// position.
			cell.Value = "红色";
			Assert.Equal("2,1=红色", seen);
		}

		[Fact]
		public void WebBrowserOpensUrlsInPlaceAndRefusesNewWindows()
		{
			DraraRia.Control.LORVATECWebBrowser browser = new DraraRia.Control.LORVATECWebBrowser();
			browser.OpenNewUrl("http://www.taobao.com/");
			Assert.Equal("http://www.taobao.com/", ((mshtml.IHTMLDocument2)browser.Document).url);
			// With nothing selected on the page, both selection properties give empty strings.
			Assert.Equal("", browser.SelectText);
			Assert.Equal("", browser.SelectedURL);

			object none = null, blank = "_blank";
			// A "_blank" target asks for a new window; the test expects the document to stay on
			// the first URL.
			browser.Navigate("http://www.taobao.com/popup", ref none, ref blank, ref none, ref none);
			Assert.Equal("http://www.taobao.com/", ((mshtml.IHTMLDocument2)browser.Document).url);
		}
	}
}
