/*
 * Holds the child nodes of one search-tree parent, plus an OR-ed set of their move types and a map
 * keyed by move hash. GetFromCache reuses a cached list when the base cache returns one, otherwise
 * builds a new one, and then sets the parent. OnReturnToCache clears the list, keeps its capacity
 * and drops the parent, so a reused list starts empty.
 */
using System;
using System.Collections.Generic;
using Belmebex.GlobalUtil;
using Belmebex.Game;
namespace Belmebex.AI_Shared.Engines.SearchTree{ internal class NodeList:FastArrayList_Cacheable<Node>
{internal Node ParentNode;
internal Node BestNode;
internal MoveType MoveTypes;
internal Dictionary<int,MoveAI>MoveAIByHash;
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private NodeList(int capacity):base(capacity){
ParentNode=(null);
BestNode=(null);
MoveTypes=default(MoveType);
MoveAIByHash=new Dictionary<int, MoveAI>(capacity);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static NodeList GetFromCache(int capacity,Node parent){NodeList list=((NodeList)(FastArrayList_Cacheable<Node>.GetFromCache()));
if((object)(list)==(null)){list=(new NodeList(capacity));
}list.ParentNode=(parent);
return(list);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Add(Node node){base.Add(node);
// OR-ing adds this move's type flags to MoveTypes, which only Clear resets.
MoveTypes|=((MoveBase)node.Move).Type;
// Entries hold null; equal hashes share one key and are overwritten without an exception.
MoveAIByHash[node.Move.GetHashCode()]=(null);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Clear(bool clearArray,bool keepCapacity){base.Clear(clearArray,keepCapacity);
BestNode=(null);
MoveTypes=default(MoveType);
MoveAIByHash.Clear();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal int IndexOfMoveHash(int hash){for(int index=0;
index<_count;
index++){if(this._array[index].Move.GetHashCode()==hash){return(index);
}}return(int.MinValue);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void OnGetFromCache(){base.OnGetFromCache();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void OnReturnToCache(){Clear(false,true);
ParentNode=(null);
}
}
}
