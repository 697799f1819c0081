/*
 * Keeps decaying per-player, per-square history scores for walls and pawns, and uses them to order
 * candidate lists. Init must run first to allocate both tables. Update decays the moving player's
 * row and then adds the latest run of that player's moves. The sort methods load one table into
 * the shared comparer and order a list so the highest scores come first.
 */
using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.Map;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
    class HistoricDataCalcSplitter
    {
        /// <summary>
        /// Applied once per Update to the moving player's row, so a score of 1 becomes 0.95 and
        /// then 0.9025 unless new moves add to it.
        /// </summary>
        private const float cFactorOld = 0.95f;


        private YExtractorInStaticArrayWithPlayer YExtractor;
        int MAXPLAYERS;
        int MAXSQUARES;
        private float[,] HistoricWallData;
        private float[,] HistoricPawnData;

        public HistoricDataCalcSplitter()
        {
            YExtractor = new YExtractorInStaticArrayWithPlayer();
        }
        
        internal void AddMoveHistory(MoveNode p_move, int player) 
        {
            // Walks back through PreviousMove only while moves belong to this player. It stops at
            // null or at the first move by another player.
            while (p_move != null && p_move.Move.Player == player)
            {
                switch (p_move.Move.Type)
                {
                    case MoveType.WallH:
                        // Horizontal walls add only to the wall table, indexed by parameter 0.
                        this.HistoricWallData[player, p_move.Move.ParametersOriginal[0]]++;

                        break;
                    // These types add parameter 0 to the wall table and parameter 1 to the pawn
                    // table.
                    case MoveType.WallV:
                    case MoveType.WallTurn:
                        this.HistoricWallData[player, p_move.Move.ParametersOriginal[0]]++;
                        this.HistoricPawnData[player, p_move.Move.ParametersOriginal[1]]++;
                        break;
                    case MoveType.Pawn:
                        break;
                }
                if (p_move.PreviousMove == null)
                    p_move = null;
                else p_move = p_move.PreviousMove;
            }
        }
        internal void Init(int MAXPLAYERS_, int MAXSQUARES_)
        {
            this.MAXPLAYERS = MAXPLAYERS_;
            this.MAXSQUARES = MAXSQUARES_;
            this.HistoricWallData = new float[MAXPLAYERS_, MAXSQUARES_];
            this.HistoricPawnData = new float[MAXPLAYERS_, MAXSQUARES_];
        }

        internal void Update(MoveNode p)
        {
            int player = p.Move.Player;
            // Only this player's row decays, and other players' scores stay unchanged.
            for (int i = 0; i < MAXSQUARES; i++)
            {
                this.HistoricWallData[player, i] *= cFactorOld;
                this.HistoricPawnData[player, i] *= cFactorOld;
            }
            AddMoveHistory(p, player);
        }
        internal void SortByWallHistory(FastArrayList_Int32 hGood_, int player)
        {
            // The comparer is shared, so SetData must come right before each sort, or the last
            // table set is used.
            YExtractor.SetData(player, this.HistoricWallData);
            hGood_.Sort(this.YExtractor);
        }
        internal void SortByPawnHistory(FastArrayList_Int32 hGood_, int player)
        {

            YExtractor.SetData(player, this.HistoricPawnData);
            hGood_.Sort(this.YExtractor);
        }
    }
}
