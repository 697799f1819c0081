/*
 * A pooled node for path searches. CreateOrGetFromCache reuses a cached instance when one exists,
 * and OnReturnToCache clears the grid element, the predecessor, the counters and the tag. The two
 * distance fields are not cleared, so a reused node keeps old distances until the caller sets
 * them. Index reads through the grid element, so it needs _ge to be set.
 */
namespace Belmebex.Map.Roads
{
    using Belmebex.GlobalUtil;
    using System;

    public class Node_PathFinding : Cacheable<Node_PathFinding>, IIndex
    {
        // Fields
        public GridElement _ge;
        public int _count_CMB;
        public int _extraPathCost;
        public Node_PathFinding _previous;
        public int _tag;
        public double _distanceToDest;
        public double _distanceToSource;

        // Methods
        private Node_PathFinding()
        {
            ModuleSupport.ModuleInitializer.Initialize();
        }

        public static Node_PathFinding CreateOrGetFromCache()
        {
            // The private constructor makes this the only way to get a node; a new one is built
            // only when the cache is empty.
            Node_PathFinding fromCache = Cacheable<Node_PathFinding>.GetFromCache();
            if (fromCache == null)
            {
                fromCache = new Node_PathFinding();
            }
            return fromCache;
        }

        public override void OnGetFromCache() { }

        public override void OnReturnToCache()
        {
            this._ge = null;
            this._previous = null;
            this._count_CMB = 0;
            this._extraPathCost = 0;
            // int.MinValue marks the tag as unset on a returned node.
            this._tag = int.MinValue;
        }

        // Properties
        public int Index =>
            this._ge.Index;
    }
}
