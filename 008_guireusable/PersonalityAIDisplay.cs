/*
 * Turns a player type or an AI personality into the icon index, picture and localized description
 * the GUI shows for a player. PlayerTypeDisplay switches on the stored PlayerType.
 * PersonalityAIDisplay fixes that type to AI and overrides all three members to use the
 * personality's own data instead. Both read resources through one UtilResource instance, shared by
 * the whole class hierarchy and fetched once in the static constructor.
 */
using System;
using System.Drawing;
using GlacialComponents.Controls;
using Belmebex.Game;
using Belmebex.GlobalUtil;

namespace Belmebex.GuiReusable
{
	public class PlayerTypeDisplay
	{
		protected static Belmebex.Resources.UtilResource _utilResource;

		private PlayerType _playerType;
		/// <summary>
		/// Index into the shared resource image list; -1 for None or unknown types means no icon.
		/// </summary>
		public virtual int ImageIndexIcon
		{
			get
			{
				switch (_playerType)
				{
					case PlayerType.AI: return _utilResource.GetImageListIndex("icons/belmebex/players/ai.ico");
					case PlayerType.Human: return _utilResource.GetImageListIndex("icons/belmebex/players/human.ico");
					case PlayerType.Network: return _utilResource.GetImageListIndex("icons/belmebex/players/network.ico");
					case PlayerType.None: return -1;
					default: return -1;
				}
			}

		}

		public virtual System.Drawing.Image Image
		{
			get
			{
				// Returns the same human picture for every player type; only the AI subclass
				// varies it.
				return _utilResource.GetImage("images/belmebex/players/human/50x90.png");
			}
		}

		public PlayerType PlayerType
		{
			get
			{
				return _playerType;
			}
		}
		public virtual string Description
		{
			get
			{
				switch (_playerType)
				{
					case PlayerType.AI: return _utilResource.GetResourceStringFast("computer");
					case PlayerType.Human: return _utilResource.GetResourceStringFast("human") + " (" + _utilResource.GetResourceStringFast("local") + ")";
					case PlayerType.Network: return _utilResource.GetResourceStringFast("human") + " (" + _utilResource.GetResourceStringFast("network") + ")";
					case PlayerType.None: return "<" + _utilResource.GetResourceStringFast("empty") + ">";
					// Unmatched values return the word computer as fixed text rather than a
					// resource lookup.
					default: return "computer";
				}

			}
		}

		static PlayerTypeDisplay()
		{
			_utilResource = Belmebex.Resources.UtilResource.GetInstance();
		}

		public PlayerTypeDisplay(PlayerType playerType)
		{
			_playerType = playerType;
		}
	}

	public class PersonalityAIDisplay : PlayerTypeDisplay
	{
		private PersonalityAI _personalityAI;
		public PersonalityAIDisplay(PersonalityAI personalityAI) : base(PlayerType.AI)
		{
			_personalityAI = personalityAI;
		}

		public override int ImageIndexIcon
		{
			// AI personalities show no list icon, unlike the base AI entry.
			get
			{
				return -1;
			}

		}

		public override System.Drawing.Image Image
		{
			get
			{
				// The picture file name is the personality's TypeNameBMC in lower case plus .png,
				// read from the ai subfolder.
				return _utilResource.GetImageFromFile(@"ai\" + _personalityAI.TypeNameBMC.ToLower() + ".png");
			}
		}

		public PersonalityAI PersonalityAI
		{
			get
			{
				return _personalityAI;
			}
		}

		public override string Description
		{
			get
			{
				string algorithmPowerStr = string.Empty;
				// Strength 1 is very weak, 2–3 weak, 4–5 medium, 6–7 strong and 8–9 very strong.
				// Values below 1 fall into weak, and 10 or above leave the text empty, giving the
				// description followed by empty parentheses.
				if (_personalityAI.AlgorithmStrengthBMC == 1) algorithmPowerStr = _utilResource.GetResourceStringFast("veryweak");
				else if (_personalityAI.AlgorithmStrengthBMC <= 3) algorithmPowerStr = _utilResource.GetResourceStringFast("weak");
				else if (_personalityAI.AlgorithmStrengthBMC <= 5) algorithmPowerStr = _utilResource.GetResourceStringFast("medium");
				else if (_personalityAI.AlgorithmStrengthBMC <= 7) algorithmPowerStr = _utilResource.GetResourceStringFast("strong");
				else if (_personalityAI.AlgorithmStrengthBMC <= 9) algorithmPowerStr = _utilResource.GetResourceStringFast("verystrong");
				return _utilResource.GetResourceStringFast(_personalityAI.DescriptionBMC) + " (" + algorithmPowerStr + ")";
			}
		}
	}
}
