/*
 * Supplies IComparer implementations for sorting list rows and online games. The three GLItem
 * comparers read the object kept in each item's Tag. They order players by Index, game continents
 * by Name and editor continents by FullName. InternetGame holds one online game's listing data,
 * and IComparerInternetGames orders those records with games not yet started first, then by admin
 * name.
 */
using System;
using System.Collections;
using GlacialComponents.Controls;
using Belmebex.Game;
using Belmebex.GlobalUtil;

namespace Belmebex.GuiReusable
{
	public class IComparerPlayerGame : IComparer
	{
		public IComparerPlayerGame()
		{
		}

		public int Compare(Object x, Object y)
		{
			// Identical references compare equal before any cast or Tag read.
			if (x == y) return 0;

			GLItem itemx = (GLItem)x;
			GLItem itemy = (GLItem)y;

			Belmebex.Game.PlayerState pgx = (Belmebex.Game.PlayerState)(itemx.Tag);
			Belmebex.Game.PlayerState pgy = (Belmebex.Game.PlayerState)(itemy.Tag);

			// Negative when x has the lower Index, e.g. Index 2 against 5 gives -3, so players
			// sort in ascending index order.
			return pgx.Index - pgy.Index;
		}
	}

	public class IComparerContinentGame : IComparer
	{
		public IComparerContinentGame()
		{
		}

		public int Compare(Object x, Object y)
		{
			if (x == y) return 0;

			GLItem itemx = (GLItem)x;
			GLItem itemy = (GLItem)y;

			Belmebex.Game.ContinentState kgx = (Belmebex.Game.ContinentState)(itemx.Tag);
			Belmebex.Game.ContinentState kgy = (Belmebex.Game.ContinentState)(itemy.Tag);

			return kgx.Name.CompareTo(kgy.Name);
		}
	}

	public class IComparerContinentEditor : IComparer
	{
		public IComparerContinentEditor()
		{
		}

		public int Compare(Object x, Object y)
		{
			if (x == y) return 0;

			GLItem itemx = (GLItem)x;
			GLItem itemy = (GLItem)y;

			Belmebex.Map.Continent kgx = (Belmebex.Map.Continent)(itemx.Tag);
			Belmebex.Map.Continent kgy = (Belmebex.Map.Continent)(itemy.Tag);

			return kgx.FullName.CompareTo(kgy.FullName);
		}
	}

	public class InternetGame
	{
		public string NameAdmin;
		public string NameMap;
		public float Version;
		public string RuleProfile;
		public string URL;
		public bool Started;
		public bool Public;
		public bool FOW;
		public int CountPlayers;
		public int CountPlayersAI;
		public int CountPlayersHuman;
		public int CountPlayersAIAlive;
		public int CountPlayersHumanAlive;

		public InternetGame()
		{
		}
	}

	public class IComparerInternetGames : IComparer
	{
		public IComparerInternetGames()
		{
		}

		public int Compare(Object x, Object y)
		{
			if (x == y) return 0;

			InternetGame igx = (InternetGame)x;
			InternetGame igy = (InternetGame)y;

			// Games in the same started state sort by admin name. Otherwise the unstarted one
			// comes first, e.g. x unstarted and y started returns -1.
			if (igx.Started == igy.Started)
				return string.Compare(igx.NameAdmin, igy.NameAdmin);

			if (igx.Started)
				return 1;

			if (igy.Started)
				return -1;

			return 0;
		}
	}
}
