using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.Client
{
	/// <summary>
	/// The program's main window: a menu and the area the game is shown in.
	/// </summary>
	public class FormMain : Form
	{
		private MenuStrip _menu;
		private Panel _panelGame;

		public FormMain()
		{
			Text = "Belmebex";
			ClientSize = new Size(1000, 700);
			StartPosition = FormStartPosition.CenterScreen;

			_panelGame = new Panel();
			_panelGame.Dock = DockStyle.Fill;
			_panelGame.BackColor = Color.White;

			_menu = new MenuStrip();
			ToolStripMenuItem menuGame = new ToolStripMenuItem("&Game");
			menuGame.DropDownItems.Add("E&xit", null, delegate { Close(); });
			_menu.Items.Add(menuGame);

			Controls.Add(_panelGame);
			Controls.Add(_menu);
			MainMenuStrip = _menu;
		}
	}
}
