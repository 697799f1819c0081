/*
 * Orders CardCollectionResource items for sorting: ascending by ResourceType, then by
 * ResourceCount from highest to lowest, then ascending by CardsCount and finally by JokersCount,
 * returning 0 only when all four keys match.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using Belmebex.GlobalUtil;
using Belmebex.Game;

using EventHandler = Belmebex.GlobalUtil.EventHandler;

#endregion

namespace Belmebex.GuiReusable
{
	internal class CardCollectionResourceSorterSelect : IComparer<CardCollectionResource>
	{
		/// <summary>
		/// Initializes a new instance of the CardCollectionResourceSorterSelect class.
		/// </summary>
		internal CardCollectionResourceSorterSelect()
		{
		}
		
		public int Compare(CardCollectionResource kcx, CardCollectionResource kcy)
		{
			if(kcx.ResourceType < kcy.ResourceType)
			{
				return(-1);
			}
			else if(kcx.ResourceType > kcy.ResourceType)
			{
				return(1);
			}
			else
			{
				// Unlike the other keys, ResourceCount sorts descending: with equal types, a count
				// of 5 against 3 returns -1, so the larger count comes first.
				if(kcx.ResourceCount > kcy.ResourceCount)
				{
					return(-1);
				}
				else if(kcx.ResourceCount < kcy.ResourceCount)
				{
					return(1);
				}
				else
				{
					if(kcx.CardsCount < kcy.CardsCount)
					{
						return(-1);
					}
					else if(kcx.CardsCount > kcy.CardsCount)
					{
						return(1);
					}
					else
					{
						if(kcx.JokersCount < kcy.JokersCount)
						{
							return(-1);
						}
						else if(kcx.JokersCount > kcy.JokersCount)
						{
							return(1);
						}
						else
						{
							return(0);
						}
					}
				}	
			}
		}
	}
}
