/*
 * Orders list items that carry a ClientState in their Tag alphabetically by NetworkAlias, with
 * items whose Tag is null sorted first.
 */
using System;
using System.Collections;

using GlacialComponents.Controls;

using Belmebex.Server;

namespace Belmebex.GuiReusable
{
	public class IComparerPlayerDescriptions : IComparer
	{
		public IComparerPlayerDescriptions()
		{
		}

		public int Compare(object x, object y)
		{
			if (x == y) return 0;
			GLItem glItemX = (GLItem)x;
			GLItem glItemY = (GLItem)y;
			ClientState clientStateX = glItemX.Tag == null ? null : (ClientState)glItemX.Tag;
			ClientState clientStateY = glItemY.Tag == null ? null : (ClientState)glItemY.Tag;
			// A null state on x returns -1 even when y is also null, so only an identical item
			// compares as 0.
			if (clientStateX == null)
			{
				return -1;
			}
			if (clientStateY == null)
			{
				return 1;
			}
			return String.Compare(clientStateX.NetworkAlias, clientStateY.NetworkAlias);
		}
	}
}
