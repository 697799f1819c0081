/*
 * Applies MoveAtom records to the map. DoMoveAtom switches on the atom type, unpacks positional
 * arguments from the jagged int array ObjectIds and the object array Properties, and calls one
 * handler that creates, changes or removes a map object through _mapObjectContainer. Create
 * handlers wire each link from both sides (segment and open curve, open curve and closed curve,
 * closed curve and territory, territory and continent, and closed curves nested in closed curves),
 * and remove handlers undo those links on the neighbours before calling Remove. Int32.MinValue
 * stands for "no id" wherever a reference is optional, and every id that is looked up must already
 * resolve in the container when the atom is applied.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using Belmebex.GlobalUtil;
using Belmebex.Map.RectangleImage;
using Belmebex.Map.Surfaces;

namespace Belmebex.Map
{
  public partial class Map
  {
    #region MoveAtoms
    /// <summary>
    /// Arguments are positional. A single id sits at ObjectIds[n][0], a point is a pair
    /// [n][0],[n][1], and a whole row is passed on as an id list. Strings, colors and points come
    /// from Properties[0]. A type with no case falls through the switch and changes nothing.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void DoMoveAtom(MoveAtom q)
    {
      switch (q.Type)
      {
        case MoveAtomType.CreateLijnstuk:
        // Rows 1 and 2 are the endpoints. Row 3 holds the owning open curve id, or Int32.MinValue
        // for a free segment.
        CreateLijnstuk(q.ObjectIds[0][0], new Point(q.ObjectIds[1][0], q.ObjectIds[1][1]), new Point(q.ObjectIds[2][0], q.ObjectIds[2][1]), q.ObjectIds[3][0]);
        break;

        case MoveAtomType.RemoveLijnstuk:
        RemoveLijnstuk(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateOpenCurve:
        // Rows 1 and 2 are passed whole, as the segment ids and the closed curve ids. Row 3
        // carries the CreatedByType value as an int.
        CreateOpenCurve(q.ObjectIds[0][0], q.ObjectIds[1], q.ObjectIds[2], q.ObjectIds[3][0]);
        break;

        case MoveAtomType.RemoveOpenCurve:
        RemoveOpenCurve(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateClosedCurve:
        // Row 1 lists the bounding open curves, row 2 the territory, row 3 the closed curves the
        // new one will enclose, and row 4 the curve that encloses it.
        CreateClosedCurve(q.ObjectIds[0][0], q.ObjectIds[1], q.ObjectIds[2][0], q.ObjectIds[3], q.ObjectIds[4][0]);
        break;

        case MoveAtomType.SetClosedCurveTerritory:
        // Both ids share row 0. A territory id of Int32.MinValue detaches the curve from any
        // territory.
        SetClosedCurveTerritory(q.ObjectIds[0][0], q.ObjectIds[0][1]);
        break;

        case MoveAtomType.SetClosedCurveLandscape:
        // The Landscape enum travels as an int in the second slot of row 0.
        SetClosedCurveLandscape(q.ObjectIds[0][0], (Landscape)q.ObjectIds[0][1]);
        break;

        case MoveAtomType.RemoveClosedCurve:
        RemoveClosedCurve(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateEditorRoad:
        CreateEditorRoad(q.ObjectIds[0][0], new Point(q.ObjectIds[1][0], q.ObjectIds[1][1]), new Point(q.ObjectIds[2][0], q.ObjectIds[2][1]));
        break;

        case MoveAtomType.RemoveEditorRoad:
        RemoveEditorRoad(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateEditorHarbor:
        CreateEditorHarbor(q.ObjectIds[0][0], new Point(q.ObjectIds[1][0], q.ObjectIds[1][1]));
        break;

        case MoveAtomType.RemoveEditorHarbor:
        RemoveEditorHarbor(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateEditorCC_GeCenter:
        CreateEditorCC_GeCenter(q.ObjectIds[0][0], new Point(q.ObjectIds[1][0], q.ObjectIds[1][1]));
        break;

        case MoveAtomType.SetSurface:
        // Row 0 is the grid position. Row 1 holds the surface index, or Int32.MinValue to clear
        // the surface.
        SetSurface(new Point(q.ObjectIds[0][0], q.ObjectIds[0][1]), q.ObjectIds[1][0]);
        break;

        case MoveAtomType.RemoveEditorCC_GeCenter:
        RemoveEditorCC_GeCenter(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateTerritory:
        // Row 0 holds the territory id and continent id, and row 1 holds the closed curve ids. The
        // two texts come from Properties[0].
        CreateTerritory(q.ObjectIds[0][0], q.ObjectIds[0][1], q.ObjectIds[1], (string)q.Properties[0][0], (string)q.Properties[0][1]);
        break;

        case MoveAtomType.SetTerritoryProps:
        SetTerritoryProps(q.ObjectIds[0][0], q.ObjectIds[0][1], (string)q.Properties[0][0], (string)q.Properties[0][1]);
        break;

        case MoveAtomType.RemoveTerritory:
        RemoveTerritory(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.CreateContinent:
        // Row 0 packs the id, the value passed as mapId, and the transparency at [0][2].
        // Properties[0] holds the name, comment and color, in that order.
        CreateContinent(q.ObjectIds[0][0], q.ObjectIds[0][1], q.ObjectIds[1], (string)q.Properties[0][0], (string)q.Properties[0][1], (Color)q.Properties[0][2], q.ObjectIds[0][2]);
        break;

        case MoveAtomType.SetContinentProps:
        SetContinentProps(q.ObjectIds[0][0], q.ObjectIds[0][1], (string)q.Properties[0][0], (string)q.Properties[0][1], (Color)q.Properties[0][2], q.ObjectIds[0][2]);
        break;

        case MoveAtomType.RemoveContinent:
        RemoveContinent(q.ObjectIds[0][0]);
        break;

        case MoveAtomType.ChangeHinge:
        // Properties[0] holds the hinge point and an offset, not a target point. ChangeHinge adds
        // them together.
        ChangeHinge(q.ObjectIds[0][0], (Point)q.Properties[0][0], (Point)q.Properties[0][1]);
        break;
      
        case MoveAtomType.CreateRectangleImage:
        // All four values sit in row 0: id, image type, then the center x and y.
        CreateRectangleImage(q.ObjectIds[0][0], (Belmebex.Map.RectangleImage.ImageType)q.ObjectIds[0][1], new Point(q.ObjectIds[0][2], q.ObjectIds[0][3]));
        break;

        case MoveAtomType.SetRectangleImageProps:
        SetRectangleImageProps(q.ObjectIds[0][0], (Belmebex.Map.RectangleImage.ImageType)q.ObjectIds[0][1], new Point(q.ObjectIds[0][2], q.ObjectIds[0][3]));
        break;

        case MoveAtomType.RemoveRectangleImage:
        RemoveRectangleImage(q.ObjectIds[0][0]);
        break;
      }
    }

    /// <summary>
    /// The new segment is not stored here; it only receives the container at construction. When an
    /// open curve id is given, the link is set from both sides: the segment's internal
    /// back-reference and the curve's segment list.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateLijnstuk(Int32 id, Point pixelPosA, Point pixelPosB, Int32 openCurveId)
    {
      Lijnstuk lijnstuk = new Lijnstuk(id, pixelPosA, pixelPosB, _mapObjectContainer);
      if (openCurveId != Int32.MinValue)
      {
        OpenCurve openCurve = _mapObjectContainer.GetOpenCurve(openCurveId);
        lijnstuk.OpenCurve_Internal = openCurve;
        openCurve.AddLijnstuk(lijnstuk);
      }
    }

    /// <summary>
    /// The segment is taken out of its open curve's list before Remove, so the curve is left
    /// holding no removed segment.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveLijnstuk(Int32 id)
    {
      Lijnstuk lijnstuk = _mapObjectContainer.GetLijnstuk(id);
      if (lijnstuk.OpenCurve != null)
      {
        lijnstuk.OpenCurve.RemoveLijnstuk(lijnstuk);
      }
      lijnstuk.Remove();
    }

    /// <summary>
    /// Each listed segment may belong to at most one open curve. A segment that already has one
    /// makes this throw, and segments handled earlier in the loop stay linked to the new curve.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateOpenCurve(Int32 id, Int32[] lijnstukIds, Int32[] closedCurveIds, Int32 createdByType)
    {
      OpenCurve openCurve = new OpenCurve(id, _mapObjectContainer, (CreatedByType)createdByType, this);

      for (int i = 0; i < lijnstukIds.Length; i++)
      {
        Lijnstuk lijnstuk = _mapObjectContainer.GetLijnstuk(lijnstukIds[i]);
        if (lijnstuk.OpenCurve != null) { throw new Exception("CreateOpenCurve error"); }
        lijnstuk.OpenCurve_Internal = openCurve;
        openCurve.AddLijnstuk(lijnstuk);
      }

      // Closed curves are linked from both sides, and the ids are not checked for duplicates.
      for (int i = 0; i < closedCurveIds.Length; i++)
      {
        ClosedCurve closedCurve = _mapObjectContainer.GetClosedCurve(closedCurveIds[i]);
        closedCurve.AddOpenCurve(openCurve);
        openCurve.AddClosedCurve(closedCurve);
      }
    }

    /// <summary>
    /// The bounding closed curves drop this curve, and each segment's back-reference is cleared.
    /// The segments themselves survive as free segments; only the curve is removed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveOpenCurve(Int32 id)
    {
      OpenCurve openCurve = _mapObjectContainer.GetOpenCurve(id);

      foreach (ClosedCurve closedCurve in openCurve.ClosedCurves)
      {
        closedCurve.RemoveOpenCurve(openCurve);
      }

      foreach (Lijnstuk lijnstuk in openCurve.Lijnstukken)
      {
        lijnstuk.OpenCurve_Internal = null;
      }

      openCurve.Remove();
    }
    
    /// <summary>
    /// Returns the new curve so callers in the assembly can use it. For example, if curve 7 sits
    /// inside curve 3 and curve 9 is created with closedCurveIds {7} and enclosing id 3, then 7
    /// leaves 3's enclosed list and joins 9's, and 9 is added to 3's list.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal ClosedCurve CreateClosedCurve(Int32 id, Int32[] openCurveIds, Int32 territoryId, Int32[] closedCurveIds, Int32 encompassingClosedCurveId)
    {
      ClosedCurve closedCurve = new ClosedCurve(id, this);

      for (int i = 0; i < openCurveIds.Length; i++)
      {
        OpenCurve openCurve = _mapObjectContainer.GetOpenCurve(openCurveIds[i]);
        openCurve.AddClosedCurve(closedCurve);
        closedCurve.AddOpenCurve(openCurve);
      }

      // The curve is brand new, so there is no previous territory to detach first.
      if (territoryId != Int32.MinValue)
      {
        Territory territory = _mapObjectContainer.GetTerritory(territoryId);
        territory.AddClosedCurveDuringCreation(closedCurve);
        closedCurve.SetTerritory(territory);
      }

      for (int i = 0; i < closedCurveIds.Length; i++)
      {
        ClosedCurve closedCurvex = _mapObjectContainer.GetClosedCurve(closedCurveIds[i]);
        // A closed curve sits in only one enclosed list, so it is taken off its old parent before
        // it is re-parented.
        if (closedCurvex.EnclosingClosedCurve != null) { closedCurvex.EnclosingClosedCurve.RemoveEnclosedClosedCurve(closedCurvex); }
        closedCurvex.EnclosingClosedCurve_Internal = closedCurve;
        closedCurve.AddEnclosedClosedCurve(closedCurvex);
      }

      if (encompassingClosedCurveId != Int32.MinValue)
      {
        ClosedCurve encompassingClosedCurve = _mapObjectContainer.GetClosedCurve(encompassingClosedCurveId);
        encompassingClosedCurve.AddEnclosedClosedCurve(closedCurve);
        closedCurve.EnclosingClosedCurve_Internal = encompassingClosedCurve;
      }

      return closedCurve;
    }

    /// <summary>
    /// Int32.MinValue means no territory. Nothing happens unless the territory actually changes.
    /// When it does, the curve leaves the old territory's list, is assigned and added to the new
    /// one, and the continents on both sides are invalidated.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void SetClosedCurveTerritory(Int32 closedCurveId, Int32 territoryId)
    {
      ClosedCurve closedCurve = _mapObjectContainer.GetClosedCurve(closedCurveId);
      Territory territory = null;
      if (territoryId != Int32.MinValue)
      {
        territory = _mapObjectContainer.GetTerritory(territoryId);
      }

      if (closedCurve.Territory != territory)
      {
        if (closedCurve.Territory != null)
        {
          closedCurve.Territory.RemoveClosedCurve(closedCurve);
          // This runs before SetTerritory, so closedCurve.Territory still refers to the old
          // territory and its continent here.
          if (closedCurve.Territory.Continent != null) { closedCurve.Territory.Continent.Invalidate(); }
        }

        closedCurve.SetTerritory(territory);

        if (closedCurve.Territory != null)
        {
          closedCurve.Territory.AddClosedCurveDuringCreation(closedCurve);
          if (closedCurve.Territory.Continent != null) { closedCurve.Territory.Continent.Invalidate(); }
        }
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void SetClosedCurveLandscape(Int32 closedCurveId, Landscape landscape)
    {
      ClosedCurve closedCurve = _mapObjectContainer.GetClosedCurve(closedCurveId);
      closedCurve.SetLandscape(landscape);
    }

    /// <summary>
    /// Unlinks the curve from its open curves and its territory. Its enclosed curves then move up
    /// one level. For example, if 3 encloses 5 and 5 encloses 8, removing 5 takes 5 out of 3's
    /// list, adds 8 to 3's list, and sets 8's parent to 3.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveClosedCurve(Int32 id)
    {
      ClosedCurve closedCurve = _mapObjectContainer.GetClosedCurve(id);
      foreach (OpenCurve openCurve in closedCurve.OpenCurves)
      {
        openCurve.RemoveClosedCurve(closedCurve);
      }

      if (closedCurve.Territory != null) { closedCurve.Territory.RemoveClosedCurve(closedCurve); }

      if (closedCurve.EnclosingClosedCurve != null) { closedCurve.EnclosingClosedCurve.RemoveEnclosedClosedCurve(closedCurve); }
      foreach (ClosedCurve closedCurve2 in closedCurve.EnclosedClosedCurves)
      {
        if (closedCurve.EnclosingClosedCurve != null)
        {
          closedCurve.EnclosingClosedCurve.AddEnclosedClosedCurve(closedCurve2);
        }
        // This runs even when there is no enclosing curve, so the enclosed curves become top-level
        // with a null parent.
        closedCurve2.EnclosingClosedCurve_Internal = closedCurve.EnclosingClosedCurve;
      }

      closedCurve.Remove();
    }

    //Editor Road
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateEditorRoad(Int32 id, Point a, Point b)
    {
      // The road is not kept here; it only receives the container when it is constructed.
      new Belmebex.Map.Editor.Road(id, a, b, _mapObjectContainer);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveEditorRoad(Int32 id)
    {
      // The lookup is by id and expected type, and the result is cast to Road before removal.
      Belmebex.Map.Editor.Road road = ((Belmebex.Map.Editor.Road)_mapObjectContainer.GetMapObject(id, typeof(Belmebex.Map.Editor.Road)));
      road.Remove();
    }

    //Editor Harbor
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateEditorHarbor(Int32 harborId, Point roadCenterPixelPos)
    {
      // Unlike Road, Harbor is given the map itself rather than the container.
      new Belmebex.Map.Editor.Harbor(harborId, this, roadCenterPixelPos);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveEditorHarbor(Int32 id)
    {
      Belmebex.Map.Editor.Harbor harbor = ((Belmebex.Map.Editor.Harbor)_mapObjectContainer.GetMapObject(id, typeof(Belmebex.Map.Editor.Harbor)));
      harbor.Remove();
    }

    //Editor CC_Ge
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateEditorCC_GeCenter(Int32 cc_geId, Point gridElementPixelPos)
    {
      new Belmebex.Map.Editor.CC_GeCenter(cc_geId, this, gridElementPixelPos);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void SetSurface(Point pos, Int32 surfaceIndex)
    {
      // pos indexes _ges directly, and the same position gives the bounds to invalidate.
      GridElement ge = _ges[pos.X, pos.Y];
      if (surfaceIndex == Int32.MinValue)
      {
        // Int32.MinValue clears the surface. Any other value is an index into SurfacesAvailable.
        ge._surface = null;
      }
      else
      {
        ge._surface = SurfacesAvailable[surfaceIndex];
      }

      // Only the bounds of this one grid element are invalidated.
      _mapObjectContainer.Invalidate(_geCalculator.GetBounds(pos));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveEditorCC_GeCenter(Int32 id)
    {
      Belmebex.Map.Editor.CC_GeCenter cc_ge = ((Belmebex.Map.Editor.CC_GeCenter)_mapObjectContainer.GetMapObject(id, typeof(Belmebex.Map.Editor.CC_GeCenter)));
      cc_ge.Remove();
    }

    /// <summary>
    /// Links the continent first, when one is given, and then claims each closed curve. A curve
    /// that already has a territory makes this throw, and curves claimed before the throw stay
    /// assigned.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateTerritory(Int32 id, Int32 continentId, Int32[] closedCurveIds, String landscapeText, String popText)
    {
      Territory territory = new Territory(id, this);
      if (continentId != Int32.MinValue)
      {
        Continent continent = _mapObjectContainer.GetContinent(continentId);
        continent.AddTerritory(territory);
        territory.SetContinent(continent);
      }

      for (int i = 0; i < closedCurveIds.Length; i++)
      {
        ClosedCurve closedCurve = _mapObjectContainer.GetClosedCurve(closedCurveIds[i]);
        if (closedCurve.Territory != null) { throw new Exception("CreateTerritory error"); }
        closedCurve.SetTerritory(territory);
        territory.AddClosedCurveDuringCreation(closedCurve);
      }

      territory.SetLandscapeText(landscapeText);
      territory.SetPopText(popText);
    }

    /// <summary>
    /// Follows the same change-only-on-difference pattern as SetClosedCurveTerritory, but
    /// invalidates nothing. The two texts are overwritten every time, even when the continent is
    /// unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void SetTerritoryProps(Int32 id, Int32 continentId, String landscapeText, String popText)
    {
      Territory territory = _mapObjectContainer.GetTerritory(id);
      Continent continent = null;
      if (continentId != Int32.MinValue)
      {
        continent = _mapObjectContainer.GetContinent(continentId);
      }

      if (territory.Continent != continent)
      {
        if (territory.Continent != null)
        {
          territory.Continent.RemoveTerritory(territory);
        }

        territory.SetContinent(continent);

        if (territory.Continent != null)
        {
          territory.Continent.AddTerritory(territory);
        }
      }

      territory.SetLandscapeText(landscapeText);
      territory.SetPopText(popText);
    }

    /// <summary>
    /// The territory leaves its continent, and each of its closed curves has its territory cleared.
    /// The territory's own curve list is left as it is when Remove is called.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveTerritory(Int32 id)
    {
      Territory territory = _mapObjectContainer.GetTerritory(id);

      if(territory.Continent != null) 
      {
        territory.Continent.RemoveTerritory(territory);
      }
     
      foreach (ClosedCurve closedCurve in territory.ClosedCurves)
      {
        closedCurve.SetTerritory(null);
      }

      territory.Remove();
    }

    /// <summary>
    /// Claims each listed territory and throws if one already belongs to a continent. The
    /// properties are then set in the same order SetContinentProps uses.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateContinent(Int32 id, Int32 mapId, Int32[] territoryIds, String name, String comment, Color color, Int32 transparency)
    {
      Continent continent = new Continent(id, this);
      for(int i = 0; i < territoryIds.Length; i++)
      {
        Territory territory = _mapObjectContainer.GetTerritory(territoryIds[i]);
        if (territory.Continent != null) { throw new Exception("CreateContinent error"); }
        territory.SetContinent(continent);
        continent.AddTerritory(territory);
      }
      continent.SetArmiesManual(mapId);
      continent.SetFullName(name);
      continent.Texture = comment;
      continent.Color = color;
      continent.Transparency = transparency;
    }

    /// <summary>
    /// Overwrites every property of an existing continent. Its territory list is left unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void SetContinentProps(Int32 id, Int32 mapId, String name, String comment, Color color, Int32 transparency)
    {
      Continent continent = _mapObjectContainer.GetContinent(id);
      continent.SetArmiesManual(mapId);
      continent.SetFullName(name);
      continent.Texture = comment;
      continent.Color = color;
      continent.Transparency = transparency;
    }

    /// <summary>
    /// Each territory has its continent cleared, so the territories survive without a continent.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveContinent(Int32 id)
    {
      Continent continent = _mapObjectContainer.GetContinent(id);

      foreach (Territory territory in continent.Territories)
      {
        territory.SetContinent(null);
      }
      
      continent.Remove();
    }

    /// <summary>
    /// The new point is the hinge plus the offset. For example, hinge (10,20) with change (3,-5)
    /// moves that point of the segment to (13,15).
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ChangeHinge(Int32 lijnstukId, Point hinge, Point hingeChange)
    {
      Point pp = new Point(hinge.X + hingeChange.X, hinge.Y + hingeChange.Y);
      Lijnstuk lj = _mapObjectContainer.GetLijnstuk(lijnstukId);
      lj.ChangePointManual(hinge, pp);

      // A segment with no open curve changes only its own point. Otherwise the open curve is
      // invalidated and so is every object built on it.
      if (lj.OpenCurve != null) 
      { 
        lj.OpenCurve.Invalidate(); 
        // Each closed curve that uses the open curve is invalidated, along with its enclosing
        // curve, its territory and that territory's continent.
        foreach (ClosedCurve cl in lj.OpenCurve.ClosedCurves)
        {
          cl.Invalidate(); 
          if (cl.EnclosingClosedCurve != null) { cl.EnclosingClosedCurve.Invalidate(); }
          if (cl.Territory != null) 
          {
            cl.Territory.Invalidate(); 
            if(cl.Territory.Continent != null) { cl.Territory.Continent.Invalidate(); }
          }
        }
      }
    }

    /// <summary>
    /// Reaches the container through the MapObjectContainer property rather than the field, then
    /// sets the image type before the center.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void CreateRectangleImage(Int32 id, Belmebex.Map.RectangleImage.ImageType imageType, Point pixelPos)
    {
      Belmebex.Map.RectangleImage.Base mapObject = new Belmebex.Map.RectangleImage.Base(id, this.MapObjectContainer);
      
      mapObject.ImageType = imageType;
      mapObject.PixelCenter = pixelPos;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void SetRectangleImageProps(Int32 id, Belmebex.Map.RectangleImage.ImageType imageType, Point pixelPos)
    {
      // Applies the same two setters as creation, but to an image that already exists and is
      // looked up by id.
      Belmebex.Map.RectangleImage.Base mapObject = _mapObjectContainer.GetRectangleImage(id);

      mapObject.ImageType = imageType;
      mapObject.PixelCenter = pixelPos;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RemoveRectangleImage(Int32 id)
    {
      Belmebex.Map.RectangleImage.Base mapObject = _mapObjectContainer.GetRectangleImage(id);
      mapObject.Remove();
    }
    #endregion   


    /// <summary>
    /// Returns false for a position outside the pixel bounds, where 0 is inclusive and the width or
    /// height is exclusive; with a width of 800, X=800 is rejected. Otherwise creation is allowed
    /// while the query finds at most two segments at that point: two gives true, three gives false.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool IsCreateLijnstukAllowed(Point pixelPosition)
    {
      if(pixelPosition.X < 0 || pixelPosition.X >= _pixelBounds.Width) return false;
      if (pixelPosition.Y < 0 || pixelPosition.Y >= _pixelBounds.Height) return false;

      return _mapObjectContainer.GetLijnstukken        (pixelPosition, typeof(Lijnstuk)).Count <= 2;
    }
  }
}
