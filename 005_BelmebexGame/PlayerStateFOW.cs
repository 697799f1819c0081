using System;


using System.Runtime.Serialization;

using Belmebex.GlobalUtil;

using Belmebex.Resources;




namespace Belmebex.Game
{
    /// <summary>
    /// Wraps a player state with fog-of-war data. It holds a visibility object, a display status
    /// that decides whether the player's name is shown, and a snapshot of the hand. Changes in
    /// visibility arrive through FOWVisibilityChangedEvent. The handler maps them to the display
    /// status, and each real status change is logged. The handler also freezes the hand when a
    /// visible player becomes PreviouslyExplored. Copying an existing fog state clones its
    /// visibility and snapshot; wrapping a plain state starts as NeverExplored with an empty
    /// snapshot. The resource helper is not serialized, so it and the event handler are restored in
    /// OnDeserialization.
    /// </summary>
    [Serializable]

    public class PlayerStateFOW : PlayerState, IDeserializationCallback
    {

        /// <summary>
        /// Not serialized; OnDeserialization fetches it again.
        /// </summary>
        [NonSerialized]

        private UtilResource _utilResource;



        private FOWVisibility _fowVisibility;

        private FOWStatusType _fowStatusDisplay;



        /// <summary>
        /// The hand as it was when the player went from CurrentlyExplored to PreviouslyExplored; AI
        /// views use it for players no longer visible.
        /// </summary>
        private CardCollection _cards_Frozen;



        internal PlayerStateFOW(PlayerState playerState, GameStateVolatileFOW gsVolFOW) : base(playerState, gsVolFOW)
        {

            _utilResource = UtilResource.GetInstance();



            if (playerState is PlayerStateFOW)
            {

                PlayerStateFOW playerStateFOW = (PlayerStateFOW)playerState;



                _cards_Frozen = new CardCollection(playerStateFOW.Cards_Frozen);



                // Each copy gets its own visibility clone, and the handler below is attached to
                // that clone.
                _fowVisibility = playerStateFOW.FOWVisibility.Clone();

                _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;



                _fowStatusDisplay = playerStateFOW.FOWStatusDisplay;

            }

            else
            {

                // Replaces the lists copied by the base constructor with new ones whose bounds
                // come from the real game state's counts.
                _territories = new FastArrayList_Int32(8, _gsVol.GSReal.TerritoriesCount - 1, false);

                _continents = new FastArrayList_Int32(0, _gsVol.GSReal.ContinentsCount - 1, false);



                _cards_Frozen = new CardCollection();



                _fowVisibility = new FOWVisibility();

                _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;



                _fowStatusDisplay = FOWStatusType.NeverExplored;



                // The handler is already subscribed above, so any change event raised by this
                // reveal updates FOWStatusDisplay and is logged.
                if (_gsVol.GameStateConstant.NewGameSettings.FOWSettings.CommunicateHiddenPlayers)
                {

                    RevealCurrentlyExplored();

                }

            }

        }



        public FOWVisibility FOWVisibility
        {

            get
            {

                return _fowVisibility;

            }

        }



        public override string Name
        {

            get
            {

                if (_fowStatusDisplay == FOWStatusType.CurrentlyExplored)
                {

                    return base.Name;

                }



                // Any display status other than CurrentlyExplored hides the name behind the
                // localized "Unknown" resource string.
                return _utilResource.GetResourceStringFast("Unknown");

            }

        }



        public FOWStatusType FOWStatusDisplay
        {

            get
            {

                return _fowStatusDisplay;

            }

            private set
            {

                // Logs only on a real change, sending the new status as an int.
                if (_fowStatusDisplay != value)
                {

                    _fowStatusDisplay = value;



                    _gsVol.LogEvent(this, PlayerStateModificationType.FOWStatusDisplay, (int)value);

                }

            }

        }



        public CardCollection Cards_Frozen
        {

            get
            {

                return _cards_Frozen;

            }

        }





        internal void IncreaseVisibility()
        {
            _fowVisibility.IncreaseVisibility();
        }

        internal void DecreaseVisibility()
        {
            _fowVisibility.DecreaseVisibility();
        }

        internal void RevealCurrentlyExplored()
        {

            _fowVisibility.RevealCurrentlyExplored();

        }



        internal void RevealAllFOWStatus()
        {

            _fowVisibility.RevealAllFOWStatus();

        }



        private void _fowVisibility_FOWVisibilityChangedEvent(FOWStatusType fOWStatus_New, FOWStatusType fOWStatus_Old)
        {

            switch (fOWStatus_New)
            {

                case FOWStatusType.CurrentlyExplored:
                    {

                        // Becoming visible shows the player's real name.
                        FOWStatusDisplay = FOWStatusType.CurrentlyExplored;



                        break;

                    }

                case FOWStatusType.PreviouslyExplored:
                    {

                        // PreviouslyExplored and NeverExplored are accepted only as transitions
                        // from CurrentlyExplored; any other previous status throws.
                        if (fOWStatus_Old != FOWStatusType.CurrentlyExplored)
                        {

                            throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");

                        }



                        // The snapshot must be cloned before the display changes, so it holds the
                        // last visible hand.
                        _cards_Frozen = _cards.Clone();



                        switch (_gsVol.GameStateConstant.NewGameSettings.FOWSettings.FOWLevel)
                        {

                            case FOWLevelType.Light:
                                {

                                    // Both Light and Dark fog levels hide the display in the same
                                    // way.
                                    FOWStatusDisplay = FOWStatusType.NeverExplored;



                                    break;

                                }

                            case FOWLevelType.Dark:
                                {

                                    FOWStatusDisplay = FOWStatusType.NeverExplored;



                                    break;

                                }

                        }



                        break;

                    }

                case FOWStatusType.NeverExplored:
                    {

                        if (fOWStatus_Old != FOWStatusType.CurrentlyExplored)
                        {

                            throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");

                        }



                        FOWStatusDisplay = FOWStatusType.NeverExplored;



                        break;

                    }

                // This combined flag value is ignored and leaves the display unchanged.
                case FOWStatusType.NeverExplored | FOWStatusType.PreviouslyExplored:
                    {

                        // do nothing



                        break;

                    }

            }

        }



        /// <summary>
        /// Restores the resource helper used by Name and reattaches the handler, so visibility
        /// changes keep updating the display after deserialization.
        /// </summary>
        public void OnDeserialization(object sender)
        {

            _utilResource = UtilResource.GetInstance();



            _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;

        }

    }

}
