/*
 * Checks that a list template scales its own font and the fonts of controls in its cells, and that
 * a child form template passes key presses on and applies its draw style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.GuiTemplates;
using Belmebex.GuiTemplates.Controls;
using Belmebex.GuiTemplates.UserControls;
using GlacialComponents.Controls;
using Xunit;

namespace Belmebex.Tests
{
	public class GuiTemplatesTests
	{
		/// <summary>
		/// Records the key and then throws, so the test passes only if the template's key-up path
		/// keeps the exception from escaping.
		/// </summary>
		private class KeyForm : ChildFormTemplate
		{
			public Keys Received;

			public void PressKey(Keys key)
			{
				// OnKeyUp is protected, so this calls it directly; the template routes it on to
				// OnKeyUpSafe.
				OnKeyUp(new KeyEventArgs(key));
			}

			protected override void OnKeyUpSafe(KeyEventArgs e)
			{
				Received = e.KeyCode;
				throw new InvalidOperationException("handler fails");
			}
		}

		[Fact]
		public void ListScalesItsFontAndTheFontsOfItsCellControls()
		{
			GlacialListTemplate list = new GlacialListUserControl().GlacialList;
			GLItem item = new GLItem();
			item.SubItems.Add(new GLSubItem { Control = new LabelTemplate { Text = "1" } });
			list.Items.Add(item);

			Control cell = item.SubItems[0].Control;
			float size = cell.Font.Size;
			// A factor of 2 must double the cell label's font size, compared to one decimal place.
			list.ScaleFont(2f);
			Assert.Equal(size * 2, cell.Font.Size, 1);
			Assert.Equal(2f, list.ScaleFactorFont);
		}

		[Fact]
		public void ChildFormHandsKeysOnAndKeepsRunningWhenTheHandlerFails()
		{
			using (KeyForm form = new KeyForm())
			{
				// With the Egaal style the background is expected to be light gray, and KeyPreview
				// is on so the form sees keys before its child controls.
				form.DrawStyle = ChildFormTemplateDrawStyle.Egaal;
				form.PressKey(Keys.Escape);

				Assert.Equal(Keys.Escape, form.Received);
				Assert.True(form.KeyPreview);
				Assert.Equal(Color.LightGray, form.BackColor);
			}
		}
	}
}
