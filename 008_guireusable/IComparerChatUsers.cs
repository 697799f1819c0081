#region Using Directives

using System;
using System.Collections;
using System.Windows.Forms;
using Belmebex.GlobalUtil;
using Belmebex.Server;
using GlacialComponents.Controls;

using UtilConstants	= Belmebex.GlobalUtil.UtilConstants;
#endregion

namespace Belmebex.GuiReusable
{
	public class IComparerChatUsers: IComparer
	{
		public IComparerChatUsers()
		{
		}
		#region IComparer Members

		/// <summary>
		/// Compare the specified list items by the network alias of the client state held in their tags.
		/// An item whose tag holds no client state sorts before the other item.
		/// </summary>
		/// <param name="x">Object x.</param>
		/// <param name="y">Object y.</param>
		/// <returns>-1 if x &lt; y, return 0 if x == y and 1 (+1) if x &gt; y.</returns>
		public int Compare(object x , object y)
		{
			// The same reference, including two nulls, is equal without any cast.
			if( x == y )
			{
				return 0;
			}
			
			// Both casts throw if an item is not a GLItem.
			GLItem glItemNew	=(GLItem)x;
			
			GLItem glItemOld	=(GLItem)y;

			ClientState clientStateNew = glItemNew.Tag == null ? 
				           			     null : (ClientState)glItemNew.Tag;

			ClientState clientStateOld = glItemOld.Tag == null ? 
				           				 null : (ClientState)glItemOld.Tag;
			
			// Checked before y, so two stateless items give -1, not 0.
			if(clientStateNew == null)
			{	
				return -1;
			}
			
			if(clientStateOld == null)
			{
				return 1;
			}
			
			// Culture-sensitive comparison, where a null alias sorts before any other alias.
			return string.Compare(clientStateNew.NetworkAlias,clientStateOld.NetworkAlias);

		}
		#endregion
	}
}
