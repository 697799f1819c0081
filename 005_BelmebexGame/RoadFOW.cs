/*
 * Game road seen through one player's fog of war. Its FOWVisibility is cloned from a RoadFOW
 * source or starts new. Each visibility change event checks the transition, records the activation
 * when the road leaves view, and recomputes the display status from the game's FOW level,
 * reporting changes through NotifyChangedInt. Changing IsActivated withdraws visibility from the
 * viewpoint player's connected territories before the change and reapplies it afterwards.
 */
#region

using System;
using Belmebex.GlobalUtil;
using System.Runtime.Serialization;
using GameStateChangeType = Belmebex.Game.RoadModificationType;

#endregion

namespace Belmebex.Game
{
    [Serializable]
    public class RoadFOW : Road, IDeserializationCallback
    {
        #region Fields 

        /// <summary>
        /// Owner typed for FOW, used for territory lookups, the viewpoint player and notifications.
        /// </summary>
        private GameStateVolatileFOW _gsVolFOW;

        /// <summary>
        /// Heeft de status van sichtbaarheit van dit object voor de speler vir wie we de FOW berekenen.
        /// </summary>
        private FOWVisibility _fowVisibility;

        private FOWStatusType _fowStatusDisplay;

        /// <summary>
        /// Activation recorded when the road went from CurrentlyExplored to PreviouslyExplored;
        /// true for a road not copied from a RoadFOW.
        /// </summary>
        private bool _isActivated_Frozen;

        /// <summary>
        /// Scratch list reused across IsActivated changes, created on first need.
        /// </summary>
        [NonSerialized]
        private FastArrayList_Int32 _temp_Terrs_Connected;

        #endregion 

        #region Constructors 

        /// <summary>
        /// A RoadFOW source passes on its recorded activation, a clone of its visibility and its
        /// display status. A plain Road starts with new visibility, recorded activation true and
        /// NeverExplored. Either way the change handler is subscribed here.
        /// </summary>
        internal RoadFOW(Belmebex.Game.Road road, GameStateVolatileFOW gsVol)
            : base(road, gsVol)
        {
            _gsVolFOW = gsVol;

            if (road is RoadFOW)
            {
                RoadFOW roadFOW = (RoadFOW)road;
                _isActivated_Frozen = roadFOW.IsActivated_Frozen;
                _fowVisibility = (FOWVisibility)roadFOW.FOWVisibility.Clone();
                _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;
                _fowStatusDisplay = roadFOW.FOWStatusDisplay;
            }
            else
            {
                _isActivated_Frozen = true;
                _fowVisibility = new FOWVisibility(); // Standaard is alles onbekend en dus is onzichtbaar.
                _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;
                _fowStatusDisplay = FOWStatusType.NeverExplored;
            }
        }

        public override bool IsActivated
        {
            get
            {
                return base.IsActivated;
            }
            // On a real change, this collects the territories connected to this road and withdraws
            // visibility from those owned by the viewpoint player. It then changes the value and
            // reapplies their visibility. The base Road setter raises the change notification.
            internal set
            {
                if (base.IsActivated != value)
                {
                    if (_temp_Terrs_Connected == null)
                    {
                        _temp_Terrs_Connected = new FastArrayList_Int32(4, 63, false);
                    }

                    _gsVolFOW.FillConnectingTerritories(_index, null, null, int.MaxValue, _temp_Terrs_Connected);

                    for (int i = 0; i < _temp_Terrs_Connected.Count; i++)
                    {
                        int j = _temp_Terrs_Connected[i];

                        TerritoryStateFOW ter = _gsVolFOW.GetTerritoryState(j);
                        if (ter.Player == _gsVolFOW.Viewpoint)
                        {
                            ter.ApplyVisibility(false);
                        }
                    }

                    // Set between the two passes, so the withdrawal sees the old value and the
                    // reapplication sees the new one.
                    base.IsActivated = value;

                    for (int i = 0; i < _temp_Terrs_Connected.Count; i++)
                    {
                        int j = _temp_Terrs_Connected[i];

                        TerritoryStateFOW ter = _gsVolFOW.GetTerritoryState(j);
                        if (ter.Player == _gsVolFOW.Viewpoint)
                        {
                            ter.ApplyVisibility(true);
                        }
                    }
                }
            }
        }

