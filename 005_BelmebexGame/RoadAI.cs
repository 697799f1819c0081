/*
 * Road copy for an AI game state, holding only what RoadBase copies.
 */
#region

using Belmebex.Map.Roads;

#endregion

namespace Belmebex.Game
{
    public class RoadAI : RoadBase
    {
        #region Constructors 

        internal RoadAI(Road road, GameStateVolatileAI gsVol) : base(road, gsVol)
        {
        }

        #endregion Methods 
    }
}
