/*
 * Base class for map animations. Play runs a busy loop that measures elapsed milliseconds, passes
 * them to the subclass's UpdateData and repaints the map form. The loop stops when the subclass
 * calls OnAnimationCompleted, or when the game state changes while window messages are being
 * pumped. Render and the two territory hooks let a subclass draw per render stage or per
 * territory, and the hooks return false unless overridden. Protected helpers build road point
 * lists, trim them so they stop at the edge of the army indicator circles, find the last road
 * toward a destination territory, and place an indicator on it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.MapRenderer;
using EventHandler = System.EventHandler;

namespace Belmebex.GameRenderer.Animation
{
	public abstract class Base
	{
		public event EventHandler AnimationCompleted;

		private GameRendererSkins _gameRendererSkins;
		/// <summary>
		/// Time of the last frame that advanced; it stays MinValue until Play starts.
		/// </summary>
		private DateTime _startPrevRender;

		/// <summary>
		/// Written by OnAnimationCompleted and by Play, and read on each loop iteration; volatile
		/// makes every iteration reread it.
		/// </summary>
		private volatile bool _animationCompleted;


		//******************************************************************************
		protected Base(GameRendererSkins gameRendererSkins)
		{
			_gameRendererSkins = gameRendererSkins;
			_startPrevRender = DateTime.MinValue;
		}
		//******************************************************************************
		protected GameRendererSkins GameRendererSkins
		{
			get { return _gameRendererSkins; }
		}
		//******************************************************************************
		internal abstract void Render(RenderMapStageType renderMapStageType, Graphics g);
		//******************************************************************************
		internal virtual bool Render_TerrPlayerImage(Territory territory, Graphics g)
		{
			return false;
		}
		//******************************************************************************
		internal virtual bool Render_TerrArmyIndicator(Territory territory, Graphics g)
		{
			return false;
		}
		//******************************************************************************
		protected virtual void OnAnimationCompleted()
		{
			_animationCompleted = true;
			if (AnimationCompleted != null)
				AnimationCompleted(this, null);
		}
		//******************************************************************************
		private bool DoEvents()
		{
			// uint.MaxValue stands for no game state, so the state counts as unchanged if it is
			// absent both before and after.
			uint hashCodePrev = uint.MaxValue;
			if (_gameRendererSkins.GSGui != null)
				hashCodePrev = _gameRendererSkins.GSGui.HashCode;

			Application.DoEvents();

			uint hashCodeCurr = uint.MaxValue;
			if (_gameRendererSkins.GSGui != null)
				hashCodeCurr = _gameRendererSkins.GSGui.HashCode;

			// Returns false when a message handled during DoEvents changed the game state's hash.
			return hashCodePrev == hashCodeCurr;
		}
		//******************************************************************************
		protected void AddToGES(FastArrayList_Point ges, FastArrayList_Point gesToAdd, bool reverse)
		{
			if (reverse)
			{
				gesToAdd = gesToAdd.Clone();
				gesToAdd.Reverse();
			}

			// On a non-empty list, the added piece's first point is skipped, so a junction point
			// shared by consecutive pieces appears once; [A,B] plus [B,C] gives [A,B,C].
			if (ges.Count == 0)
				ges.Add(gesToAdd);
			else ges.Add(gesToAdd.GetRange(1, gesToAdd.Count - 1));
		}
		//******************************************************************************
		protected void AddToPointsDisplay(FastArrayList_Point pointsDisplay, FastArrayList_Point[] pds_toAdd, bool reverse)
		{
			if (reverse)
			{
				// Reversing flips both the order of the lists and the points inside each list, so
				// lists L0,L1 become reversed L1 followed by reversed L0 and the whole path runs
				// backwards.
				FastArrayList_Point[] tmp = new FastArrayList_Point[pds_toAdd.Length];
				for (int i = 0; i < pds_toAdd.Length; i++)
				{
					tmp[tmp.Length - 1 - i] = pds_toAdd[i].Clone();
					tmp[tmp.Length - 1 - i].Reverse();
				}
				pds_toAdd = tmp;
			}

			// Unlike AddToGES, each list is appended without dropping a point.
			for (int i = 0; i < pds_toAdd.Length; i++)
				pointsDisplay.Add(pds_toAdd[i]);
		}
		//******************************************************************************
		protected void CorrectPointsDisplay(
			FastArrayList_Point pointsDisplay,
			GraphicsPath gp_TerrSource, Point center_TerrSource, GraphicsPath gp_RoadStart,
			GraphicsPath gp_TerrDest, Point center_TerrDest, GraphicsPath gp_RoadEnd)
		{
			if ((gp_TerrSource != null) && (gp_RoadStart != null))
			{
				RectangleF r_terrSource = gp_TerrSource.GetBounds();
				RectangleF r_roadStart = gp_RoadStart.GetBounds();
				// distMin is the sum of the two circle radii, taken as half of each bounding
				// width, so the path starts where the source indicator and the road indicator
				// would just touch.
				float distMin = r_terrSource.Width / 2 + r_roadStart.Width / 2;
				int i;
				// Finds the first point that is at least distMin from the source centre.
				for (i = 0; (i < pointsDisplay.Count) && (UtilGraphics.CalcDistance(center_TerrSource, pointsDisplay[i]) < distMin); i++) ;
				if (i == pointsDisplay.Count)
				{
					// If every point lies inside the circle, all points but the last are removed,
					// leaving a single point.
					for (int j = pointsDisplay.Count - 2; j >= 0; j--)
						pointsDisplay.RemoveAt(j);
				}
				else if (i > 0)
				{
					// The last inside point is moved toward the first outside point by the
					// distance still missing. With distMin 20, the inside point at 12 and a
					// segment of 16, the ratio is 0.5. The ratio is capped at 1, so the point
					// never passes the next one.
					float distToCut = (float)(distMin - UtilGraphics.CalcDistance(center_TerrSource, pointsDisplay[i - 1]));
					float dist_curr_prev = (float)(UtilGraphics.CalcDistance(pointsDisplay[i], pointsDisplay[i - 1]));
					float ratio = distToCut / dist_curr_prev;
					if (ratio > 1)
						ratio = 1;
					pointsDisplay[i - 1] = UtilGraphics.PointFToPoint(UtilGraphics.GetPointBetweenPoints(pointsDisplay[i - 1], pointsDisplay[i], ratio));
					// Removes the points before the moved one, going downward so that the indices
					// still to be removed are unaffected.
					for (int j = i - 2; j >= 0; j--)
						pointsDisplay.RemoveAt(j);
				}
			}

			// Same trim mirrored at the end of the path against the destination circle.
			if ((gp_TerrDest != null) && (gp_RoadEnd != null))
			{
				RectangleF r_terrEnd = gp_TerrDest.GetBounds();
				RectangleF r_roadEnd = gp_RoadEnd.GetBounds();
				float distMin = r_terrEnd.Width / 2 + r_roadEnd.Width / 2;
				int i;
				for (i = pointsDisplay.Count - 1; (i >= 0) && (UtilGraphics.CalcDistance(center_TerrDest, pointsDisplay[i]) < distMin); i--) ;
				if (i == -1)
				{
					// If every point is inside, only the first point is kept.
					for (int j = pointsDisplay.Count - 1; j > 0; j--)
						pointsDisplay.RemoveAt(j);
				}
				else if (i < pointsDisplay.Count - 1)
				{
					float distToCut = (float)(distMin - UtilGraphics.CalcDistance(center_TerrDest, pointsDisplay[i + 1]));
					float dist_curr_prev = (float)(UtilGraphics.CalcDistance(pointsDisplay[i], pointsDisplay[i + 1]));
					float ratio = distToCut / dist_curr_prev;
					if (ratio > 1)
						ratio = 1;
					pointsDisplay[i + 1] = UtilGraphics.PointFToPoint(UtilGraphics.GetPointBetweenPoints(pointsDisplay[i + 1], pointsDisplay[i], ratio));
					// Removes the points after the moved one, going from the end.
					for (int j = pointsDisplay.Count - 1; j > i + 1; j--)
						pointsDisplay.RemoveAt(j);
				}
			}
		}
		//******************************************************************************
		protected void Calc_PointsDisplay_LastRoad(int terrSource, int terrDest, out FastArrayList_Point pointsDisplay)
		{
			// Takes the first used road between the two territories whose map road starts or ends
			// at the destination centre; pointsDisplay stays null if none qualifies.
			Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;
			int[] roadsUsed = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[terrSource, terrDest];
			Point centerDestTerr = map.Territories[terrDest].GECenter;

			pointsDisplay = null;
			for (int roadIndex = 0; roadIndex < roadsUsed.Length; roadIndex++)
			{
				Game.Road gameRoad = GameRendererSkins.GSGui.GetRoad(roadsUsed[roadIndex]);
				Map.Roads.Road mapRoad_Last = map.Roads[roadsUsed[roadIndex]];
				if (mapRoad_Last.StartsOrEndsIn(centerDestTerr))
				{
					FastArrayList_Point[] pointsDisplay_layer = gameRoad.GetPointsDisplay();
					// Reverses the road when its GES begins at the destination, so that the
					// resulting points end there.
					bool reverse = gameRoad.GES[0] == centerDestTerr;
					if (pointsDisplay_layer.Length == 1)
					{
						// A single list is used as it is and is cloned only when it has to be
						// reversed.
						pointsDisplay = pointsDisplay_layer[0];
						if (reverse)
						{
							pointsDisplay = pointsDisplay.Clone();
							pointsDisplay.Reverse();
						}
					}
					else
					{
						// Several lists are merged into a new list in path order.
						pointsDisplay = new FastArrayList_Point(20, -1, -1, true);
						this.AddToPointsDisplay(pointsDisplay, pointsDisplay_layer, reverse);
					}

					break;
				}
			}
		}
		//******************************************************************************
		protected void UpdatePositionOnRoad(FastArrayList_Point pointsDisplay, int terrDest, int armiesOnRoadPrev, int armiesOnRoad, int armiesDestPrev, int armiesDest, ref Point positionOnRoad)
		{
			// Recomputes only when no position is set yet or when the digit count of either army
			// number changed, because circle sizes depend on the digit count; going from 9 to 10
			// armies changes 1 digit to 2.
			if (
				(positionOnRoad == UtilConstants.EmptyPoint) ||
				(UtilString.CalcDigitCount(armiesOnRoadPrev) !=
					UtilString.CalcDigitCount(armiesOnRoad)) ||
				(UtilString.CalcDigitCount(armiesDestPrev) !=
					UtilString.CalcDigitCount(armiesDest)))
			{
				GraphicsPath gp_TerrDest = null;
				// With no armies at the destination there is no circle there, and
				// CalcPositionOnRoad falls back to the last point of the road.
				if (armiesDest > 0)
					gp_TerrDest = GameRendererSkins.ActiveSkin.GetGraphicsPath(UtilString.CalcDigitCount(armiesDest));
				GraphicsPath gp_RoadEnd = GameRendererSkins.ActiveSkin.GetGraphicsPath(UtilString.CalcDigitCount(armiesOnRoad));

				positionOnRoad = CalcPositionOnRoad(pointsDisplay, gp_TerrDest, GameRendererSkins.GSGui.GameStateConstant.Map.Territories[terrDest].Center, gp_RoadEnd);
			}
		}
		//******************************************************************************
		private Point CalcPositionOnRoad(FastArrayList_Point pointsDisplay, GraphicsPath gp_TerrDest, Point center_TerrDest, GraphicsPath gp_RoadEnd)
		{
			if (gp_TerrDest == null)
				return pointsDisplay[pointsDisplay.Count - 1];

			RectangleF r_terrEnd = gp_TerrDest.GetBounds();
			RectangleF r_roadEnd = gp_RoadEnd.GetBounds();
			// Sum of the two circle radii, measured back from the destination centre along the
			// points.
			float dist = r_terrEnd.Width / 2 + r_roadEnd.Width / 2;

			return UtilGraphics.CalcPointFromDest(pointsDisplay, center_TerrDest, dist);
		}
		//******************************************************************************
		protected bool IsLocalPlayerHuman(int player)
		{
			// int.MinValue marks no player.
			if (player == int.MinValue)
				return false;
			return this.GameRendererSkins.GSGui.LocalPlayersHuman.Contains(player);
		}
		//******************************************************************************
		public void Play()
		{
			ProcessorTimeRemaining.StartAnimation();

			// Counts frames from 0 on each Play; composites rebase this count per child.
			int frameCount = 0;
			int msecFrom_lastTimeDoEvents = 0;

			_animationCompleted = false;
			_startPrevRender = DateTime.Now;
			// The loop spins without sleeping, so frames come as fast as UpdateData and the form
			// update allow.
			while (!_animationCompleted)
			{
				DateTime time_curr = DateTime.Now;
				TimeSpan timeSpan = time_curr - _startPrevRender;
				int msecDelta = (int)timeSpan.TotalMilliseconds;
				//If rendering doesn't take much time (<= 1 msec), there's no use e.g. in moving soldiers, since the duration of the move will be rounded to zero
				if (msecDelta > 0)
				{
					// The time base moves only when a frame is produced, so iterations shorter
					// than a millisecond accumulate until at least 1 ms has passed.
					_startPrevRender = time_curr;

					UpdateData(msecDelta, frameCount);
					_gameRendererSkins.MapForm.Update();

					frameCount++;
					msecFrom_lastTimeDoEvents += msecDelta;
					// Messages are pumped about every 500 ms of animation time. If the state
					// changed, the loop ends without raising AnimationCompleted.
					if (msecFrom_lastTimeDoEvents > 500)
					{
						msecFrom_lastTimeDoEvents = 0;

						if (!DoEvents())
						{
							//The network game started (or just finished for the view of the current player)
							_animationCompleted = true;
						}
					}
				}
			}

			ProcessorTimeRemaining.StopAnimation();
		}
		//******************************************************************************
		internal abstract void UpdateData(int msecDelta, int frameCount);
		//******************************************************************************
		public virtual void Dispose()
		{
		}
		//******************************************************************************
	}
}
