/*
 * Holds the client's real game state and a GUI view derived from it, applies incoming state
 * changes to both, and computes moves for local AI players. SetGSReal installs a game, builds the
 * GUI view and the per-player move calculators, and starts AI work; ExecuteStateChange feeds later
 * changes through ExecuteStateChangeGSS. AI work is queued on _queueAI, and _switchAI stays reset
 * until CalcMoveGUIFromAIASync finishes. Every entry point that changes state first waits on
 * _switchAI, so the state is never replaced or changed while a move is still being calculated on
 * it.
 */
using System;
using System.Collections;
using System.Threading;
using Belmebex.Network;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.AI_lib;

namespace Belmebex.Client
{
    /// <summary>
    /// The UniqueID passed along lets receivers check which game a move or an illegal change
    /// belongs to.
    /// </summary>
    delegate void EventHandlerMoveCalculatedAI(Move move, UniqueID uniqueIDGSConst);
    delegate void EventHandlerIllegalStateChangeReceived(UniqueID uniqueIDGSConst);
    public delegate void EventHandlerGameStateChangedGUI(GameStateVolatile gsGui);

    partial class GameStateManager : IDisposable
    {
        //Events
        internal event EventHandlerMoveCalculatedAI MoveCalculatedAI;
        internal event EventHandlerIllegalStateChangeReceived IllegalStateChangeReceived;
        internal event EventHandlerGameStateChangedGUI GameStateChangedGUI;

        //GameStates Client

        private bool _gsRealResult = true;
        /// <summary>
        /// After a failed change these flags stay false, and ExecuteStateChange ignores all later
        /// changes until SetGSReal resets them.
        /// </summary>
        private bool _gsGuiResult = true;
        private GameStateVolatile _gsReal;
        internal GameStateVolatile GSReal
        {
            get
            {
                return _gsReal;
            }
        }

        private GameStateVolatile _gsGui;
        /// <summary>
        /// Volatile because the queue handler and the callers may read it from different threads.
        /// </summary>
        private volatile bool _continueCalcMoveGUIFromAI = true;
        internal bool ContinueCalcMoveGUIFromAI
        {
            get
            {
                return _continueCalcMoveGUIFromAI;
            }
            set
            {
                // Only a change from false to true starts work: it waits for any running
                // calculation, then queues a new one if it is a local AI's turn.
                if (_continueCalcMoveGUIFromAI != value)
                {
                    _continueCalcMoveGUIFromAI = value;
                    if (_continueCalcMoveGUIFromAI)
                    {
                        this._switchAI.WaitOne();
                        this.CalcMoveGUIFromAI();
                    }
                }
            }
        }
        private volatile bool _disposed;

        //GameStates Server

        GameStateVolatileAI _gsVolAI;
        /// <summary>
        /// Indexed by player number; only local AI players get an entry, the rest stay null.
        /// </summary>
        private BestMoveCalculatorBase[] _bmcb_Players;
        /// <summary>
        /// Fallback calculator, used when a player's own calculator yields no usable move.
        /// </summary>
        private BestMoveCalculatorBase _bmc_Default;
        private FactoryBMC _factoryBMC;
        private int _guiViewpointFOW;

        private GameStateOptimizer _gsOptimizer;


        private MessageQueue _queueAI;
        /// <summary>
        /// Signaled means no AI calculation is pending; CalcMoveGUIFromAI resets it and
        /// CalcMoveGUIFromAIASync sets it again.
        /// </summary>
        private ManualResetEvent _switchAI;
        private ManualResetEvent _switch_BMC_TB = new ManualResetEvent(false);


        private ReaderWriterLock _lockMove_BMC_TB;


        //CrossTalk (Server -> Client)

        internal GameStateManager()
        {

            //Server -> Client Calculate MoveAI

            this._gsOptimizer = new GameStateOptimizer();
            this._gsOptimizer.OptimizationDataAvailable +=
                new Belmebex.GlobalUtil.EventHandler(_gsOptimizer_OptimizationDataAvailable);

            // Starts signaled so the first SetGSReal or ExecuteStateChange does not block.
            this._switchAI = new ManualResetEvent(true);
            this._lockMove_BMC_TB =
                new ReaderWriterLock();

            this._factoryBMC = FactoryBMC.GetInstance();

//            Server variant: Standard AI - this is the default AI
            PersonalityAIMaxEvalBased personalityAIDefault = (PersonalityAIMaxEvalBased)this._factoryBMC.GetPersonalityAI("Belmebex.AI_Opponents.Barbarian.BestMoveCalculatorMaxEvalBased");
            personalityAIDefault.AgressionLevel = 0;
            personalityAIDefault.MovesEvaluatedPerMove = 100;

            // Built once here and shared by every game as the fallback in CalcMoveGUIFromAI.
            this._bmc_Default = this._factoryBMC.GetBestMoveCalculatorBase(personalityAIDefault);

            this._queueAI = new MessageQueue();
            // Each queued message, whatever its content, triggers one move calculation for the
            // player whose turn it is.
            this._queueAI.ProcessMessage += new MessageQueue.EventHandlerProcessObject(_queueAI_ProcessMessage);
        }



