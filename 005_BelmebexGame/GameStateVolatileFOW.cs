using System;

namespace Belmebex.Game
{
    /// <summary>
    /// The game as one player (Viewpoint) sees it through the fog of war. It executes every move of the real game;
    /// the state objects keep what is visible (FOWVisibility) and what was last seen (the _Frozen values).
    /// </summary>
    [Serializable]
    public class GameStateVolatileFOW : GameStateVolatile
    {
        protected int _viewpoint;

        /// <summary>
        /// A blank view of the real game for a player: nothing explored, no owners known.
        /// </summary>
        public GameStateVolatileFOW(GameStateVolatile gsReal, int viewpoint)
            : base(gsReal)
        {
            _viewpoint = viewpoint;
            _gsReal = gsReal;
            // Runs after _viewpoint and _gsReal are set, because every FOW object gets this. It
            // replaces the state objects the base copy made with FOW ones built from the real
            // game's objects.
            CreateStates(gsReal);
        }

        /// <summary>
        /// Copy of a view (GUI copy, AI source).
        /// </summary>
        public GameStateVolatileFOW(GameStateVolatileFOW z)
            : base(z)
        {
            _viewpoint = z.Viewpoint;
            _gsReal = z.GSReal;
            // Built from z's own FOW objects, not from the real game's.
            CreateStates(z);
        }

        private void CreateStates(GameStateVolatile z)
        {
            for (int i = 0; i < _players.Length; i++)
            {
                _players[i] = new PlayerStateFOW(z.GetPlayerState(i), this);
            }
            for (int i = 0; i < _continents.Length; i++)
            {
                _continents[i] = new ContinentStateFOW(z.GetContinentState(i), this);
            }
            for (int i = 0; i < _roads.Length; i++)
            {
                _roads[i] = new RoadFOW(z.GetRoad(i), this);
            }
            for (int i = 0; i < _territories.Length; i++)
            {
                _territories[i] = new TerritoryStateFOW(z.GetTerritoryState(i), this);
            }
            _playerTurn = new PlayerTurnFOW(z.PlayerTurn.ToArray(), this);
        }

        public int Viewpoint
        {
            get { return _viewpoint; }
        }

        public override bool IsFOWGame
        {
            get { return true; }
        }

        /// <summary>
        /// These hide the base members rather than override them, so a caller holding a
        /// GameStateVolatile reference gets the base types. The casts hold only because
        /// CreateStates and Create_PlayerTurn put FOW objects in every slot.
        /// </summary>
        public new PlayerTurnFOW PlayerTurn
        {
            get { return (PlayerTurnFOW)_playerTurn; }
        }

        public new TerritoryStateFOW GetTerritoryState(int index)
        {
            return (TerritoryStateFOW)_territories[index];
        }

        public new PlayerStateFOW GetPlayerState(int index)
        {
            return (PlayerStateFOW)_players[index];
        }

        public new ContinentStateFOW GetContinentState(int index)
        {
            return (ContinentStateFOW)_continents[index];
        }

        public new RoadFOW GetRoad(int index)
        {
            return (RoadFOW)_roads[index];
        }

        /// <summary>
        /// Turns created by the base must also be FOW, or the PlayerTurn cast fails.
        /// </summary>
        protected override PlayerTurnBase Create_PlayerTurn()
        {
            return new PlayerTurnFOW(this);
        }

        protected override PlayerTurnBase Create_PlayerTurn(int[] parameters)
        {
            return new PlayerTurnFOW(parameters, this);
        }

        /// <summary>
        /// After the owner changed, the territory tells what the viewpoint now sees (ChangePlayer gets the old owner).
        /// </summary>
        protected override void OccupyTerritory(int territoryIndex, int armiesOld1, int playerOld1, int armiesNew1, int playerNew1)
        {
            base.OccupyTerritory(territoryIndex, armiesOld1, playerOld1, armiesNew1, playerNew1);
            // Only an actual owner change reaches the territory, after the base update. A change
            // of armies alone does not.
            if (playerOld1 != playerNew1)
                GetTerritoryState(territoryIndex).ChangePlayer(playerOld1);
        }

        /// <summary>
        /// Lets FOW territories raise Modified through this view.
        /// </summary>
        internal void OnTerritoryModified(TerritoryStateFOW territoryState, int type, int value)
        {
            RaiseModified(territoryState, type, value);
        }
    }
}
