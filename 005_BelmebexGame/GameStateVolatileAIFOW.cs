/*
 * Builds an AI-side game state from a fog-of-war engine state, wrapping each territory, road,
 * player and continent in AI objects that reflect what the viewpoint player can see. InitData runs
 * from the constructor to create these wrappers (flag true) and from CopyDataFrom to refresh the
 * existing wrappers in place (flag false). Territories are wrapped before continents, because
 * continent setup reads the territory wrappers and the average army count of visible enemy
 * territories computed from them. While any territory is never explored, victory checks report no
 * winner. Mutations by the viewpoint player are allowed only on currently explored territories and
 * roads.
 */
using System;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    public class GameStateVolatileAIFOW : GameStateVolatileAI
    {
        #region Fields

        /// <summary>
        /// Viewpoint player of the source state; MutationAllowed_Terr and MutationAllowed_Road
        /// restrict only this player.
        /// </summary>
        private int _ptPlayerDepthZero;
        /// <summary>
        /// Count of territories whose FOWVisibility status is NeverExplored; any nonzero value
        /// makes both CalcVictoriousPlayer overloads return int.MinValue.
        /// </summary>
        private int _countTerrNeverExplDepthZero;

        #endregion

        #region Constructors

        /// <summary>
        /// base(z) runs first, and InitData reads the lengths of the inherited arrays, so the base
        /// constructor must already have sized them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameStateVolatileAIFOW(GameStateVolatileFOW z)
            : base(z)
        {
            (this).InitData(z, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the inherited turn object, which InitData replaces with a PlayerTurnAIFOW.
        /// </summary>
        public PlayerTurnAIFOW PlayerTurn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (PlayerTurnAIFOW)_playerTurn; }
        }

        public int PTPlayer_DepthZero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _ptPlayerDepthZero; }
        }

        public int Count_Terr_NeverExpl_DepthZero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _countTerrNeverExplDepthZero; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the wrappers already built by the constructor instead of allocating new ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CopyDataFrom(GameStateVolatileBase z)
        {
            // The base copy must happen before InitData, which then overwrites the turn and
            // element data with fog-filtered values.
            base.CopyDataFrom(z);

            // Throws InvalidCastException if z is not a GameStateVolatileFOW.
            GameStateVolatileFOW wz = (GameStateVolatileFOW)z;

            (this).InitData(wz, false);
        }

        /// <summary>
        /// aa true creates new wrapper objects and stores them in the inherited arrays; aa false
        /// casts the stored objects and copies fresh data into them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitData(GameStateVolatileFOW z, bool aa)
        {
            // Initialize a pseudorandom number generator.
            Random random = new Random((int)z.HashCode);

            // Cache values to avoid some repeated function calls.
            _ptPlayerDepthZero = z.Viewpoint;

            // Reset calculated data.
            _playerTurn = new PlayerTurnAIFOW(z.PlayerTurn.ToArray(), this);

            // The inherited arrays are filled in place, never replaced, so their existing lengths
            // set how many elements are read from z.
            int playerCount = _players.Length;
            int territoryCount = _territories.Length;
            int continentCount = _continents.Length;
            int roadCount = _roads.Length;

            // Get the state objects of territories as they would be seen by the actual game engine during a visibility check, i.e. currently explored, previously explored, or never explored.
            TerritoryStateFOW[] territories_ObjEngine_FOWCheck = new TerritoryStateFOW[territoryCount];
            // All engine-side states are collected first so the AI wrappers below can be built
            // from them in a fixed order.
            for (int n = 0; n < territoryCount; n++)
            {
                territories_ObjEngine_FOWCheck[n] = z.GetTerritoryState(n);
            }

            PlayerStateFOW[] players_ObjEngine_FOWCheck = new PlayerStateFOW[playerCount];
            for (int n = 0; n < playerCount; n++)
            {
                players_ObjEngine_FOWCheck[n] = z.GetPlayerState(n);
            }

            ContinentStateFOW[] continents_ObjEngine_FOWCheck = new ContinentStateFOW[continentCount];
            for (int n = 0; n < continentCount; n++)
            {
                continents_ObjEngine_FOWCheck[n] = z.GetContinentState(n);
            }

            // Get the FOW states filtered for AI.
            TerritoryStateAIFOW[] territories_ObjAI = new TerritoryStateAIFOW[territoryCount];
            for (int n = 0; n < territoryCount; n++)
            {
                TerritoryStateAIFOW resultTerr = null;

                if (aa)
                {
                    resultTerr = new TerritoryStateAIFOW(territories_ObjEngine_FOWCheck[n], this);
                    _territories[n] = resultTerr;
                }
                else
                {
                    // Refresh mode expects every slot to hold a TerritoryStateAIFOW from an
                    // earlier create pass; otherwise the cast throws.
                    resultTerr = (TerritoryStateAIFOW)_territories[n];
                    resultTerr.CopyDataFrom(territories_ObjEngine_FOWCheck[n]);
                }

                territories_ObjAI[n] = resultTerr;
            }

            // Calculate the average armies of visible enemy territories and the number of never-explored territories.
            int total = 0;
            int count = 0;

            // Reset because refresh mode reuses this object and the count would otherwise
            // accumulate across calls.
            _countTerrNeverExplDepthZero = 0;

            for (int n = 0; n < territoryCount; n++)
            {
                TerritoryStateAIFOW obj = (TerritoryStateAIFOW)_territories[n];

                // Averages only territories shown as currently explored and not owned by the
                // viewpoint player; for example, visible enemy territories holding 3, 5 and 10
                // armies give total 18, count 3 and avg 6.
                if (obj.FOWStatusDisplay == FOWStatusType.CurrentlyExplored && obj.Player != _ptPlayerDepthZero)
                {
                    total += obj.Armies;
                    count++;
                }

                // This count uses FOWVisibility.Status, while the average above uses
                // FOWStatusDisplay.
                if (obj.FOWVisibility.Status == FOWStatusType.NeverExplored)
                {
                    _countTerrNeverExplDepthZero += 1;
                }
            }

            float avg = 0f;

            // Guards the division; with no visible enemy territory avg stays 0.
            if (count > 0)
            {
                avg = (float)total / count;
            }

            // Roads are wrapped straight from z.GetRoad without a separate collection pass.
            for (int n = 0; n < roadCount; n++)
            {
                if (aa)
                {
                    _roads[n] = new RoadAIFOW(z.GetRoad(n), this);
                }
                else
                {
                    _roads[n].CopyDataFrom(z.GetRoad(n));
                }
            }

            PlayerStateAIFOW[] players_ObjAI = new PlayerStateAIFOW[playerCount];
            for (int n = 0; n < playerCount; n++)
            {
                PlayerStateAIFOW resultPlayer = null;

                if (aa)
                {
                    resultPlayer = new PlayerStateAIFOW(players_ObjEngine_FOWCheck[n], this);
                    _players[n] = resultPlayer;
                }
                else
                {
                    resultPlayer = (PlayerStateAIFOW)_players[n];
                    resultPlayer.CopyDataFrom(players_ObjEngine_FOWCheck[n]);
                }

                players_ObjAI[n] = resultPlayer;
            }

            ContinentStateAIFOW[] continents_ObjAI = new ContinentStateAIFOW[continentCount];
            for (int n = 0; n < continentCount; n++)
            {
                ContinentStateAIFOW resultCont = null;

                if (aa)
                {
                    // Each continent receives the territory wrappers, avg and the shared Random.
                    // Continents draw from that Random in index order, so reordering this loop
                    // changes the values each continent gets.
                    resultCont = new ContinentStateAIFOW(continents_ObjEngine_FOWCheck[n], this, territories_ObjAI, avg, random);
                    _continents[n] = resultCont;
                }
                else
                {
                    resultCont = (ContinentStateAIFOW)_continents[n];
                    resultCont.SetVisibility_Private(continents_ObjEngine_FOWCheck[n], territories_ObjAI, avg, random);
                }

                continents_ObjAI[n] = resultCont;
            }

            // Cache territory lists for player data.
            for (int n = 0; n < territoryCount; n++)
            {
                // Runs after every wrapper is rebuilt, so ownership reflects the new data;
                // int.MinValue marks a territory with no owner and is skipped.
                TerritoryStateBase obj_Terr = _territories[n];

                int player = obj_Terr.Player;
                if (player != int.MinValue)
                {
                    _players[player].AddTerritory(n);
                }
            }

            // Cache continent lists for player data.
            for (int n = 0; n < continentCount; n++)
            {
                // Same ownership rule as territories: int.MinValue means no owner and the
                // continent is not added to any player.
                ContinentStateBase obj_Cont = _continents[n];

                int player = obj_Cont.Player;
                if (player != int.MinValue)
                {
                    _players[player].AddContinent(n);
                }
            }
        }

        /// <summary>
        /// Factory used by the base class so any turn object it creates is the AI fog-of-war type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override PlayerTurnBase Create_PlayerTurn()
        {
            return new PlayerTurnAIFOW((this));
        }

        /// <summary>
        /// Same as the parameterless factory, but seeds the turn with the given values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override PlayerTurnBase Create_PlayerTurn(int[] z)
        {
            return new PlayerTurnAIFOW(z, this);
        }

        /// <summary>
        /// int.MinValue means no victor; the base calculation runs only once nothing is left never
        /// explored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int CalcVictoriousPlayer(int z)
        {
            if (_countTerrNeverExplDepthZero > 0)
            {
                return int.MinValue;
            }
            return base.CalcVictoriousPlayer(z);
        }

        /// <summary>
        /// Same never-explored rule as the int overload, applied before the list-based base
        /// calculation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int CalcVictoriousPlayer(FastArrayList_Int32_ReadOnly z)
        {
            if (_countTerrNeverExplDepthZero > 0)
            {
                return int.MinValue;
            }
            return base.CalcVictoriousPlayer(z);
        }

        /// <summary>
        /// z is a territory index and aa a player. The result is always true for players other than
        /// the viewpoint player; for the viewpoint player it requires the territory to be currently
        /// explored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool MutationAllowed_Terr(int z, int aa)
        {
            TerritoryStateAIFOW terr = ((TerritoryStateAIFOW)_territories[z]);

            return aa != _ptPlayerDepthZero ||
                    terr.FOWStatusDisplay == FOWStatusType.CurrentlyExplored;
        }

        /// <summary>
        /// Same rule as MutationAllowed_Terr, applied to the road at index z.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool MutationAllowed_Road(int z, int aa)
        {
            RoadAIFOW road = ((RoadAIFOW)_roads[z]);
            return
                aa != _ptPlayerDepthZero ||
                road.FOWStatusDisplay == FOWStatusType.CurrentlyExplored;
        }

        /// <summary>
        /// Typed accessor over the inherited array; an out-of-range index throws
        /// IndexOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TerritoryStateAIFOW GetTerritoryState(int z)
        {
            return (TerritoryStateAIFOW)_territories[z];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerStateAIFOW GetPlayerState(int z)
        {
            return (PlayerStateAIFOW)_players[z];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContinentStateAIFOW GetContinentState(int z)
        {
            return (ContinentStateAIFOW)_continents[z];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RoadAIFOW GetRoad(int z)
        {
            return (RoadAIFOW)_roads[z];
        }

        #endregion
    }
}
