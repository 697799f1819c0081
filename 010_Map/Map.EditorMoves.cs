/*
 * Builds undoable editor moves for the map and runs them through an undo/redo history. Each *_Move
 * method reads the current state and pairs a list of forward atoms with a list of inverse atoms
 * that bring that state back. It wraps both lists in a Move with a fresh id from NextUniqueID.
 * Apart from the trial apply-and-revert inside MoveMapObjects_Move, the map is only changed when
 * ExecuteMove applies one of the two lists under the writer lock, keeping _movesHistory and
 * _lastMove in step for TakeBackMove and TakeForwardMove. Other helpers hit-test closed curves,
 * split a line across the left/right map edge, and refresh fog-of-war and the cached surface
 * objects.
 */
namespace Belmebex.Map
{
	using System;
	using System.Drawing;
	using ArrayList = System.Collections.ArrayList;
	using System.Threading;
	using System.Collections;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	using Belmebex.Map;
	using Belmebex.GlobalUtil;
	using Belmebex.Map.Editor;
	using Belmebex.Map.RectangleImage;
	using Belmebex.Map.Surfaces;

	public partial class Map
	{
		#region Move Generator Methods

		#region MoveMapObjects_Move

		/// <summary>
		/// Moves a group of rectangle images by delta, together with every Lijnstuk hinged at the
		/// given old points. The move is rejected, and null is returned, when a shifted image would
		/// overlap an image outside the group. It is also rejected when the shifted open curves
		/// fail the touch test. That test needs the moved geometry, so the forward atoms are
		/// applied as a trial and the back atoms are applied right after, leaving the map as it was
		/// in both outcomes.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move MoveMapObjects_Move(FastArrayList_Point_ReadOnly oldPointsBase, ArrayList objects, Point delta)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveBackAtoms = new ArrayList();
			ArrayList openCurvesCurrent = new ArrayList();
			// Negated delta for the inverse hinge atoms; for example, delta (5,-3) gives deltaBack
			// (-5,3).
			Point deltaBack = new Point(delta.X * -1, delta.Y * -1);
			bool allow = true;

			foreach (Belmebex.Map.RectangleImage.Base baseObject in objects)
			{
				Rectangle bounds = baseObject.Bounds;
				// Rectangle is a value type, so this shifts a local copy to the target position
				// and leaves the object's own Bounds untouched.
				bounds.Offset(delta);

				// Controleer de toegang
				Dictionary<Type, Dictionary<int, MapObject>> intersected = this._mapObjectContainer.GetIntersectedMapObjects(bounds, new Type[] { typeof(Belmebex.Map.RectangleImage.Base) }, null);
				if (intersected.ContainsKey(typeof(Belmebex.Map.RectangleImage.Base)))
				{
					foreach (Belmebex.Map.RectangleImage.Base bo in intersected[typeof(Belmebex.Map.RectangleImage.Base)].Values)
					{
						// Images that are part of the moved group shift along with it, so they
						// cannot block the move.
						if (!objects.Contains(bo))
						{
							// Only a real overlap between the shifted bounds and an image outside
							// the group sets allow to false. The break only leaves the inner loop,
							// but allow stays false for the rest of the method.
							if (bo.Bounds.IntersectsWith(bounds))
							{
								allow = false;
								break;
							}
						}
					}
				}
			}

			// Voeg baseobjects movestaps toe
			foreach (Belmebex.Map.RectangleImage.Base bo in objects)
			{
				moveAtoms.Add(RectangleImage_MoveAtom(bo.Index, bo.ImageType, new Point(bo.PixelCenter.X + delta.X, bo.PixelCenter.Y + delta.Y)));
				// Inserting at the front reverses the order, so the back atoms restore the images
				// in the opposite order to the forward atoms.
				moveBackAtoms.Insert(0, RectangleImage_MoveAtom(bo.Index, bo.ImageType, bo.PixelCenter));
			}