        public  FOWVisibility FOWVisibility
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
        /// Notifies only when the displayed status actually changes.
        /// </summary>
        private void SetFOWStatusDisplay(FOWStatusType status)
        {
            if (_fowStatusDisplay != status)
            {
                _fowStatusDisplay = status;
                _gsVolFOW.NotifyChangedInt(this, GameStateChangeType.FOWStatusDisplay, (int)status);
            }
        }

        public bool IsActivated_Frozen
        {
            get
            {
                return _isActivated_Frozen;
            }
        }

        /// <summary>
        /// NeverExplored and CurrentlyExplored carry over to the display. PreviouslyExplored is
        /// shown as NeverExplored under the Light or Dark FOW level. Under any other level it
        /// leaves the display untouched, so a road last shown as CurrentlyExplored keeps that
        /// status.
        /// </summary>
        private void UpdateFOWStatusDisplay()
        {
            switch (_fowVisibility.Status)
            {
                case FOWStatusType.NeverExplored:
                    SetFOWStatusDisplay(FOWStatusType.NeverExplored);
                    break;
                case FOWStatusType.PreviouslyExplored:
                    switch (_gsVolFOW.GameStateConstant.NewGameSettings.FOWSettings.FOWLevel)
                    {
                        case FOWLevelType.Light:
                        case FOWLevelType.Dark:
                            SetFOWStatusDisplay(FOWStatusType.NeverExplored);
                            break;
                        default:
                            break;
                    }
                    break;
                case FOWStatusType.CurrentlyExplored:
                    SetFOWStatusDisplay(FOWStatusType.CurrentlyExplored);
                    break;
                case FOWStatusType.NeverExplored | FOWStatusType.PreviouslyExplored:
                    break;
                default:
                    break;
            }
        }

        #endregion Methods

        /// <summary>
        /// Forwarded to the visibility object; any resulting status change arrives through the
        /// handler below.
        /// </summary>
        internal void IncreaseVisibility()
        {
            _fowVisibility.IncreaseVisibility();
        }

        internal void DecreaseVisibility()
        {
            _fowVisibility.DecreaseVisibility();
        }

        /// <summary>
        /// Forwarded to the visibility object and paired with EndUpdate.
        /// </summary>
        internal void BeginUpdate()
        {
            _fowVisibility.BeginUpdate();
        }

        internal void EndUpdate()
        {
            _fowVisibility.EndUpdate();
        }

        /// <summary>
        /// Throws when NeverExplored or PreviouslyExplored is entered from anything other than
        /// CurrentlyExplored. Every accepted change ends by refreshing the display status.
        /// </summary>
        private void _fowVisibility_FOWVisibilityChangedEvent(FOWStatusType newStatus, FOWStatusType oldStatus)
        {
            switch (newStatus)
            {
                case FOWStatusType.NeverExplored:
                    if (oldStatus != FOWStatusType.CurrentlyExplored)
                    {
                        throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");
                    }
                    break;
                case FOWStatusType.CurrentlyExplored:
                    break;
                case FOWStatusType.PreviouslyExplored:
                    if (oldStatus != FOWStatusType.CurrentlyExplored)
                    {
                        throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");
                    }
                    // Captured at the moment the road stops being currently explored, so
                    // IsActivated_Frozen keeps that state while the road stays out of view.
                    _isActivated_Frozen = IsActivated;
                    break;
                case FOWStatusType.NeverExplored | FOWStatusType.PreviouslyExplored:
                    break;
                default:
                    break;
            }

            UpdateFOWStatusDisplay();
        }

        /// <summary>
        /// Subscribes the handler again after deserialization, as both constructors do.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;
        }
    }
}
