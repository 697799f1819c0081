/*
 * Adds an undo/redo history to the landscape grid. Package builds a StateChange whose forward
 * atoms hold the new landscapes and whose backward atoms hold the current ones. Execute files it
 * in _stateChangeHistory around the _lastStateChange index, then applies one atom list through
 * ModifyGE. This fires GEModified for each changed cell, between the started and ended events.
 * _gesPerLandscape caches cell lists per landscape; PrepareForExport fills it and Execute clears
 * it, while PrepareForExport swaps the history and background image out and RestoreAfterExport
 * puts them back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace Belmebex.Map.MapStructures.GES
{
    [Serializable()]
    public class GuiCreated : Base
    {
        /// <summary>
        /// Handler fields are excluded from serialization, so subscribers are not stored with the
        /// grid and are null after deserializing.
        /// </summary>
        [NonSerialized()]
        private EventHandlerStateChangeExecuted _eventHandler_StateChangeExecutionStarted;
        [NonSerialized()]
        private EventHandlerStateChangeExecuted _eventHandler_StateChangeExecutionEnded;
        [NonSerialized()]
        private EventHandlerGEModified _eventHandler_GEModified;

        public Point _gridGrootteMap_NoScaling;
        public bool _allowScaling = false;
        public bool _allowUseInGenerated = true;
        public ThemeType _themes = ThemeType.Natural;

        /// <summary>
        /// One cached point array per Landscape value, indexed by its int value. A null entry means
        /// GetGEsOfType scans the grid.
        /// </summary>
        private Point[][] _gesPerLandscape;

		public bool _applyTerrFirst = true;

		public int _percRotation = 0;
		public int _percSwitchTerrWater = 0;
		public int _maxTranslationX = 0;
		public int _maxTranslationY = 0;

		public int _minAdditionalKristPoints = 4;
		public int _maxAdditionalKristPoints = 10;

		public Image _bgImage;
		public WrapMode _wrapModeBgImage;

        private List<StateChange> _stateChangeHistory;
        /// <summary>
        /// Index of the last applied change. -1 means none is applied, and entries after it can be
        /// redone.
        /// </summary>
        private int _lastStateChange;

        [NonSerialized()]
		private List<StateChange> _stateChangeHistoryTemp;
		[NonSerialized()]
        private int _lastStateChangeTemp;
		[NonSerialized()]
		private Image _bgImageTemp;

        public delegate void EventHandlerGEModified(Point ptGridElement);
        public delegate void EventHandlerStateChangeExecuted(StateChange stateChange, MoveDirectionType moveDirectionType);

        public GuiCreated(GridElement[,] ges)
            : base(ges)
        {
			_gesPerLandscape = new Point[Enum.GetValues(typeof(Landscape)).Length][];
            _stateChangeHistory = new List<StateChange>();
			_lastStateChange = -1;
        }

        public event EventHandlerStateChangeExecuted StateChangeExecutionStarted { add { _eventHandler_StateChangeExecutionStarted += value; } remove { _eventHandler_StateChangeExecutionStarted -= value; } }
		public event EventHandlerStateChangeExecuted StateChangeExecutionEnded { add { _eventHandler_StateChangeExecutionEnded += value; } remove { _eventHandler_StateChangeExecutionEnded -= value; } }
		public event EventHandlerGEModified GEModified { add { _eventHandler_GEModified += value; } remove { _eventHandler_GEModified -= value; } }

		/// <summary>
		/// Only ModifyGE atoms are handled; any other type is ignored.
		/// </summary>
		private void executeStateChangeAtom(StateChangeAtom atomToExecute)
		{
			switch (atomToExecute.Type)
			{
				case StateChangeAtomType.ModifyGE:
					StateChangeAtomModifyGE atom = (StateChangeAtomModifyGE)atomToExecute;
					// Calls the override below, so GEModified fires per cell. An out-of-bounds
					// atom is skipped without error.
					this.ModifyGE(atom.GE, atom.Landscape);
					break;
			}
		}

        protected override bool ModifyGE(Point ptGridElement, Landscape landscape)
        {
			bool returnValue = base.ModifyGE(ptGridElement, landscape);
			if (returnValue && _eventHandler_GEModified != null) _eventHandler_GEModified(ptGridElement);
			return returnValue;
        }

		internal override Point[] GetGEsOfType(Landscape landscape)
        {
            // A cached array is returned as is.
            if (_gesPerLandscape[(int)landscape] != null) return _gesPerLandscape[(int)landscape];
            else return base.GetGEsOfType(landscape);
        }

        public StateChange Package(Point ptGridElement, Landscape landscape)
        {
            List<StateChangeAtom> forward = new List<StateChangeAtom>();
            List<StateChangeAtom> backward = new List<StateChangeAtom>();

            forward.Add(new StateChangeAtomModifyGE(ptGridElement, landscape));
            // The backward atom records the cell's current landscape, so Package must run before
            // the change is executed.
            backward.Add(new StateChangeAtomModifyGE(ptGridElement, _ges[ptGridElement.X, ptGridElement.Y]._landscape));

            return new StateChange(forward, backward);
        }

        public StateChange Package(Point ptGridElement1, Point ptGridElement2, Landscape landscape)
        {
            List<StateChangeAtom> forward = new List<StateChangeAtom>();
            List<StateChangeAtom> backward = new List<StateChangeAtom>();

            // Cells on the line that already have the target landscape are left out, so undo
            // restores only changed cells. If all of them match, both lists are empty.
            Point[] ptNewGridElements = GlobalUtil.UtilGraphics.DrawLine(ptGridElement1, ptGridElement2);
            int count = ptNewGridElements.Length;
            for (int i = 0; i < count; i++)
            {
                Point ptGridElement = ptNewGridElements[i];
                if (_ges[ptGridElement.X, ptGridElement.Y]._landscape != landscape)
                {
                    forward.Add(new StateChangeAtomModifyGE(ptGridElement, landscape));
                    backward.Add(new StateChangeAtomModifyGE(ptGridElement, _ges[ptGridElement.X, ptGridElement.Y]._landscape));
                }
            }

            return new StateChange(forward, backward);
        }

        public bool CanTakeBackStateChange() { return (_lastStateChange > -1); }
        public bool CanTakeForwardStateChange() { return (_lastStateChange < _stateChangeHistory.Count - 1); }

        public bool Execute(StateChange stateChange, MoveDirectionType moveDirectionType)
        {
			// The started event fires before any check, and the finally block fires the ended
			// event even when Execute returns false.
			if (_eventHandler_StateChangeExecutionStarted != null) _eventHandler_StateChangeExecutionStarted(stateChange, moveDirectionType);
			try
			{
				if (moveDirectionType == MoveDirectionType.TakeBack)
				{
					if (_lastStateChange == -1) return false;
					// Undo only accepts the change at the current position.
					if (_stateChangeHistory[_lastStateChange].UniqueID != stateChange.UniqueID) return false;
					_lastStateChange--;
				}
				else
				{
					if (_stateChangeHistory.Count - 1 > _lastStateChange)
					{
						// Example: with history [A, B, C] and index 0 (B and C undone), executing
						// a new D removes C and B, sets the index to 1 and gives [A, D]. Executing
						// B instead only moves the index to 1 and reapplies B's forward atoms.
						if (_stateChangeHistory[_lastStateChange + 1].UniqueID != stateChange.UniqueID)
						{
							// delete all future actions
							for (int i = _stateChangeHistory.Count - 1; i > _lastStateChange; i--)
								_stateChangeHistory.RemoveAt(i);

							// add new stuff to the end of the list
							_lastStateChange++;
							_stateChangeHistory.Add(stateChange);
						}
						else _lastStateChange++;
					}
					else
					{
						_lastStateChange++;
						_stateChangeHistory.Add(stateChange);
					}
				}

				// New and TakeForward both apply the forward atoms; only TakeBack applies the
				// backward ones.
				switch (moveDirectionType)
				{
					case MoveDirectionType.New:
					case MoveDirectionType.TakeForward:
						foreach (StateChangeAtom atom in stateChange.AtomsForward)
							executeStateChangeAtom(atom);
						break;
					case MoveDirectionType.TakeBack:
						foreach (StateChangeAtom atom in stateChange.AtomsBackward)
							executeStateChangeAtom(atom);
						break;
				}

				// The edits may have changed which cells hold each landscape, so every cached
				// point list is dropped.
				foreach (Landscape landscape in Enum.GetValues(typeof(Landscape)))
					_gesPerLandscape[(int)landscape] = null;

				return true;
			}
			finally
			{
				if (_eventHandler_StateChangeExecutionEnded != null) _eventHandler_StateChangeExecutionEnded(stateChange, moveDirectionType);
			}
        }

        public void TakeBackStateChange()
        {
            // Callers check CanTakeBackStateChange first; at index -1 this lookup throws.
            StateChange stateChange = _stateChangeHistory[_lastStateChange];
            this.Execute(stateChange, MoveDirectionType.TakeBack);
        }

        public void TakeForwardStateChange()
        {
            // Callers check CanTakeForwardStateChange first; with nothing to redo this lookup
            // throws.
            StateChange stateChange = _stateChangeHistory[_lastStateChange + 1];
            this.Execute(stateChange, MoveDirectionType.TakeForward);
        }

		public void PrepareForExport()
        {
        	_stateChangeHistoryTemp = _stateChangeHistory;
            _stateChangeHistory = new List<StateChange>();

            _lastStateChangeTemp = _lastStateChange;
            _lastStateChange = -1;

            _bgImageTemp = _bgImage;
            _bgImage = null;

            // Water is skipped, so its entry stays null and its lookup always scans the grid.
            foreach (Landscape landscape in Enum.GetValues(typeof(Landscape)))
                if (landscape != Landscape.Water)
                    _gesPerLandscape[(int)landscape] = base.GetGEsOfType(landscape);
        }

        public void RestoreAfterExport()
        {
            // Puts back what the last PrepareForExport saved. The point caches it filled stay in
            // place until the next Execute.
            _stateChangeHistory = _stateChangeHistoryTemp;
            _lastStateChange = _lastStateChangeTemp;
			_bgImage = _bgImageTemp;
        }
    }

	/// <summary>
	/// Each StateChange gets a fresh UniqueID at construction, which Execute compares to match
	/// history entries. The atom lists passed in are stored as given.
	/// </summary>
	[Serializable()]
	public class StateChange
	{
		private GlobalUtil.UniqueID _uniqueID;
		private List<StateChangeAtom> _atomsForward;
		private List<StateChangeAtom> _atomsBackward;

		internal StateChange(List<StateChangeAtom> forwardAtoms, List<StateChangeAtom> backwardAtoms)
		{
			_uniqueID = new GlobalUtil.UniqueID();
			_atomsForward = forwardAtoms;
			_atomsBackward = backwardAtoms;
		}

		public GlobalUtil.UniqueID UniqueID { get { return _uniqueID; } }
		public List<StateChangeAtom> AtomsForward { get { return _atomsForward; } }
		public List<StateChangeAtom> AtomsBackward { get { return _atomsBackward; } }
	}

	[Serializable()]
	public class StateChangeAtom
	{
		private StateChangeAtomType _type;

		internal StateChangeAtom(StateChangeAtomType type)
		{
			_type = type;
		}

		public StateChangeAtomType Type { get { return _type; } }
	}

	/// <summary>
	/// Sets one cell to one landscape. The same type serves as both the forward and the backward
	/// step.
	/// </summary>
	[Serializable()]
	public class StateChangeAtomModifyGE : StateChangeAtom
	{
		private Point _ge;
		private Landscape _landscape;

		internal StateChangeAtomModifyGE(Point GE, Landscape landscape)
			: base(StateChangeAtomType.ModifyGE)
		{
			_ge = GE;
			_landscape = landscape;
		}

		public Point GE { get { return _ge; } }
		public Landscape Landscape { get { return _landscape; } }
	}
}