			// Voeg lijnstukken movestaps toe
			{
				// Each Lijnstuk hinged at an old point gets an atom that shifts that point by
				// delta. Its inverse starts from the shifted point and shifts by deltaBack, so it
				// lands back on oldPoint.
				for (int j = 0; j < oldPointsBase.Count; j++)
				{
					Point oldPoint = oldPointsBase[j];
					ArrayList curves = this._mapObjectContainer.GetLijnstukHinges(oldPoint, typeof(Lijnstuk), false);
					foreach (Lijnstuk lst in curves)
					{
						// A Lijnstuk hinged at several moved points is collected only once, so the
						// touch test below runs once per line.
						if (!openCurvesCurrent.Contains(lst))
						{
							openCurvesCurrent.Add(lst);
						}
						moveAtoms.Add(OpenCurve_MoveAtom(lst.Index, oldPoint, delta));
						moveBackAtoms.Add(OpenCurve_MoveAtom(lst.Index, new Point(oldPoint.X + delta.X, oldPoint.Y + delta.Y), deltaBack));
					}
				}
			}

			{
				int j;
				// Trial application: the open-curve test below looks at the map with every atom
				// already applied.
				for (j = 0; j < moveAtoms.Count; j++)
				{
					DoMoveAtom((MoveAtom)moveAtoms[j]);
				}

				if (allow)
				{
					// Open curve allow test
					foreach (Lijnstuk lst in openCurvesCurrent)
					{
						// A true result from HandleOpenCurveTouchEachOther on any collected line
						// rejects the move. The test is skipped when an image overlap has already
						// rejected it.
						if (lst.HandleOpenCurveTouchEachOther())
						{
							allow = false;
							break;
						}
					}
				}

				// The back atoms run whether or not the move is allowed. The returned Move has not
				// changed the map; it still has to go through ExecuteMove.
				for (j = 0; j < moveBackAtoms.Count; j++)
				{
					DoMoveAtom((MoveAtom)moveBackAtoms[j]);
				}


				if (allow)
				{
					return new Move(MoveType.MoveMapObjects, moveAtoms, moveBackAtoms, this.NextUniqueID(), false, true);
				}
				// Null means rejected, so callers must check the result before executing it.
				return null;
			}
		}

		#endregion

		#region AddHinge_Move

