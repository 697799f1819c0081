/*
 * A modal dialog that sets up a new game: player seats in a PlayerEntriesControl, the map's size
 * and seed, and fog of war. OK checks the player count, generates a map and builds a
 * GameStateVolatile, which the caller reads through GameState after the dialog returns OK; after
 * Cancel, GameState stays null. A network game is left unstarted, the local password and the
 * post-to-server choice go into NetworkSettings, and every seat that is not a network player gets
 * this program's ApplicationID.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.AI_lib;
using Belmebex.AI_lib.Sort;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.GuiReusable;
using Belmebex.GuiReusable.Forms;

namespace Belmebex.Client
{
	/// <summary>
	/// The "new game" dialog: the players (humans, computer personalities, network players) and the map to generate.
	/// OK builds the game state (GameState); a game needs at least 2 players.
	/// </summary>
	public class FormNewGame : Form
	{
		public const int PlayersCountMin = 2;

		private PlayerEntriesControl _playerEntriesControl;
		private NumericUpDown _numericTerritories;
		private NumericUpDown _numericContinents;
		private NumericUpDown _numericSeed;
		private CheckBox _checkBoxFOW;
		private GameStateVolatile _gameState;

		public FormNewGame()
		{
			Text = "New game";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(760, 560);

			//players: the types a seat can have and the computer personalities the AI plug-ins bring, weakest first
			PersonalityAITimeBased[] personalities = (PersonalityAITimeBased[])FactoryBMC.GetInstance().PersAI_TB_Loaded.Clone();
			Array.Sort(personalities, new SortBMC());
			PersonalityAIDisplay[] personalityDisplays = new PersonalityAIDisplay[personalities.Length];
			for (int i = 0; i < personalities.Length; i++)
			{
				personalityDisplays[i] = new PersonalityAIDisplay(personalities[i]);
			}
			PlayerTypeDisplay[] playerTypeDisplays = new PlayerTypeDisplay[] {
				new PlayerTypeDisplay(PlayerType.None), new PlayerTypeDisplay(PlayerType.Human),
				new PlayerTypeDisplay(PlayerType.AI), new PlayerTypeDisplay(PlayerType.Network) };

			_playerEntriesControl = new PlayerEntriesControl();
			_playerEntriesControl.Location = new Point(8, 8);
			_playerEntriesControl.Size = new Size(744, 420);
			Controls.Add(_playerEntriesControl);
			// The control offers up to UtilConstants.PlayersCountMax seats.
			_playerEntriesControl.Initialize(UtilConstants.PlayersCountMax, playerTypeDisplays, personalityDisplays, false);
			UtilColors colors = UtilColors.GetInstance();
			ArrayList entries = new ArrayList();
			entries.Add(new PlayerEntry(PlayerType.Human, personalities.Length > 0 ? personalities[0] : null, colors.ColorsPlayers[0]));
			for (int i = 1; i <= 2 && personalities.Length > 0; i++)
			{
				// The computer seats come from the end of the sorted array: with 3 personalities,
				// indexes 2 and 1; with 1, index 0 twice; with none, only the human seat is made,
				// so OK refuses until another seat is added.
				entries.Add(new PlayerEntry(PlayerType.AI, personalities[(personalities.Length - i) % personalities.Length], colors.ColorsPlayers[i]));
			}
			_playerEntriesControl.PlayerEntries = entries;

			//map
			_numericTerritories = AddNumeric("Territories", 440, 10, 120, 30);
			// The arguments are label, top, minimum, maximum and start value; a seed of 0 means a
			// random seed is chosen on OK.
			_numericContinents = AddNumeric("Continents", 470, 2, 20, 6);
			_numericSeed = AddNumeric("Seed (0 = random)", 500, 0, 99999, 0);
			_checkBoxFOW = new CheckBox();
			_checkBoxFOW.Text = "Fog of war";
			_checkBoxFOW.Location = new Point(340, 440);
			Controls.Add(_checkBoxFOW);

			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.Location = new Point(580, 520);
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			Controls.Add(buttonOK);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.Location = new Point(670, 520);
			buttonCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(buttonCancel);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		/// <summary>
		/// The game made by OK (placing armies; started unless a network player waits for it).
		/// </summary>
		public GameStateVolatile GameState
		{
			get { return _gameState; }
		}

		/// <summary>
		/// Minimum and Maximum are set before Value, because a Value outside the current range
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private NumericUpDown AddNumeric(string text, int top, int min, int max, int value)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(16, top + 3);
			label.AutoSize = true;
			Controls.Add(label);
			NumericUpDown numeric = new NumericUpDown();
			numeric.Minimum = min;
			numeric.Maximum = max;
			numeric.Value = value;
			numeric.Location = new Point(180, top);
			Controls.Add(numeric);
			return numeric;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			ArrayList entries = _playerEntriesControl.PlayerEntries;
			// With fewer than PlayersCountMin entries the dialog shows a message and stays open.
			if (entries.Count < PlayersCountMin)
			{
				FormMessageBox.GetInstance().ShowDialog(this, "New game", "A game needs at least " + PlayersCountMin + " players.", "OK", null, null, null, "OK");
				return;
			}

			// The wait cursor covers the map generation, and the finally block restores the cursor
			// even if building the game throws, in which case DialogResult is never set.
			Cursor = Cursors.WaitCursor;
			try
			{
				NewMapSettings mapSettings = new NewMapSettings();
				mapSettings.CountTerritories = (int)_numericTerritories.Value;
				mapSettings.CountContinents = (int)_numericContinents.Value;
				// Random.Next excludes its upper bound, so a random seed falls in 1 to 99999, the
				// same range as a typed seed, and one seed feeds both the map and the game
				// settings.
				int seed = (int)_numericSeed.Value == 0 ? new Random().Next(1, 100000) : (int)_numericSeed.Value;
				mapSettings.SeedInput = seed;

				NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
				settings.Map = Belmebex.Map.Map.CreateMap(mapSettings);
				settings.Seed = seed;
				settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
				if (_checkBoxFOW.Checked)
				{
					settings.FOWSettings = new FOWSettings();
				}
				_gameState = new GameStateVolatile(settings);
				// A local game starts at once; a network game waits, unstarted, for its network
				// seats to be taken.
				_gameState.Started = !settings.IsNetworkGame;
				if (settings.IsNetworkGame)
				{
					NetworkSettings networkSettings = NetworkSettings.GetInstance();
					networkSettings.LocalPassword = _playerEntriesControl.LocalPassword;
					networkSettings.PostToGameServer = _playerEntriesControl.PostToGameServer;
					//the players made here belong to this program; the network players to those that take them
					for (int i = 0; i < _gameState.PlayersCount; i++)
					{
						// Network seats keep their ApplicationID, and TakeNetworkPlayer treats a
						// network seat with an empty one as free.
						if (_gameState.GetPlayerDescription(i).PlayerType != PlayerType.Network)
						{
							_gameState.GetPlayerDescription(i).ApplicationID = UtilMemory.ApplicationID;
						}
					}
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			// The OK button has no DialogResult of its own, so the dialog closes only here, after
			// validation and building succeed.
			DialogResult = DialogResult.OK;
		}
	}
}
