using System;
using System.Collections.Generic;
using Belmebex.GlobalUtil;
using Belmebex.Game;
namespace Belmebex.AI{ internal class MoveNodeList:FastArrayList_Cacheable<MoveNode>
{internal MoveNode Parent;
internal MoveNode SelectedNode;
internal MoveType MoveTypes;
internal Dictionary<int,MoveAI>MoveAIByHash;
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private MoveNodeList(int capacity):base(capacity){AiRuntime.Current.EnsureInitialized();
Parent=(null);
SelectedNode=(null);
MoveTypes=default(MoveType);
MoveAIByHash=new Dictionary<int, MoveAI>(capacity);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static MoveNodeList Create(int capacity,MoveNode parent){MoveNodeList list=((MoveNodeList)(FastArrayList_Cacheable<MoveNode>.GetFromCache()));
if((object)(list)==(null)){list=(new MoveNodeList(capacity));
}list.Parent=(parent);
return(list);
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Add(MoveNode node){base.Add(node);
MoveTypes|=((MoveBase)node.Move).Type;
MoveAIByHash.Add(node.Move.GetHashCode(),(null));
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override void Clear(bool clearArray,bool keepCapacity){base.Clear(clearArray,keepCapacity);
SelectedNode=(null);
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
Parent=(null);
}
}
}
