/*
 * AI-side road that also carries a fog-of-war view, cloning the visibility and copying the display
 * status from a RoadFOW. It subscribes to no visibility event, so its display status changes only
 * through copying.
 */
namespace Belmebex.Game
{
    public class RoadAIFOW : RoadAI
    {
        #region Fields 

        private GameStateVolatileAIFOW _gsVolAIFOW;

        /// <summary>
        /// Heeft de status van sichtbaarheit van dit object voor de speler vir wie we de FOW berekenen.
        /// </summary>
        private FOWVisibility _fowVisibility;

        private FOWStatusType _fowStatusDisplay;

        #endregion 

        #region Constructors 

        internal RoadAIFOW(RoadFOW road, GameStateVolatileAIFOW gsVol)
            : base(road, gsVol)
        {
            _gsVolAIFOW = gsVol;

            _fowVisibility = (FOWVisibility)road.FOWVisibility.Clone();
            _fowStatusDisplay = road.FOWStatusDisplay;
        }

        public FOWVisibility FOWVisibility
        {
            get
            {
                return _fowVisibility;
            }
        }
        public FOWStatusType FOWStatusDisplay
        {
            get
            {
                return _fowStatusDisplay;
            }
        }

        /// <summary>
        /// Expects a RoadFOW source, or the cast throws. The base state is copied first, then the
        /// existing visibility object is updated in place rather than replaced.
        /// </summary>
        internal override void CopyDataFrom(RoadBase road)
        {
            base.CopyDataFrom(road);

            RoadFOW roadFOW = (RoadFOW)road;

            _fowVisibility.CopyDataFrom(roadFOW.FOWVisibility);
            _fowStatusDisplay = roadFOW.FOWStatusDisplay;
        }
        #endregion Constructors 
    }
}