        private void ExecuteStateChangeGSS(StateChange sc, bool calcMoveAI)
        {
            // The GUI view is updated only after the real state accepts the change.
            this._gsRealResult = this._gsReal.ExecuteStateChange(sc);
            if (this._gsRealResult)
            {
                if (calcMoveAI)
                {
                    // This only queues the calculation, so the AI is triggered before the GUI view
                    // has applied the change.
                    this.CalcMoveGUIFromAI();
                }
                if (this._gsGui != null)
                {
                    this._gsGuiResult = this._gsGui.ExecuteStateChange(sc);
                }
            }
            // _gsGuiResult keeps its old value when there is no GUI view, so only a real failure
            // is reported then.
            if (!this._gsRealResult || !this._gsGuiResult)
            {
                this.IllegalStateChangeReceived(this._gsReal.GameStateConstant.UniqueID);
            }
        }

        private MoveAI CalcMoveAI(BestMoveCalculatorBase bmcb)
        {
            // The AI copy is rebuilt only when the game changes; for the same game its data is
            // copied over, in FOW games from the view of the player to move.
            bool boolNew = _gsVolAI == null || 
                _gsVolAI.GameStateConstant.UniqueID != _gsReal.GameStateConstant.UniqueID;
            
            if(boolNew)
            {
                if(_gsReal.IsFOWGame)
                    _gsVolAI = new GameStateVolatileAIFOW(this._gsReal.GSSFOW[_gsReal.PlayerTurn.Player]);
                else
                    _gsVolAI = new GameStateVolatileAI(_gsReal);
            }
            else if(_gsReal.IsFOWGame)
				_gsVolAI.CopyDataFrom(_gsReal.GSSFOW[_gsReal.PlayerTurn.Player]);
			else
				_gsVolAI.CopyDataFrom(_gsReal);

            UtilTimer.StartTimer_TotalProcessorTime("CalcMoveAI");
            float factorAvailableSecsPerMove = 1f;
            MoveAI moveAI = null;

            // Each failed attempt halves the time factor: 1, 0.5, 0.25 and so on, so at most 10
            // attempts are made before the factor drops below 0.001 and null is returned.
            while(moveAI == null && bmcb != null && factorAvailableSecsPerMove > 0.001f)
            {
                try
                {
                    //Variant Constant AI computing time
                    moveAI = bmcb.CalculateBestMove(_gsVolAI, factorAvailableSecsPerMove);
                }
                catch (OutOfMemoryException oom)
                {
                    // Running out of memory is passed to the caller instead of being retried with
                    // less time.
                    throw oom;
                }
                catch (Exception exc)
                {
                    factorAvailableSecsPerMove /= 2;
                }
            }
             
            return moveAI;
        }

        private Move CalcMoveGUIFromAI(BestMoveCalculatorBase bmcb)
        {
            MoveAI moveAI = this.CalcMoveAI(bmcb);
            // The AI's move is rebuilt against the real state; anything that is not a Move goes to
            // the fallback below.
            object objTmp = moveAI == null ? null : this._gsReal.Create_Move(moveAI.Type, moveAI.ParametersOriginal);
            if (objTmp is Move)
            {
                Move move = (Move)objTmp;
                if(moveAI.Type == MoveType.AttackFailure
                    || moveAI.Type == MoveType.AttackSucces)
                {
                    int player = moveAI.ParametersOriginal[0];
                    int slot = moveAI.ParametersOriginal[1];
                    int couldSlot = moveAI.ParametersOriginal[2];
                    int maxComboStepsDefenseNew;
                    int maxComboStepsOffenseNew;
                    int slotnew;
                    int freeBy;
                    // Attack results are computed again on the real state and the move is
                    // recreated from them; freeBy above 0 makes it a failed attack, otherwise a
                    // successful one.
                    this._gsReal.AttackCalculation_Road_Battle(
                        player, 
                        couldSlot, 
                        out maxComboStepsDefenseNew,
                        out maxComboStepsOffenseNew,
                        slot,
                        out slotnew,
                        out freeBy);
                    if(freeBy > 0)
                    {
                        return this._gsReal.Create_Move_Attack_Failure(
                            player,
                            slot,
                            couldSlot,
                            maxComboStepsDefenseNew,
                            freeBy);
                    }
                    else
                    {
                        return this._gsReal.Create_Move_Attack_Succes(
                            player, 
                            slot,
                            couldSlot,
                            maxComboStepsDefenseNew,
                            maxComboStepsOffenseNew);
                    }
                }
                else if(moveAI.Type == MoveType.Move)
                {
                    int player = moveAI.ParametersOriginal[0];
                    int slot = moveAI.ParametersOriginal[1];
                    int couldSlot = moveAI.ParametersOriginal[2];
                    int maxComboStepsNew;
                    int slotNew;
                    // A plain move also gets its combo steps recomputed on the real state before
                    // it is recreated.
                    this._gsReal.MoveCalculation_Road(
                        player,
                        couldSlot,
                        out maxComboStepsNew,
                        slot, 
                        out slotNew);
                    return this._gsReal.Create_Move_Move(player, slot, couldSlot, maxComboStepsNew);
                }
                else
                {
                    return move;
                }
            }
            else
            {
                // Falls back to the default calculator once; if that calculator itself fails, null
                // is returned and no move is reported.
                return bmcb == this._bmc_Default ? null : this.CalcMoveGUIFromAI(this._bmc_Default);
            }
        }

