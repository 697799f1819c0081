/*
 * A modal dialog that asks for the address and port of a game server, an alias and a password,
 * which the caller reads through Address, Alias and Password once ShowDialog returns OK. The
 * constructor builds three label-and-box rows through AddTextBox and two buttons that close the
 * dialog through their DialogResult, so Enter and Escape work without click handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.GlobalUtil;

namespace Belmebex.Client
{
	/// <summary>
	/// Connecting to another program's game server: its address and port, the password, and the alias to chat under.
	/// </summary>
	public class FormConnect : Form
	{
		private TextBox _textBoxAddress;
		private TextBox _textBoxAlias;
		private TextBox _textBoxPassword;

		public FormConnect(NetworkSettings networkSettings)
		{
			Text = "Connect to a game server";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 150);

			// With no stored remote address, the box starts with this machine's address and the
			// original port number, joined as "address:port".
			_textBoxAddress = AddTextBox("Address:port", 12, networkSettings.RemoteUrl.Length > 0 ? networkSettings.RemoteUrl : UtilNetwork.GetIPAddress() + ":" + networkSettings.PortNumberOriginal);
			_textBoxAlias = AddTextBox("Your alias", 44, networkSettings.NetworkAlias);
			_textBoxPassword = AddTextBox("Password", 76, string.Empty);
			_textBoxPassword.UseSystemPasswordChar = true;

			Button buttonOK = new Button();
			buttonOK.Text = "Connect";
			buttonOK.Location = new Point(240, 112);
			buttonOK.DialogResult = DialogResult.OK;
			Controls.Add(buttonOK);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.Location = new Point(330, 112);
			buttonCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(buttonCancel);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		public string Address
		{
			// Address and Alias are trimmed of surrounding spaces, while Password is returned
			// exactly as typed, spaces included.
			get { return _textBoxAddress.Text.Trim(); }
		}

		public string Alias
		{
			get { return _textBoxAlias.Text.Trim(); }
		}

		public string Password
		{
			get { return _textBoxPassword.Text; }
		}

		/// <summary>
		/// The label sits 3 pixels below its box so their text lines up; rows start at 12, 44 and
		/// 76, 32 pixels apart, with every box at x 120 and 285 wide.
		/// </summary>
		private TextBox AddTextBox(string text, int top, string value)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(12, top + 3);
			label.AutoSize = true;
			Controls.Add(label);
			TextBox textBox = new TextBox();
			textBox.Location = new Point(120, top);
			textBox.Width = 285;
			textBox.Text = value;
			Controls.Add(textBox);
			return textBox;
		}
	}
}