		/// <summary>
		/// Adds a hinge at pointManual by splitting the single Lijnstuk found there into two new
		/// lines that share the hinge point. Returns null when IsAddHingeAllowed refuses. Finding
		/// zero, two or three lines throws. When the point already is an endpoint of the one line
		/// found, or more than three lines are found, no atoms are added and a Move with empty
		/// lists is returned.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move AddHinge_Move(Point pointManual)
		{
			if (!this.IsAddHingeAllowed(pointManual))
			{
				return null;
			}

			ArrayList moveAtoms = new ArrayList();
			ArrayList moveBackAtoms = new ArrayList();

			ArrayList curves = _mapObjectContainer.GetLijnstukken(pointManual, typeof(Lijnstuk));
			switch (curves.Count)
			{
				case 0:
					throw new Exception("AddHinge_Move error");

				case 1:
					// Vervang het bestaande eindpunt
					Lijnstuk currentLine = (Lijnstuk)curves[0];
					if (!(currentLine.GetPointManual(0) == pointManual) && !(currentLine.GetPointManual(1) == pointManual))
					{
						// Both indices are taken from the generator while the Move is built, so
						// redoing the Move recreates the lines under the same indices.
						int newLine1_Index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));
						int newLine2_Index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));

						// Each new line runs from the hinge point to one old endpoint and inherits
						// the old line's open curve index. int.MinValue stands for "no object"
						// throughout this file.
						MoveAtom moveAtomNewLine1 = Lijnstuk_CreateMoveAtom(newLine1_Index, pointManual, currentLine.GetPointManual(0), (currentLine.OpenCurve == null ? int.MinValue : currentLine.OpenCurve.Index));
						MoveAtom moveAtomNewLine2 = Lijnstuk_CreateMoveAtom(newLine2_Index, pointManual, currentLine.GetPointManual(1), (currentLine.OpenCurve == null ? int.MinValue : currentLine.OpenCurve.Index));
						MoveAtom moveAtomCurrentLineRemove = Lijnstuk_RemoveMoveAtom(currentLine.Index);

						// Forward order is: remove the original line, then create the two halves.
						moveAtoms.Add(moveAtomCurrentLineRemove);

						moveAtoms.Add(moveAtomNewLine1);
						moveAtoms.Add(moveAtomNewLine2);

						// Each Insert(0) goes in front of the one before it. The back list
						// therefore ends up as: remove newLine2, remove newLine1, then recreate
						// the original line.
						moveBackAtoms.Insert(0, Lijnstuk_CreateMoveAtom(currentLine));
						moveBackAtoms.Insert(0, Lijnstuk_RemoveMoveAtom(newLine1_Index));
						moveBackAtoms.Insert(0, Lijnstuk_RemoveMoveAtom(newLine2_Index));
					}
					break;

				case 2:
					throw new Exception("AddHinge_Move error");

				case 3:
					// Niet toegestaan om in 3 lijnen te haken!
					throw new Exception("AddHinge_Move error");
			}

			return new Move(MoveType.AddHinge, moveAtoms, moveBackAtoms, this.NextUniqueID(), false, true);
		}

		#endregion
		#region CreateEditorRoad_Move

		/// <summary>
		/// Personeeltaak Editor
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move CreateEditorRoad_Move(Point p1, Point p2)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// The road index is reserved now and is also passed to the Move. The inverse atom
			// removes that same index, so undo deletes exactly the road created here.
			int editorRoad_Index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Road));
			moveAtoms.Add(EditorRoad_CreateMoveAtom(editorRoad_Index, p1, p2));
			moveInverseAtoms.Insert(0, EditorRoad_RemoveMoveAtom(editorRoad_Index));

			return new Move(MoveType.CreateEditorRoad, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true, editorRoad_Index);
		}
		#endregion
		#region CreateEditorHarbor_Move

		/// <summary>
		/// Personeeltaak Editor
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move CreateEditorHarbor_Move(Point p)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// Same pattern as the road: reserve an index, create the object at p, and undo by
			// removing that index.
			int index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Harbor));
			moveAtoms.Add(EditorHarbor_CreateMoveAtom(index, p));
			moveInverseAtoms.Insert(0, EditorHarbor_RemoveMoveAtom(index));

			return new Move(MoveType.CreateEditorHarbor, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true, index);
		}
		#endregion
		#region CreateEditorCC_GeCenter_Move

		/// <summary>
		/// Personeeltaak Editor
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move CreateEditorCC_GeCenter_Move(Point p)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// Same reserve, create and remove-on-undo pattern, here for a CC_GeCenter placed at p.
			int index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(CC_GeCenter));
			moveAtoms.Add(EditorCC_GeCenter_CreateMoveAtom(index, p));
			moveInverseAtoms.Insert(0, EditorCC_GeCenter_RemoveMoveAtom(index));

			return new Move(MoveType.CreateEditorCC_GeCenter, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true, index);
		}
		#endregion


		#region SetSurface_Move

		/// <summary>
		/// Int.Wyziwyg geometry
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move SetSurface_Move(Point gePoint, int surfaceIndex)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// _ges is indexed [X, Y], so gePoint must lie inside the grid. The inverse restores
			// the element's current surface index, or int.MinValue when it has no surface.
			GridElement ge = this._ges[gePoint.X, gePoint.Y];

			moveAtoms.Add(Surface_MoveAtom(gePoint, surfaceIndex));
			moveInverseAtoms.Insert(0, Surface_MoveAtom(gePoint, (ge._surface == null ? int.MinValue : ge._surface.Index)));

			return new Move(MoveType.SetSurface, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true);
		}
		#endregion
		#region SetClosedCurveTerritory_Move

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move SetClosedCurveTerritory_Move(ClosedCurve closedCurve, Territory territory)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// Assigning a territory to a water curve also switches its landscape to Territory.
			// Because of Insert(0), undo first restores the old territory and then sets the
			// landscape back to Water.
			if (closedCurve.Landscape == Landscape.Water && territory != null)
			{
				moveAtoms.Add(ClosedCurve_SetLandscapeMoveAtom(closedCurve.Index, Landscape.Territory));
				moveInverseAtoms.Insert(0, ClosedCurve_SetLandscapeMoveAtom(closedCurve.Index, Landscape.Water));
			}

			// A null territory is stored as int.MinValue, which clears the curve's territory. The
			// inverse records whatever territory the curve holds now.
			moveAtoms.Add(ClosedCurve_SetTerritoryMoveAtom(closedCurve.Index, (territory == null ? int.MinValue : territory.Index)));
			moveInverseAtoms.Insert(0, ClosedCurve_SetTerritoryMoveAtom(closedCurve.Index, (closedCurve.Territory == null ? int.MinValue : closedCurve.Territory.Index)));

			return new Move(MoveType.SetClosedCurveTerritory, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true);
		}
		#endregion
		#region SetClosedCurveLandscape_Move

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move SetClosedCurveLandscape_Move(ClosedCurve closedCurve, Landscape landscape)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// When the landscape is unchanged, no atoms are added, yet a Move with empty lists is
			// still returned.
			if (closedCurve.Landscape != landscape)
			{
				moveAtoms.Add(ClosedCurve_SetLandscapeMoveAtom(closedCurve.Index, landscape));
				moveInverseAtoms.Insert(0, ClosedCurve_SetLandscapeMoveAtom(closedCurve.Index, closedCurve.Landscape));

				// Turning a curve into water also clears its territory. With Insert(0), undo
				// restores the territory first and then the previous landscape.
				if (landscape == Landscape.Water)
				{
					if (closedCurve.Territory != null)
					{
						moveAtoms.Add(ClosedCurve_SetTerritoryMoveAtom(closedCurve.Index, int.MinValue));
						moveInverseAtoms.Insert(0, ClosedCurve_SetTerritoryMoveAtom(closedCurve.Index, closedCurve.Territory.Index));
					}
				}
			}

			return new Move(MoveType.SetClosedCurveLandscape, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true);
		}
		#endregion


		#region CreateTerritory_Move

		/// <summary>
		/// Territory
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move CreateTerritory_Move(Continent continent, string fullName, string shortname)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			int index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Territory));

			// The new territory starts with an empty int array and the continent index, or
			// int.MinValue when continent is null.
			moveAtoms.Add(Territory_CreateMoveAtom(index, (continent == null ? int.MinValue : continent.Index), new int[0], fullName, shortname));
			moveInverseAtoms.Insert(0, Territory_RemoveMoveAtom(index));

			return new Move(MoveType.CreateTerritory, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, false, index);
		}
		#endregion
		#region SetTerritoryProps_Move

		/// <summary>
		/// Territory
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move SetTerritoryProps_Move(Territory territory, Continent continent, string fullName, string shortName)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			moveAtoms.Add(Territory_ChangePropsMoveAtom(territory.Index, (continent == null ? int.MinValue : continent.Index), fullName, shortName));

			// The inverse captures the territory's current continent and names, so undo puts them
			// back.
			moveInverseAtoms.Insert(0, Territory_ChangePropsMoveAtom(territory.Index, (territory.Continent == null ? int.MinValue : territory.Continent.Index), territory.FullName, territory.ShortName)); ;

			return new Move(MoveType.SetTerritoryProps, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, false);
		}
		#endregion
		#region RemoveTerritory_Move

		/// <summary>
		///  Territory
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move RemoveTerritory_Move(Territory territory)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			moveAtoms.Add(Territory_RemoveMoveAtom(territory.Index));
			// The inverse rebuilds the territory from the live object, so it must be built before
			// the Move is executed.
			moveInverseAtoms.Insert(0, Territory_CreateMoveAtom(territory));
			return new Move(MoveType.RemoveTerritory, moveAtoms, moveInverseAtoms, this.NextUniqueID(), true, true);
		}
		#endregion
		#region CreateContinent_Move

		/// <summary>
		///  Continent
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move CreateContinent_Move(int armies, string fullName, string textureName, Color color, int transparency)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			int index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Continent));

			// Reserves the continent index now; undo removes the continent under that same index.
			moveAtoms.Add(Continent_CreateMoveAtom(index, armies, new int[0], fullName, textureName, color, transparency));
			moveInverseAtoms.Insert(0, Continent_RemoveMoveAtom(index));
			return new Move(MoveType.CreateContinent, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, false, index);
		}
		#endregion
		#region SetContinentProps_Move

		/// <summary>
		/// Continent
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move SetContinentProps_Move(Continent continent, int armies, string fullName, string textureName, Color color, int transparency)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			moveAtoms.Add(Continent_ChangePropsMoveAtom(continent.Index, armies, fullName, textureName, color, transparency));
			// The inverse snapshots the continent's current properties. Each list holds a single
			// atom, so Add and Insert(0) would give the same result here.
			moveInverseAtoms.Add(Continent_ChangePropsMoveAtom(continent.Index, continent.ArmiesManual, continent.FullName, continent.Texture, continent.Color, continent.Transparency));
			return new Move(MoveType.SetContinentProps, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, false);
		}
		#endregion
		#region RemoveContinent_Move

		/// <summary>
		/// Continent
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move RemoveContinent_Move(Continent continent)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			moveAtoms.Add(Continent_RemoveMoveAtom(continent.Index));
			// The inverse recreates the continent from the live object, captured before the remove
			// runs.
			moveInverseAtoms.Add(Continent_CreateMoveAtom(continent));
			return new Move(MoveType.RemoveContinent, moveAtoms, moveInverseAtoms, this.NextUniqueID(), true, true);
		}
		#endregion


		#region CreateRectangleImage_Move

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move CreateRectangleImage_Move(ImageType imageType, Point pixelCenter)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// Reserves an index for the new image; undo removes it by that index.
			int index = this._mapObjectContainer.IndexGenerator.RequestIndex(typeof(Belmebex.Map.RectangleImage.Base));
			moveAtoms.Add(RectangleImage_CreateMoveAtom(index, imageType, pixelCenter));
			moveInverseAtoms.Insert(0, RectangleImage_RemoveMoveAtom(index));
			return new Move(MoveType.CreateRectangleImage, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true, index);
		}
		#endregion
		#region SetRectangleImageProps_Move

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Move SetRectangleImageProps_Move(Belmebex.Map.RectangleImage.Base objRectangleImage, ImageType imageType, Point pixelCenter)
		{
			ArrayList moveAtoms = new ArrayList();
			ArrayList moveInverseAtoms = new ArrayList();

			// The inverse restores the image's current type and center, taken from the object
			// while the Move is built.
			moveAtoms.Add(RectangleImage_MoveAtom(objRectangleImage.Index, imageType, pixelCenter));
			moveInverseAtoms.Add(RectangleImage_MoveAtom(objRectangleImage.Index, objRectangleImage.ImageType, objRectangleImage.PixelCenter));
			return new Move(MoveType.SetRectangleImageProps, moveAtoms, moveInverseAtoms, this.NextUniqueID(), false, true);
		}
		#endregion
		#endregion
		#region Public Methods

		#region GetContinentGenerateSurfaces

		/// <summary>
		/// Geef op basis van het opgegeven continent-property 'surfaceGeneration' de kleurset terug.
		/// Continent-property is geen key!
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		static public ContinentGenerateSurfaces GetContinentGenerateSurfaces(string surfaceGeneration)
		{
			// The lookup key is lower-cased, so "Forest" and "forest" find the same entry. A null
			// argument throws here, and an unknown key returns null.
			surfaceGeneration = surfaceGeneration.ToLower();
			if (_contName_ContinentGenerateSurfaces.ContainsKey(surfaceGeneration))
			{
				return _contName_ContinentGenerateSurfaces[surfaceGeneration];
			}
			return null;
		}
		#endregion
		#region GetClosedCurveExact

		/// <summary>
		/// Geef de closedcurve terug met boundingbox die pixelpoint binnen zijn.
		/// Bij geen resultaat wordt null teruggegeven.
		/// De boundigbox wordt gebruikt voor de selectie van kandidaten. De closedcurve moet echt exact matchen met de punten erbinnen.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public ClosedCurve GetClosedCurveExact(Point pixelPoint)
		{
			// Candidates come from the container query, and each is kept only if its
			// GraphicsPathLines contains the point. When several curves match, the first one in
			// the dictionary's enumeration order is returned.
			Dictionary<Type, Dictionary<int, MapObject>> intersected = this._mapObjectContainer.GetIntersectedMapObjects(pixelPoint, new Type[] { typeof(ClosedCurve) }, null);
			if (intersected.ContainsKey(typeof(ClosedCurve)))
			{
				foreach (ClosedCurve closedCurve in intersected[typeof(ClosedCurve)].Values)
				{
					if (closedCurve.GraphicsPathLines.IsVisible(pixelPoint))
					{
						return closedCurve;
					}
				}
			}
			return null;
		}
		#endregion
		#region GetClosedCurvesExact

		/// <summary>
		/// Geef de closedcurves terug met boundingbox die pixelpoint binnen zijn.
		/// Bij geen resultaat wordt een lege lijst teruggegeven.
		/// De boundigbox wordt gebruikt voor de selectie van kandidaten. De closedcurve moet echt exact matchen met de punten erbinnen.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public ArrayList GetClosedCurvesExact(Point pixelPoint)
		{
			ArrayList closedCurves = new ArrayList();
			// Same test as GetClosedCurveExact, but every matching curve is collected instead of
			// only the first.
			Dictionary<Type, Dictionary<int, MapObject>> intersected = this._mapObjectContainer.GetIntersectedMapObjects(pixelPoint, new Type[] { typeof(ClosedCurve) }, null);
			if (intersected.ContainsKey(typeof(ClosedCurve)))
			{
				foreach (ClosedCurve closedCurve in intersected[typeof(ClosedCurve)].Values)
				{
					if (closedCurve.GraphicsPathLines.IsVisible(pixelPoint))
					{
						closedCurves.Add(closedCurve);
					}
				}
			}
			return closedCurves;
		}


		#endregion


		/// <summary>
		/// Draws the segment p1–p2 as two pieces that leave through one vertical map edge (x = 0 or
		/// Right-1) and come back through the other. distLeftPerc is the share of the wrapped
		/// horizontal distance that lies left of pLeft. For example, with Right=100, pLeft=(10,20)
		/// and pRight=(89,60): the right gap is 99-89=10, so the share is 10/20=0.5. With
		/// relDistance 40, both edge points get y=40. sections[0] always starts at p1.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Point[][] DrawLineCrossMapBoundary(Point p1, Point p2)
		{
			Point[][] sections = new Point[2][];

			// When p1.X equals p2.X, p2 becomes pLeft and p1 becomes pRight, so the else branch is
			// taken.
			Point pLeft = (p1.X < p2.X ? p1 : p2);
			Point pRight = (p1.X >= p2.X ? p1 : p2);

			float distLeftPerc = ((float)pLeft.X) / ((float)(pLeft.X + (this._pixelBounds.Right - 1 - pRight.X)));
			float distRightPerc = (1 - distLeftPerc);

			if (p1 == pLeft)
			{
				int relDistance = pRight.Y - pLeft.Y;
				sections[0] = UtilGraphics.DrawLine(pLeft, new Point(0, (int)(pLeft.Y + (distLeftPerc * (float)relDistance))));
				sections[1] = UtilGraphics.DrawLine(new Point(this._pixelBounds.Right - 1, (int)(pRight.Y - (distRightPerc * (float)relDistance))), pRight);
			}
			else
			{
				int relDistance = pLeft.Y - pRight.Y;
				sections[0] = UtilGraphics.DrawLine(pRight, new Point(this._pixelBounds.Right - 1, (int)(pRight.Y + (distRightPerc * (float)relDistance))));
				sections[1] = UtilGraphics.DrawLine(new Point(0, (int)(pLeft.Y - (distLeftPerc * (float)relDistance))), pLeft);
			}
			return sections;
		}

		/// <summary>
		/// Uses the same edge-crossing calculation as DrawLineCrossMapBoundary, but returns only
		/// four points. These are p1, p1's edge crossing, the opposite edge crossing, and p2, in
		/// that order.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Point[] CalcLineEdgesCrossMapBoundary(Point p1, Point p2)
		{
			Point[] sections = new Point[4];

			Point pLeft = (p1.X < p2.X ? p1 : p2);
			Point pRight = (p1.X >= p2.X ? p1 : p2);

			float distLeftPerc = ((float)pLeft.X) / ((float)(pLeft.X + (this._pixelBounds.Right - 1 - pRight.X)));
			float distRightPerc = (1 - distLeftPerc);

			if (p1 == pLeft)
			{
				int relDistance = pRight.Y - pLeft.Y;
				sections[0] = pLeft;
				sections[1] = new Point(0, (int)(pLeft.Y + (distLeftPerc * (float)relDistance)));
				sections[2] = new Point(this._pixelBounds.Right - 1, (int)(pRight.Y - (distRightPerc * (float)relDistance)));
				sections[3] = pRight;
			}
			else
			{
				int relDistance = pLeft.Y - pRight.Y;
				sections[0] = pRight;
				sections[1] = new Point(this._pixelBounds.Right - 1, (int)(pRight.Y + (distRightPerc * (float)relDistance)));
				sections[2] = new Point(0, (int)(pLeft.Y - (distLeftPerc * (float)relDistance)));
				sections[3] = pLeft;
			}
			return sections;
		}


		#region CanTakeBackMove

		/// <summary>
		/// De opdracht leefd al is _lastMove groter dan -1.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public bool CanTakeBackMove()
		{
			// _lastMove is the index in _movesHistory of the last applied move; -1 means nothing
			// is left to undo.
			return _lastMove > -1;
		}
		#endregion
		#region CanTakeForwardMove

		/// <summary>
		/// Als er meer moves opgeslagen liggen op de stack, dan dat _lastMove is, kan er een forward move (terug naar later plaats in de tijd) uitgevoerd worden.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public bool CanTakeForwardMove()
		{
			// Redo is possible while entries lie beyond _lastMove. For example, with 3 entries and
			// _lastMove 1, entry 2 can be redone.
			return _lastMove < _movesHistory.Count - 1;
		}
		#endregion
		#region CalculateBounds

		/// <summary>
		/// Collects the points that GetHoekpuntenEndMap returns for each given grid point and asks
		/// UtilGraphics for the rectangle around all of them.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Rectangle CalculateBounds(FastArrayList_Point_ReadOnly dispGePoints)
		{
			List<Point> hoekpunten = new List<Point>();
			for (int count = dispGePoints.Count, i = 0; i < count; i++)
			{
				Point[] planeHoekpunten = this._geCalculator.GetHoekpuntenEndMap(dispGePoints[i]);
				for (int j = 0; j < planeHoekpunten.Length; j++)
				{
					hoekpunten.Add(planeHoekpunten[j]);
				}
			}
			return UtilGraphics.CalculateBounds(hoekpunten);
		}
		#endregion
		#region Should_Update_GES_SurfaceObjects

		/// <summary>
		/// The cache must be rebuilt when it does not exist, when the skin differs, or when it was
		/// built in quick view and a full view is now asked for. Going the other way, a full-view
		/// cache with quickView true, reuses the cache.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public bool Should_Update_GES_SurfaceObjects(SkinType skinType, bool quickView)
		{
			if (this._ges_SurfaceObjects == null)
			{
				return true;
			}

			if (skinType != this._ges_SurfaceObjects_SkinType)
			{
				return true;
			}

			if ((quickView != this._ges_SurfaceObjects_QuickView) && this._ges_SurfaceObjects_QuickView)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region RemoveLSS

		/// <summary>
		/// Under the writer lock, removes every Lijnstuk of every open curve and then detaches them
		/// from that curve.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void RemoveLSS()
		{
			this._lock.AcquireWriterLock(Timeout.Infinite);
			foreach (OpenCurve openCurve in this._mapObjectContainer.GetAllOpenCurves())
			{
				foreach (Lijnstuk lijnstuk in openCurve.Lijnstukken)
				{
					lijnstuk.Remove();
				}
				openCurve.DetachLijnstukken();
			}
			this._lock.ReleaseWriterLock();
		}
		#endregion
		#region UpdateFOW

		/// <summary>
		/// Runs at most once while _updateFOWCompleted is set; the flag is checked before the lock
		/// is taken. Every closed curve is first reset with null. Then each curve that is a key in
		/// visibilityDict gets its FastArrayList_Point value.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void UpdateFOW(Hashtable visibilityDict)
		{
			if (this._updateFOWCompleted)
			{
				return;
			}

			this._lock.AcquireWriterLock(Timeout.Infinite);
			foreach (ClosedCurve closedCurve in this._mapObjectContainer.GetAllClosedCurves())
			{
				closedCurve.UpdateFow(null);
			}

			foreach (ClosedCurve closedCurve in visibilityDict.Keys)
			{
				closedCurve.UpdateFow((FastArrayList_Point)visibilityDict[closedCurve]);
			}
			this._updateFOWCompleted = true;
			this._lock.ReleaseWriterLock();
		}
		#endregion


		#region ExecuteMove

		/// <summary>
		/// Applies a move forward or backward and keeps the history in step. MoveExecutionStarted
		/// fires before the lock is taken. MoveExecutionEnded fires in finally after the lock is
		/// released, so it also fires when the method returns false. A false return means a history
		/// check failed and no atoms were applied.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public bool ExecuteMove(Move move, MoveDirectionType dirType)
		{
			if (this.MoveExecutionStarted != null)
			{
				this.MoveExecutionStarted(move, dirType);
			}

			try
			{
				this._lock.AcquireWriterLock(Timeout.Infinite);


				// Move history management
				if (move.MoveHistory)
				{
					// Undo is accepted only for the move at _lastMove, matched by UniqueID; then
					// _lastMove steps back one.
					if (dirType == MoveDirectionType.TakeBack)
					{
						if (this._lastMove == -1)
						{
							return false;
						}

						if (this._movesHistory[this._lastMove].UniqueID != move.UniqueID)
						{
							return false;
						}
						this._lastMove--;
					}
					else
					{
						// A forward move must follow the last applied move: its UniqueIDPrevMove
						// has to equal that move's id. The check is skipped when nothing has been
						// applied yet.
						if (this._movesHistory.Count > 0 && this._lastMove > -1 && this._movesHistory[this._lastMove].UniqueID != move.UniqueIDPrevMove)
						{
							return false;
						}

						if ((this._movesHistory.Count - 1) > this._lastMove)
						{
							// A redo of the next stored move only advances _lastMove. A different
							// move drops every stored redo entry and is appended. For example,
							// with [A,B,C], _lastMove 0 and a new move D, C and B are removed,
							// _lastMove becomes 1, and the history is [A,D].
							if (this._movesHistory[this._lastMove + 1].UniqueID != move.UniqueID)
							{
								for (int i = this._movesHistory.Count - 1; i > this._lastMove; i--)
								{
									this._movesHistory.RemoveAt(i, false, false);
								}
								this._lastMove++;
								this._movesHistory.Add(move);
							}
							else
							{
								this._lastMove++;
							}
						}
						else
						{
							this._lastMove++;
							this._movesHistory.Add(move);
						}
					}
				}


				// Execute
				if (dirType != MoveDirectionType.TakeBack)
				{
					for (int i = 0; i < move.AtomsForwardLength; i++)
					{
						this.DoMoveAtom(move.AtomsForward(i));
					}
				}
				else
				{
					for (int i = 0; i < move.AtomsBackwardLength; i++)
					{
						this.DoMoveAtom(move.AtomsBackward(i));
					}
				}
				// Runs once after all atoms of either direction have been applied.
				this.MoveMapObjects_ExecuteCompleted();
				return true;
			}
			finally
			{
				this._lock.ReleaseWriterLock();

				if (this.MoveExecutionEnded != null)
				{
					this.MoveExecutionEnded(move, dirType);
				}
			}
		}



		#endregion


		#region TakeBackMove

		/// <summary>
		/// Undoes moves from the top of the history, stopping after the first move whose
		/// AutomaticTakeback is false. Any automatic moves above it are undone along with it.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void TakeBackMove()
		{
			bool takeBack = false;
			while (!takeBack && this.CanTakeBackMove())
			{
				Move move = this._movesHistory[this._lastMove];
				if (!move.AutomaticTakeback)
				{
					takeBack = true;
				}

				this.ExecuteMove(move, MoveDirectionType.TakeBack);
			}
		}
		#endregion
		#region TakeForwardMove

		/// <summary>
		/// Redoes stored moves in order, stopping after the first move whose AutomaticTakeback is
		/// false. Any automatic moves before it are redone along with it.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void TakeForwardMove()
		{
			bool takeForward = false;
			while (!takeForward && this.CanTakeForwardMove())
			{
				Move move = this._movesHistory[this._lastMove + 1];
				if (!move.AutomaticTakeback)
				{
					takeForward = true;
				}

				this.ExecuteMove(move, MoveDirectionType.TakeForward);
			}
		}
		#endregion


		#region Update_GES_SurfaceObjects

		/// <summary>
		/// Replaces the cached surface objects together with the skin and view mode they were built
		/// for, under the writer lock. Should_Update_GES_SurfaceObjects compares against these
		/// three fields.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void Update_GES_SurfaceObjects(FastArrayList_Point[,] dispText, SkinType skinType, bool quickView)
		{
			this._lock.AcquireWriterLock(Timeout.Infinite);
			this._ges_SurfaceObjects = dispText;
			this._ges_SurfaceObjects_SkinType = skinType;
			this._ges_SurfaceObjects_QuickView = quickView;
			this._lock.ReleaseWriterLock();
		}
		#endregion
		#endregion
	}
}
