/*
 * A pooled search-tree node holding a move, per-player evaluation and state arrays, scores, depth
 * and turn, plus links to the list it sits in and to two child lists. The private constructor
 * means nodes come only through Create, which reuses a cached node when GetFromCache returns one
 * and otherwise builds a new one, then attaches it to its parent list. OnGetFromCache puts the
 * fields back to the same defaults the constructor sets, and OnReturnToCache hands both child
 * lists back to their cache and drops the parent link.
 */
namespace Belmebex.AI_Shared.Engines.SearchTree
{
	using Belmebex.Game;
	using Belmebex.GlobalUtil;

	internal class Node : Cacheable<Node>
	{
		internal MoveAI
			Move;
		internal bool
			NJDKMMDFKLJNACFOFEMNFAFKAGMAPEIOOKNI;

		internal NodeList
				ParentList;

		internal NodeList
			Children;
		internal NodeList
			CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO;

		internal PlayerValueArray
				Evaluation;
		internal PlayerValueArray
				State;

		internal float
				Score;
		internal float
				ScoreBest;

		internal int
			Depth;
		internal int
			Turn;

		/// <summary>
		/// Move and Evaluation are allocated once here and later reset with ReUse rather than
		/// replaced, and the MinValue values in Score, ScoreBest, Depth and Turn are the same
		/// defaults OnGetFromCache restores.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private Node()
		{
			Move = new MoveAI();
			NJDKMMDFKLJNACFOFEMNFAFKAGMAPEIOOKNI = false;
			this.ParentList = null;
			Evaluation = new PlayerValueArray(this);
			Score = float.MinValue;
			ScoreBest = float.MinValue;
			Depth = int.MinValue;
			Turn = int.MinValue;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Node Create(NodeList PPrev)
		{
			Node PrevScan = Cacheable<Node>.GetFromCache();
			if (PrevScan == null)
			{
				PrevScan = new Node();
			}
			// ParentList is set on both the reused and the new path, because OnReturnToCache
			// clears it before a node goes back to the cache.
			PrevScan.ParentList = PPrev;
			return PrevScan;

		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH()
		{
			// Sets the flag and releases both child lists like OnReturnToCache, but keeps
			// ParentList and does not put the node itself back in the cache.
			NJDKMMDFKLJNACFOFEMNFAFKAGMAPEIOOKNI = true;
			if (Children != null)
			{
				Children.ReturnToCache();
				Children = null;
			}
			if (CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO != null)
			{
				CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO.ReturnToCache();
				CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO = null;
			}
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void OnGetFromCache()
		{
			Move.ReUse();
			NJDKMMDFKLJNACFOFEMNFAFKAGMAPEIOOKNI = false;
			Evaluation.ReUse();
			State = null;
			Score = float.MinValue;
			ScoreBest = float.MinValue;
			Depth = int.MinValue;
			Turn = int.MinValue;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void OnReturnToCache()
		{
			if (Children != null)
			{
				Children.ReturnToCache();
				Children = null;
			}
			if (CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO != null)
			{
				CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO.ReturnToCache();
				CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO = null;
			}
			ParentList = null;
		}
	}
}