        private void CalcMoveGUIFromAIASync()
        {
            // The player is read again here, when the queue processes the message, not when it was
            // queued.
            int player = this._gsReal.PlayerTurn.Player;
            BestMoveCalculatorBase bmcb = this._bmcb_Players[player];
            Move move = this.CalcMoveGUIFromAI(bmcb);
            if (move != null)
                this.MoveCalculatedAI(move, this._gsReal.GameStateConstant.UniqueID);
            // Set even when no move was found, so that waiters in SetGSReal and ExecuteStateChange
            // are released.
            this._switchAI.Set();
        }

        private void CalcMoveGUIFromAI()
        {
            // Nothing is queued while paused, after Dispose, without a started game, during a
            // replay or after the game has ended.
            if(this._continueCalcMoveGUIFromAI
                && !this._disposed
                && this._gsReal != null
                && this._gsReal.Started
                && !this._gsReal.Replay
                && this.GSReal.GameStatus != GameStatusType.Ended)
            {
                int player = this._gsReal.PlayerTurn.Player;

                if (this._gsReal.LocalPlayersAI.Contains(player))
                {
                    // Reset before queuing, so any following WaitOne blocks until this calculation
                    // completes.
                    this._switchAI.Reset();
                    this._queueAI.AddMessage(null);
                }
            }
        }




        internal void SetGSReal(GameStateVolatile gsReal)
        {
            // Waits for any running AI calculation before swapping states, so it never works on a
            // state being replaced.
            this.InterruptAI();
            this._switchAI.WaitOne();
            if(this._disposed)
            {
                return;
            }

            if(this._gsReal != null)
            {
                // The calculators are kept only when the same game, by UniqueID, is set again, as
                // with the resume and replay paths in ExecuteStateChange.
                if (gsReal == null
                    || gsReal.GameStateConstant.UniqueID != this._gsReal.GameStateConstant.UniqueID)
                {
                    if (this._bmcb_Players != null)
                    {
                        this._bmcb_Players = null;
                    }
                }
                this._gsReal = null;
                this._gsGui = null;
                this._gsOptimizer.GameStateVolatile = null;
            }

            this._gsReal = gsReal;
            if(this._gsReal != null
                && this._gsReal.Started)
            {
                if (this._gsReal.Replay)
                {
                    this._gsGui = new GameStateVolatile(this._gsReal);
                }
                else if (this._gsReal.IsFOWGame)
                {
					// The FOW view belongs to the first local human, or else the first human; with
					// no humans, a player is drawn at random, seeded from the game's UniqueID
					// hash.
					if(this._gsReal.LocalPlayersHuman.Count > 0)
                        this._guiViewpointFOW = this._gsReal.LocalPlayersHuman[0];
					else if(this._gsReal.PlayersHuman.Count > 0)
                        this._guiViewpointFOW = this._gsReal.PlayersHuman[0];
                    else
                    {
                        Random rnd = new Random(this._gsReal.GameStateConstant.UniqueID.GetHashCode());
                        this._guiViewpointFOW = rnd.Next(0, this._gsReal.PlayersCount);
                    }
                   
                    this._gsGui = new GameStateVolatileFOW(this._gsReal.GSSFOW[this._guiViewpointFOW]);
                    this._gsGui.Started = true; //the views are made with the game, before it was started
                }
                else if(!this._gsReal.IsFOWGame)
                {
                    this._gsGui = new GameStateVolatile(this._gsReal);
                }

				// Calculators are made only for local AI players and only once per game, so
				// setting the same game again keeps them.
				if (!this._gsReal.Replay
                    && this._gsReal.LocalPlayersAI.Count > 0
					&& this._bmcb_Players == null)
				{
					//Add BestMoveCalculator for each player found
					this._bmcb_Players = new BestMoveCalculatorBase[this._gsReal.PlayersCount];
					for (int x = 0; x < this._gsReal.LocalPlayersAI.Count; x++)
					{
						int player = this._gsReal.LocalPlayersAI[x];
                        PersonalityAI personalityAI = this._gsReal.GetPlayerDescription(player).PersonalityAI;
                        BestMoveCalculatorBase bmcb = this._factoryBMC.GetBestMoveCalculatorBase(personalityAI);
						this._bmcb_Players[player] = bmcb;
					}
				}
            }

            // A newly set state starts with no recorded failure, which lets ExecuteStateChange
            // accept changes again.
            this._gsRealResult = true;
            this._gsGuiResult = true;


            // The GUI gets its own view when one exists, otherwise the real state, or null when no
            // game is set.
            this.GameStateChangedGUI(
                this._gsGui == null ?
                (GameStateVolatile)this._gsReal :
                (GameStateVolatile)this._gsGui);


            if(this._gsReal != null)
            {
                // The optimizer is given only local games that are not replays.
                if(!this._gsReal.IsNetworkGame && !this._gsReal.Replay)
                    this._gsOptimizer.GameStateVolatile = this._gsReal;

                if (!this._gsReal.Replay)
                {
                    this.CalcMoveGUIFromAI();
                }
            }
        }

