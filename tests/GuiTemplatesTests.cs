using System;
using System.Collections;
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
		private class ByColumnText : IComparer
		{
			public int Compare(object x, object y)
			{
				return string.CompareOrdinal(((GLItem)x).SubItems[1].Text, ((GLItem)y).SubItems[1].Text);
			}
		}

		private class KeyForm : ChildFormTemplate
		{
			public Keys Received;

			public void PressKey(Keys key)
			{
				OnKeyUp(new KeyEventArgs(key));
			}

			protected override void OnKeyUpSafe(KeyEventArgs e)
			{
				Received = e.KeyCode;
				throw new InvalidOperationException("handler fails");
			}
		}

		[Fact]
		public void ListOnAFormSortsItsRowsByAColumnAndLaysOutItsColumns()
		{
			using (Form form = new Form())
			{
				GlacialListUserControl control = new GlacialListUserControl();
				control.Size = new Size(300, 200);
				form.Controls.Add(control);
				form.Show();
				GlacialListTemplate list = control.GlacialList;
				list.Columns.AddRange(new GLColumn[] { new GLColumn { Width = 20 }, new GLColumn { WidthRelative = 1f }, new GLColumn { WidthDigits = 2 } });
				foreach (string name in new[] { "Mongo", "Alice", "Zed" })
				{
					GLItem item = new GLItem();
					item.SubItems.Add(new GLSubItem());
					item.SubItems.Add(new GLSubItem { Text = name });
					item.SubItems.Add(new GLSubItem { Control = new LabelTemplate { Text = "1" } });
					list.Items.Add(item);
				}

				list.SortItems(new ByColumnText(), SortDirections.Ascending);
				Assert.Equal(new[] { "Alice", "Mongo", "Zed" }, new[] { list.Items[0].SubItems[1].Text, list.Items[1].SubItems[1].Text, list.Items[2].SubItems[1].Text });
				list.SortItems(new ByColumnText(), SortDirections.Descending);
				Assert.Equal("Zed", list.Items[0].SubItems[1].Text);

				Assert.Equal(list.ClientSize.Width - 2, list.Columns[0].Width + list.Columns[1].Width + list.Columns[2].Width);
				Control cell = list.Items[2].SubItems[2].Control;
				Assert.Same(list, cell.Parent);
				Assert.True(cell.Top > list.Items[1].SubItems[2].Control.Top);

				float size = cell.Font.Size;
				list.ScaleFont(2f);
				Assert.Equal(size * 2, cell.Font.Size, 1);
				Assert.Equal(2f, list.ScaleFactorFont);
			}
		}

		[Fact]
		public void ChildFormHandsKeysOnAndKeepsRunningWhenTheHandlerFails()
		{
			using (KeyForm form = new KeyForm())
			{
				form.DrawStyle = ChildFormTemplateDrawStyle.Egaal;
				form.PressKey(Keys.Escape);

				Assert.Equal(Keys.Escape, form.Received);
				Assert.True(form.KeyPreview);
				Assert.Equal(Color.LightGray, form.BackColor);
			}
		}
	}
}
