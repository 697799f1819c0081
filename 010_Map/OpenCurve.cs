/*
 * Builds the drawing geometry of one map boundary curve and classifies the curve by what lies on
 * either side of it. UpdateOpenCurveType inspects the adjacent closed curves and their territories
 * and continents, then sets Type. The path builders read Type to decide whether a beach-free or
 * cliff path exists. Those paths come from displaced copies of PointsManual, whose random offsets
 * are seeded from the end-point coordinates. Every derived list or path is cached lazily in a
 * non-serialized field until Invalidate clears it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;

using Belmebex.GlobalUtil;
using Belmebex.Map.Plains;

namespace Belmebex.Map
{
	/// <summary>
	/// The caches are NonSerialized, so after deserialization they are null and each getter
	/// rebuilds its value on first read.
	/// </summary>
	[Serializable]
	public class OpenCurve : OpenCurveBase
	{
			/// <summary>
			/// Supplies the spline tension, the grid calculator (cell width, cell centres), the
			/// pixel bounds and the plain type of each pixel row.
			/// </summary>
			private Map _map;

		/// <summary>
		/// Stays None until UpdateOpenCurveType runs, and the _WithoutBeach and _Cliff path
		/// builders return null for None.
		/// </summary>
		private OpenCurveType _type;

		private CreatedByType _createdByType;

		//Normaal
		[NonSerialized]
			private FastArrayList_Point _pointsManual_WithoutBeach = null;
		[NonSerialized]
			private GraphicsPath _graphicsPathCurves_WithoutBeach = null;


		//Reverse
		[NonSerialized]
			private GraphicsPath _graphicsPathCurvesReverse_WithoutBeach = null;

		//Klif
		[NonSerialized]
			private FastArrayList_Point _pointsManual_Cliff = null;
		[NonSerialized]
			private GraphicsPath _graphicsPathCurves_Cliff = null;
		
		[NonSerialized]
			private GraphicsPath _graphicsPathCurvesReverse_Cliff = null;

		public OpenCurve(Int32 id, MapObjectContainer mapObjectContainer, CreatedByType createdByType, Map map)
			: base(id, mapObjectContainer)
		{
			_type = OpenCurveType.None;
			this._createdByType = createdByType;
			this._map = map;
		}

		public OpenCurveType Type
		{
			get
			{
				return this._type;
			}
		}

		private OpenCurveType _Type
		{
			set
			{
				if (value != _type)
				{
					_type = value;
				}
			}
		}
		public CreatedByType CreatedBy
		{
			get
			{
				return this._createdByType;
			}
		}
		public FastArrayList_Point PointsManual_WithoutBeach
		{
			get
			{
				if (this._pointsManual_WithoutBeach == null)
					this._pointsManual_WithoutBeach = this.CalcPointsWithoutBeach();
				return this._pointsManual_WithoutBeach;
			}
		}
		/// <summary>
		/// A null result is not cached, so for types without a coast shape it is recomputed on
		/// every read. UpdateOpenCurveType does not clear caches, so a path built under one type
		/// stays until Invalidate runs.
		/// </summary>
		public GraphicsPath GraphicsPathCurves_WithoutBeach
		{
			get
			{
				if (this._graphicsPathCurves_WithoutBeach == null)
					this._graphicsPathCurves_WithoutBeach = this.CalcGraphicsPathCurves_WithoutBeach();
				return _graphicsPathCurves_WithoutBeach;
			}
		}
		/// <summary>
		/// Clones before Reverse because for EdgeMap the forward path is the shared
		/// GraphicsPathCurves instance, and reversing it in place would flip that path too. This
		/// getter needs a non-null forward path, so it only works for EdgeMap or the default-branch
		/// types.
		/// </summary>
		public GraphicsPath GraphicsPathCurvesReverse_WithoutBeach
		{
			get
			{
				if (this._graphicsPathCurvesReverse_WithoutBeach == null)
				{
					this._graphicsPathCurvesReverse_WithoutBeach = (GraphicsPath)GraphicsPathCurves_WithoutBeach.Clone();
					this._graphicsPathCurvesReverse_WithoutBeach.Reverse();
				}
				return _graphicsPathCurvesReverse_WithoutBeach;
			}
		}
		public FastArrayList_Point PointsManual_Cliff
		{
			get
			{
				if (this._pointsManual_Cliff == null)
					this._pointsManual_Cliff = this.CalcPointsCliff();
				return this._pointsManual_Cliff;
			}
		}
		public GraphicsPath GraphicsPathCurves_Cliff
		{
			get
			{
				if (this._graphicsPathCurves_Cliff == null)
					this._graphicsPathCurves_Cliff = this.CalcGraphicsPathCurves_Cliff();
				return _graphicsPathCurves_Cliff;
			}
		}
		/// <summary>
		/// Same clone-then-reverse rule as the beach-free reverse path, with the same need for a
		/// non-null forward path.
		/// </summary>
		public GraphicsPath GraphicsPathCurvesReverse_Cliff
		{
			get
			{
				if (this._graphicsPathCurvesReverse_Cliff == null)
				{
					this._graphicsPathCurvesReverse_Cliff = (GraphicsPath)GraphicsPathCurves_Cliff.Clone();
					this._graphicsPathCurvesReverse_Cliff.Reverse();
				}
				return _graphicsPathCurvesReverse_Cliff;
			}
		}

		/// <summary>
		/// Linear search that matches a segment on its two manual end points in either order. It
		/// returns null when no segment joins p1 and p2.
		/// </summary>
		private Lijnstuk _FindLijnstuk(Point p1, Point p2)
		{
			foreach (Lijnstuk lijnstuk in this.Lijnstukken)
			{
				if (lijnstuk.GetPointManual(0) == p1 && lijnstuk.GetPointManual(1) == p2)
				{
					return lijnstuk;
				}
				if (lijnstuk.GetPointManual(0) == p2 && lijnstuk.GetPointManual(1) == p1)
				{
					return lijnstuk;
				}
			}
			return null;
		}

		/// <summary>
		/// Cardinal spline through the manual points, using the map-wide tension.
		/// </summary>
		protected override GraphicsPath CalcGraphicsPathCurves()
		{
			GraphicsPath result = new GraphicsPath();
			result.AddCurve(PointsManual.ToArray(), _map.TensionOpenCurves);
			return result;
		}

		/// <summary>
		/// Kust curves keep the base flattening. Every other type is flattened by UtilOpenCurve and
		/// redrawn as a spline with a fixed tension of 0.5.
		/// </summary>
		protected override GraphicsPath CalcGraphicsPathCurvesFlattened()
		{
			if (this.Type == OpenCurveType.Kust)
			{
				return base.CalcGraphicsPathCurvesFlattened();
			}
			FastArrayList_Point pointsFlattened = UtilOpenCurve.FlattenOpenCurve(this.PointsManual, 4, MapObjectContainer.PixelBounds, 600f / 1000, this.IsClosed, 2);
			GraphicsPath path = new GraphicsPath();
			path.AddCurve(pointsFlattened.ToArray(), 0.5f);
			return path;
		}

		/// <summary>
		/// Shifts each interior point downward (positive Y) by a random-walk offset that is clamped
		/// per plain type. The RNG is seeded from the first and last points, so at least one point
		/// is required.
		/// </summary>
		private FastArrayList_Point CalcPointsCliff()
		{
			FastArrayList_Point pointsManual = PointsManual;
			FastArrayList_Point result = new FastArrayList_Point(8, -1, -1, true);
			Point[] pArray = pointsManual.Array;
			Int32 last = pointsManual.Count;

				{
					// Example: Breedte 20 gives a base of 2. For Polar the range is [2, 3.5] with
					// steps up to 0.75. For Moderate it is [1.5, 3.5] with steps up to 0.5. For
					// Desert it is [1.5, 2.5] with steps up to 0.5.
					float faktorStandard = _map.GECalculator.Breedte / 10f;
					UtilRandom random = new UtilRandom(pArray[0].X + pArray[0].Y + pArray[last - 1].X + pArray[last - 1].Y);
					float currentAanpassing = 0;
					for (Int32 i = 0; i < last; i++)
					{
						Point p = pArray[i];
						// Points on the map's pixel border are copied unchanged, so the curve
						// still meets the edge.
						if (p.X == 0 || p.X == this._map.PixelBounds.Right - 1 || p.Y == 0 || p.Y == this._map.PixelBounds.Bottom - 1)
						{
							result.Add(p);
							continue;
						}
						PlainType plainType = this._map.GetPlainType_Pixel(p.Y);
						float minAanpassing = faktorStandard;
						float maxAanpassing = faktorStandard;
						float stepOffset = (maxAanpassing - minAanpassing) / 2;
						// Any plain type not listed keeps min equal to max and a step of 0, so its
						// offset is pinned at the base value.
						switch (plainType)
						{
							case PlainType.Polar:
								minAanpassing *= 1;
								maxAanpassing *= 1.75f;
								stepOffset = (maxAanpassing - minAanpassing) / 2; 
								break;
							case PlainType.Moderate:
								minAanpassing *= 0.75f;
								maxAanpassing *= 1.75f;
								stepOffset = (maxAanpassing - minAanpassing) / 4;
								break;
							case PlainType.Desert:
								minAanpassing *= 0.75f;
								maxAanpassing *= 1.25f;
								stepOffset = (maxAanpassing - minAanpassing) / 2;
								break;
						}
						float aanpassing = random.Next(-stepOffset, stepOffset);
						// The offset accumulates from 0, so the first interior point is clamped
						// straight up to minAanpassing. Later points drift by at most stepOffset
						// each.
						currentAanpassing += aanpassing;
						if (currentAanpassing < minAanpassing)
						{
							currentAanpassing = minAanpassing;
						}
						if (currentAanpassing > maxAanpassing)
						{
							currentAanpassing = maxAanpassing;
						}
						Point p2 = new Point(p.X, (Int32)Math.Round(p.Y + currentAanpassing));
						result.Add(p2);
					}
				}
			return result;
		}
		/// <summary>
		/// Returns null for border-only, water and unclassified types. EdgeMap reuses the base path
		/// object. The remaining types, including Kust, get a spline through the beach-free points.
		/// </summary>
		private GraphicsPath CalcGraphicsPathCurves_WithoutBeach()
		{
			switch (this.Type)
			{
				case OpenCurveType.TerritoryGrens:
				case OpenCurveType.ContinentGrens:
				case OpenCurveType.ZelfdeTerritoryBothSides:
				case OpenCurveType.WaterBothSides:
				case OpenCurveType.Orphan:
				case OpenCurveType.None:
					{
						return null;
					}
				case OpenCurveType.EdgeMap:
					{
						return GraphicsPathCurves;
					}
				default://Kust en Cliff
					{
						GraphicsPath result = new GraphicsPath();
						result.AddCurve(PointsManual_WithoutBeach.ToArray(), _map.TensionOpenCurves);
						return result;
					}
			}
		}
		private GraphicsPath CalcGraphicsPathCurves_Cliff()
		{
			switch (this.Type)
			{
				case OpenCurveType.TerritoryGrens:
				case OpenCurveType.ContinentGrens:
				case OpenCurveType.ZelfdeTerritoryBothSides:
				case OpenCurveType.WaterBothSides:
				case OpenCurveType.Orphan:
				case OpenCurveType.None:
					{
						return null;
					}
				case OpenCurveType.EdgeMap:
					{
						return GraphicsPathCurves;
					}
				default:
					{
						GraphicsPath result = new GraphicsPath();
						result.AddCurve(PointsManual_Cliff.ToArray(), _map.TensionOpenCurves);
						return result;
					}
			}
		}
		/// <summary>
		/// Gathers the map-space centres of the Coast_Land grid cells of the adjacent closed
		/// curves. Each interior point is then moved toward its nearest such centre by an amount
		/// that grows with how far below that centre it lies.
		/// </summary>
		private FastArrayList_Point CalcPointsWithoutBeach()
		{
			FastArrayList_Point pointsManual = PointsManual;
			FastArrayList_Point result = new FastArrayList_Point(8, -1, -1, true);
			FastArrayList_Point pointsTweak = new FastArrayList_Point(8, -1, -1, true);
			foreach (ClosedCurve curve in this.ClosedCurves)
			{
				for (Int32 i = 0; i < curve.CoordinatenGridTerritory.Count; i++)
				{
					Point gridPoint = curve.CoordinatenGridTerritory[i];
					GridElement ge = _map.GES[gridPoint.X, gridPoint.Y];
					// Requires every Coast_Land bit to be set in the cell's location flags.
					if ((ge._location & (GELocationType.Coast_Land)) == (GELocationType.Coast_Land))
					{
						pointsTweak.Add(_map.GECalculator.GetMiddelpuntMap(gridPoint));
					}
				}
			}
			Point[] pArrayTweak = pointsTweak.Array;
			Int32 lastTweak = pointsTweak.Count;
			if (lastTweak == 0)
			{
				// With no coast cells the method returns the PointsManual instance itself, not a
				// copy.
				return pointsManual;
			}
			{
				Point[] pArray = pointsManual.Array;
				Int32 last = pointsManual.Count;
				float k2 = _map.GECalculator.Breedte * 2.5f / 10f;
				UtilRandom random = new UtilRandom(pArray[0].X + pArray[0].Y + pArray[last - 1].X + pArray[last - 1].Y);
				for (Int32 i = 0; i < last; i++)
				{
					Point p = pArray[i];
					if (p.X == 0 || p.X == this._map.PixelBounds.Right - 1 || p.Y == 0 || p.Y == this._map.PixelBounds.Bottom - 1)
					{
						result.Add(p);
						continue;
					}
					// Nearest coast centre by straight distance; on a tie the earlier centre is
					// kept.
					Point zoekPunt = pArrayTweak[0];
					double distanceSmallestYet = UtilGraphics.CalcDistance(p, zoekPunt);
					for (Int32 k = 1; k < lastTweak; k++)
					{
						Point pNext = pArrayTweak[k];
						double lijnDistanceNext = UtilGraphics.CalcDistance(p, pNext);
						if (lijnDistanceNext < distanceSmallestYet)
						{
							distanceSmallestYet = lijnDistanceNext;
							zoekPunt = pNext;
						}
					}
					// factor is the vertical share of the distance. Example: Breedte 20 gives k2 =
					// 5. For p=(100,110) and a nearest centre (100,100), the distance is 10,
					// factor is 1 and range = 5·1/10 = 0.5. A point above its centre gets factor 0
					// and range 0.
					float factor = (p.Y - zoekPunt.Y) / (float)distanceSmallestYet;
					//als klif oversteek onder water
					if (factor < 0)//Alle klifs onder kust gaan naar de kust
					{
						factor = 0;
					}
					float range = (float)(k2 * factor / distanceSmallestYet);
					Point p2 = UtilGraphics.GetPointBetweenPoints(p, zoekPunt, random.Next(range, range));
					result.Add(p2);
				}
			}
			
			return result;
		}

		/// <summary>
		/// Collects the segments between consecutive manual points from index start to index to; an
		/// entry is null where no segment matches. When start &gt;= to on a closed curve, the range
		/// wraps. Example: 6 points, start 4 and to 2 gives 4–5, then 0–1 and 1–2.
		/// </summary>
		internal ArrayList GetLijnstukken(Int32 start, Int32 to)
		{
			ArrayList result = new ArrayList();
			if (start < to)
			{
				for (Int32 i = start; i < to; i++)
				{
					result.Add(this._FindLijnstuk(this.PointsManual[i], this.PointsManual[i + 1]));
				}
			}
			else if (start >= to)
			{
				if (this.IsClosed)
				{
					if (start < this.PointsManual.Count - 1)
						result.AddRange(this.GetLijnstukken(start, this.PointsManual.Count - 1));
					if (to > 0)
						result.AddRange(this.GetLijnstukken(0, to));
				}
				else
				{
					// Open curves cannot wrap, so start >= to is rejected.
					throw new Exception("GetLijnstukken error");
				}
			}
			return result;
		}
		/// <summary>
		/// Clears both derived families after the base caches, so every getter rebuilds from the
		/// current points and Type.
		/// </summary>
		protected internal override void Invalidate()
		{
			base.Invalidate();

			_pointsManual_WithoutBeach = null;
			_graphicsPathCurves_WithoutBeach = null;
			_graphicsPathCurvesReverse_WithoutBeach = null;

			_pointsManual_Cliff = null;
			_graphicsPathCurves_Cliff = null;
			_graphicsPathCurvesReverse_Cliff = null;
		}
		/// <summary>
		/// Classifies the curve by how many closed curves border it, how many of those sides are
		/// territory, and how many distinct territories and continents they hold. A null territory
		/// or continent counts as a distinct value of its own.
		/// </summary>
		internal void UpdateOpenCurveType()
		{
			ArrayList pl_Territorium = new ArrayList();
			Int32 plAantal_Territorium = 0;

			ArrayList pl_Continent = new ArrayList();
			Int32 plAantal_Continent = 0;

			ClosedCurve verschillendeTerritories_Parent = null;
			foreach (ClosedCurve closedCurve in this.ClosedCurves)
			{
				if (closedCurve.EnclosingClosedCurve != null)
				{
					verschillendeTerritories_Parent = closedCurve.EnclosingClosedCurve;
				}
				if (closedCurve.Landscape == Landscape.Territory)
				{
					Territory plaats = closedCurve.Territory;
					if (pl_Territorium.Contains(plaats) == false)
					{
						plAantal_Territorium++;
					}
					// Every territory side is added, duplicates included. Its Count is therefore
					// the number of territory sides, while plAantal_Territorium counts distinct
					// territories.
					pl_Territorium.Add(plaats);
					Continent c = null;
					if (plaats != null)
					{
						c = plaats.Continent;
					}
					if (pl_Continent.Contains(c) == false)
					{
						plAantal_Continent++;
					}
					pl_Continent.Add(c);
				}
			}

			Int32 aantalOmliggendeGebieden = this.ClosedCurves.Count;
			switch (aantalOmliggendeGebieden)
			{
				case 0:
					this._Type = OpenCurveType.Orphan;
					break;
				case 1:
					// With one neighbour, a territory that encloses it supplies the second side,
					// and evaluation falls into the two-side case.
					if (verschillendeTerritories_Parent != null && verschillendeTerritories_Parent.Landscape == Landscape.Territory)
					{
						Territory plaats = verschillendeTerritories_Parent.Territory;
						if (pl_Territorium.Contains(plaats) == false)
						{
							plAantal_Territorium++;
						}
						pl_Territorium.Add(plaats);
						Continent c = null;
						if (plaats != null)
						{
							c = plaats.Continent;
						}
						if (pl_Continent.Contains(c) == false)
						{
							plAantal_Continent++;
						}
						pl_Continent.Add(c);
					}
					goto case 2;
				case 2:
					Int32 aantalWerelden = pl_Territorium.Count;
					switch (aantalWerelden)
					{
						case 0:
							this._Type = OpenCurveType.WaterBothSides;
							break;
						case 1:
							// A point passes only if its X is 0 or Right-1 and its Y is also 0 or
							// Bottom-1. An empty point list stays true and becomes EdgeMap.
							Boolean alleenOpRandToegestaan = true;
							{
								FastArrayList_Point pointsManual = this.PointsManual;
								Point[] pArray = pointsManual.Array;
								Int32 last = pointsManual.Count;
								for (Int32 i = 0; i < last; i++)
								{
									Point p = pArray[i];
									if (p.X != 0 && p.X != this._map.PixelBounds.Right - 1)
									{
										alleenOpRandToegestaan = false;
										break;
									}
									if (p.Y != 0 && p.Y != this._map.PixelBounds.Bottom - 1)
									{
										alleenOpRandToegestaan = false;
										break;
									}
								}
							}
							if (alleenOpRandToegestaan)
							{
								this._Type = OpenCurveType.EdgeMap;
							}
							else
							{
								this._Type = OpenCurveType.Kust;
							}
							break;
						case 2:
							// Two territory sides split into one shared territory, two territories
							// on one continent, or two continents.
							switch (plAantal_Territorium)
							{
								case 1:
									this._Type = OpenCurveType.ZelfdeTerritoryBothSides;
									break;
								case 2:
									switch (plAantal_Continent)
									{
										case 1:
											this._Type = OpenCurveType.TerritoryGrens;
											break;
										case 2:
											this._Type = OpenCurveType.ContinentGrens;
											break;
										default:
											throw new Exception("UpdateOpenCurveType error");
									}
									break;
								default:
									throw new Exception("UpdateOpenCurveType error");
							}
							break;
						default:
							throw new Exception("UpdateOpenCurveType error");
					}
					break;
				// Three or more bordering closed curves are not a supported layout and throw.
				default:
					throw new Exception("UpdateOpenCurveType error");
			}
		}
	}
}
