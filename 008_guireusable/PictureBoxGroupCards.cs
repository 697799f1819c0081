/*
 * Shows a hand of cards by turning each CardType into a picture and passing it, with the card as
 * its tag, to the base row control, which draws the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.Game;
using Belmebex.GuiTemplates.Controls;
using Belmebex.Resources;

namespace Belmebex.GuiReusable
{
	/// <summary>
	/// A row of card pictures: the front of each card (a picture per card type) or, with ShowFronts off, their backs.
	/// </summary>
	public class PictureBoxGroupCards : PictureBoxGroupTemplate
	{
		private static UtilResource _utilResource = UtilResource.GetInstance();

		private bool _showFronts = true;
		public bool ShowFronts
		{
			get { return _showFronts; }
			set
			{
				if (_showFronts != value)
				{
					_showFronts = value;
					// Every image is rebuilt from its stored tag, so each tag must be a CardType;
					// the row keeps its order and count.
					for (int i = 0; i < _images.Count; i++)
					{
						_images[i] = GetCardImage((CardType)_tags[i]);
					}
					Invalidate();
				}
			}
		}

		public void AddCards(List<CardType> cards)
		{
			foreach (CardType card in cards)
			{
				AddImage(GetCardImage(card), card);
			}
		}

		public void AddCards(int[] cards)
		{
			for (int i = 0; i < cards.Length; i++)
			{
				AddImage(GetCardImage((CardType)cards[i]), (CardType)cards[i]);
			}
		}

		private Image GetCardImage(CardType card)
		{
			if (!_showFronts)
			{
				return _utilResource.GetImage("images/belmebex/cards/back.png");
			}
			// The file name is the lower-cased enum name, so each CardType needs a matching png in
			// that folder.
			return _utilResource.GetImage("images/belmebex/cards/" + card.ToString().ToLower() + ".png");
		}
	}
}