        internal void ExecuteStateChange(StateChange sc)
        {
            // Blocks until any pending AI calculation is done, so changes are applied in order
            // after it.
            this._switchAI.WaitOne();
            if (this._disposed)
            {
                return;
            }

            if (this._gsReal == null)
            {
                return;
            }
            else if (!this._gsRealResult)
            {
                return;
            }
            else if (!this._gsGuiResult)
            {
                return;
            }
            else if (this._gsReal.GameStateConstant.UniqueID != sc.UniqueIDGSConst)
            {
                return;
            }

            switch (sc.Type)
            {
                case StateChangeType.ExecuteMove:
                case StateChangeType.ModifyPlayerDescription:
                    this.ExecuteStateChangeGSS(sc, true);
                    break;
                case StateChangeType.StartNetworkGame:
                case StateChangeType.ResumeGame:
                    // Starting or resuming goes back through SetGSReal, so the GUI view and
                    // calculators are rebuilt and AI work can begin.
                    if (this._gsReal.ExecuteStateChange(sc))
                        this.SetGSReal(this._gsReal);
                    break;
                case StateChangeType.GotoMove:
                    // In a replay, jumping to a move rebuilds the GUI view from the real state
                    // instead of applying the change to both states.
                    if (this._gsReal.Replay)
                    {
                        //Use onetime existing _gsReal as localstates of playback are only copies of _gsReal
                        //_gsReal may change instances
                        this._gsReal.ExecuteStateChange(sc);
                        this.SetGSReal(this._gsReal);
                    }
                    else
                        this.ExecuteStateChangeGSS(sc, true);
                    break;
                case StateChangeType.ReplayGame:
                    if (!this._gsReal.Replay)
                    {
                        //Use onetime existing _gsReal as localstates of playback are only copies of _gsReal
                        //_gsReal may change instances
                        this._gsReal.ExecuteStateChange(sc);
                        // The replay is moved to position -1 before the state is set again.
                        this._gsReal.GotoMove(-1, false);
                        this.SetGSReal(this._gsReal);
                    }
                    break;
                default:
                    break;
            }
        }



        private void _gsOptimizer_OptimizationDataAvailable(object sender, Hashtable data)
        {
            GameStateOptimizationType type = (GameStateOptimizationType)data[typeof(GameStateOptimizationType)];
        }

        private void _queueAI_ProcessMessage(object obj)
        {
            this.CalcMoveGUIFromAIASync();
        }






        public void Dispose()
        {
            // After this, SetGSReal and ExecuteStateChange return at once and no new AI work is
            // queued.
            this._disposed = true;
            this._gsOptimizer.Dispose();
        }

        internal void DisposeAI()
        {
            // Waits for any running calculation before disposing the queue it runs on.
            this.InterruptAI();
            this._switchAI.WaitOne();
            this._queueAI.Dispose();
        }
    }
}
