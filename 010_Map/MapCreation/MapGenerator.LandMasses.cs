/*
 * Builds the landmass structure of a random map. A random generator first fills the shared grid,
 * and the cells marked as territory are collected. Adjacent territory cells are then linked and
 * flood-filled into connected masses. The masses are merged into continents by repeatedly bridging
 * to the nearest foreign mass until weight thresholds are met, and each continent then gets
 * territory and continent counts in proportion to its weight. Each step reads state written by the
 * one before it: neighbour lists, each cell's _gesMassa, each mass's continent, then regions. So
 * the steps only work in that order.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.Plains;

namespace Belmebex.Map.MapCreation
{
	internal partial class MapGenerator
	{
		// Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PrepareTerritoryGrid()
		{
			// The generator receives the grid and the shared calculator and object container, so
			// Generate() writes its terrain straight into the grid that the rest of this file
			// reads.
			this.BFNKNOOGFHHELEABPEGEPCPBKGGBKGCOJNEO = new Belmebex.Editor.Group_Edit.GES.RandomMapGenerator(this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM, this.ELBMJAPCMPIBCEEGKHLCOBOGGBBGMNNJBNBH, this.EHJLEBLOKOGLHCHIFLJPEFJOEIMIKIEKOHFC, this.EHJLEBLOKOGLHCHIFLJPEFJOEIMIKIEKOHFC + this.CHJBKBMODEMJIAEKNABELOPNJBADGJIFACHP, this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator, this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer);
			this.BFNKNOOGFHHELEABPEGEPCPBKGGBKGCOJNEO.Generate();
			// Only reports whether the generator chose a start element, compared against
			// UtilConstants.EmptyPoint.
			this.LJCLNFNKPOAKPLAAGMLEBHDOANOELMIDCKKF(this.BFNKNOOGFHHELEABPEGEPCPBKGGBKGCOJNEO.StartGE != UtilConstants.EmptyPoint);
			// The third entry of CountGES is used only as the starting capacity of the territory
			// list.
			int countGesSize = this.BFNKNOOGFHHELEABPEGEPCPBKGGBKGCOJNEO.CountGES[2];
			// Computed once over the whole grid, from (0,0) to the far corner; later steps use
			// this total as the weight to be shared out.
			this.BMBGLAPFMMGMBHPLGNHKGDJOICCICDNLMENF = this.ALBEBMEKHIBMNKDLOBGINJANMNIHOGDOLDAM(new Point(0, 0), new Point(this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X - 1, this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.Y - 1));
			this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH = 0;
			// Takes the largest entry of the weight-factor table, which starts from 0. An empty
			// table or one with only non-positive entries leaves it at 0.
			for (int i = 0; i < this.NHJOBCABIJMKBHPLMENNGCJBBNGHPMKBBIJF.Length; i++)
			{
				if (this.NHJOBCABIJMKBHPLMENNGCJBBNGHPMKBBIJF[i] > this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
				{
					this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH = this.NHJOBCABIJMKBHPLMENNGCJBBNGHPMKBBIJF[i];
				}
			}
			// Three times the largest weight factor is the minimum weight per territory. For
			// example, a largest factor of 4 gives 12.
			this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH *= 3;
			// Integer division of the total weight by the territory target, raised to at least
			// that minimum. For example, 1000 / 42 gives 23, which stays because it is above 12. A
			// zero divisor would throw.
			int weightPerTerritory = this.BMBGLAPFMMGMBHPLGNHKGDJOICCICDNLMENF / this.CBCGHNOEFJHGEMMLDEHKGCODNAEFLGNFIFJG;
			if (weightPerTerritory < this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
			{
				weightPerTerritory = this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH;
			}
			// The minimum continent weight is the multiplier times the per-territory weight. For
			// example, 3 × 23 gives 69.
			this.HLBPAFGCNHLAHGPFDPAJJKIJFIJPFDINMAIN = this.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA * weightPerTerritory;
			// The target weight per continent, raised to at least the minimum continent weight.
			// For example, 1000 / 6 gives 166, which is above 69 and stays.
			this.HDFACGHDDHODFEDFNLCCCEGDNALIKOPNBHDE = this.BMBGLAPFMMGMBHPLGNHKGDJOICCICDNLMENF / this.PBIPIABAAEDDLMMMDGMKHCHHPEBPEFBGBIBE;
			if (this.HDFACGHDDHODFEDFNLCCCEGDNALIKOPNBHDE < this.HLBPAFGCNHLAHGPFDPAJJKIJFIJPFDINMAIN)
			{
				this.HDFACGHDDHODFEDFNLCCCEGDNALIKOPNBHDE = this.HLBPAFGCNHLAHGPFDPAJJKIJFIJPFDINMAIN;
			}
			// Rows and columns run up to their bounds inclusively, and only cells whose landscape
			// is Territory join the list.
			this.NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE = new List<GridElement>(countGesSize);
			for (int row = 0; row <= this.GKKAMEKKFLLKNEDLHBFGCLKAPKJDCGMANGGA; row++)
			{
				// Plain type depends only on the row, so it is looked up once per row and then
				// indexes the weight-factor table for every territory cell in that row.
				PlainType nType = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GetPlainType(row);
				for (int col = 0; col <= this.FLFKJCOFLBAEMCJGDENBOBJDOOFFECCFOHFD; col++)
				{
					if (this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[col, row]._landscape == Landscape.Territory)
					{
						this.NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE.Add(this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[col, row]);
						this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[col, row]._plainType_WeightFactor = this.NHJOBCABIJMKBHPLMENNGCJBBNGHPMKBBIJF[(int)nType];
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillTerritoryNeighbors()
		{
			// The empty-list check keeps a cell from getting its neighbours added twice, because
			// AddTerritoryNeighbors appends without clearing.
			int count = this.NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE.Count;
			for (int i = 0; i < count; i++)
			{
				GridElement element = this.NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE[i];
				if (element._territoryNeighbors.Count == 0)
				{
					this.AddTerritoryNeighbors(element);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddTerritoryNeighbors(GridElement geSource)
		{
			// Radius 1 returns the ring of cells directly around the source; only territory cells
			// from it become neighbours.
			FastArrayList_Point surroundingLineGrid = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.GetSurroundingLineGrid(geSource._coordinaatGrid, 1, false, false, true);
			for (int i = 0; i < surroundingLineGrid.Count; i++)
			{
				Point pt = surroundingLineGrid[i];
				if (this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[pt.X, pt.Y]._landscape == Landscape.Territory)
				{
					geSource._territoryNeighbors.Add(this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[pt.X, pt.Y]);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildLandMasses()
		{
			int count = this.NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE.Count;
			for (int i = 0; i < count; i++)
			{
				GridElement element = this.NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE[i];
				if (element._gesMassa == null)
				{
					// A new mass is started only for a territory cell that no earlier flood fill
					// has reached, so each connected group of territory cells ends up in exactly
					// one mass.
					GEMassa mass = new GEMassa(((this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X * this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.Y) - 1));
					this.PAPOCLPHIDKCIKJLNCJAKJAGOJNGENIDCPJJ.Add(mass);
					this.FloodFillMass(element, mass);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FloodFillMass(GridElement element, GEMassa mass)
		{
			// The mass is assigned before recursing, so the null check on neighbours stops cycles
			// from revisiting a cell. Recursion depth grows with the length of the path through
			// the mass.
			mass.IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(element);
			element._gesMassa = mass;
			int count = element._territoryNeighbors.Count;
			for (int i = 0; i < count; i++)
			{
				GridElement gesNeighbor = (GridElement)element._territoryNeighbors[i];
				if (gesNeighbor._gesMassa == null)
				{
					this.FloodFillMass(gesNeighbor, mass);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int CompareMassSize(GEMassa v, GEMassa u)
		{
			// Subtracting the two values sorts masses in ascending order, smallest first.
			return (v.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() - u.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK FindNearestConnection(List<GEMassa> ownMasses, List<GEMassa> otherMasses)
		{
			FastArrayList_IIndex listAugmentedNPs = new FastArrayList_IIndex();
			foreach (GEMassa mass in ownMasses)
			{
				int elementCount = mass.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ().Count;
				for (int elementIndex = 0; elementIndex < elementCount; elementIndex++)
				{
					GridElement element = (GridElement)mass.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ()[elementIndex];
					// Only cells with fewer than six territory neighbours are kept as starting
					// points, which narrows the later ring scans.
					if (element._territoryNeighbors.Count < 6)
					{
						listAugmentedNPs.Add(element);
					}
				}
			}
			int listAugmentedNPsCount = listAugmentedNPs.Count;
			Point gridSize = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte;
			int maxRadius = (gridSize.X > gridSize.Y) ? gridSize.X : gridSize.Y;
			// Rings grow outward one radius at a time, up to the larger grid dimension. So the
			// first hit has the smallest radius, and ties go to the earliest candidate cell and
			// the earliest point in the ring.
			for (int radius = 1; radius <= maxRadius; radius++)
			{
				for (int i = 0; i < listAugmentedNPsCount; i++)
				{
					GridElement gesSource = (GridElement)listAugmentedNPs[i];
					FastArrayList_Point surroundingLineGrid = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.GetSurroundingLineGrid(gesSource._coordinaatGrid, radius, false, false, true);
					for (int j = 0; j < surroundingLineGrid.Count; j++)
					{
						GridElement target = this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[surroundingLineGrid[j].X, surroundingLineGrid[j].Y];
						// A target must be territory, lie outside the caller's own masses and
						// belong to the given set of other masses.
						if ((target._landscape == Landscape.Territory) && !ownMasses.Contains(target._gesMassa) && otherMasses.Contains(target._gesMassa))
						{
							return new NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK(gesSource, target, radius);
						}
					}
				}
			}
			// Null is returned when no qualifying cell lies within the maximum radius.
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK FindNearestConnection(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent)
		{
			List<GEMassa> ownMasses = continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI();
			List<GEMassa> otherMasses = new List<GEMassa>();
			// The candidates are every mass whose continent is not this one, so masses with no
			// continent yet count as well.
			foreach (GEMassa mass in this.PAPOCLPHIDKCIKJLNCJAKJAGOJNGENIDCPJJ)
			{
				if (mass.AFMBMCGLAOKFFNOOIANHIAEGIBLBFLMKJLOC() != continent)
				{
					otherMasses.Add(mass);
				}
			}
			return this.FindNearestConnection(ownMasses, otherMasses);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GroupMassesIntoContinents()
		{
			IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent;
			// Sorting ascending means the smallest unassigned masses start continents first and
			// absorb their nearest neighbours.
			this.PAPOCLPHIDKCIKJLNCJAKJAGOJNGENIDCPJJ.Sort(new Comparison<GEMassa>(this.CompareMassSize));
			foreach (GEMassa mass in this.PAPOCLPHIDKCIKJLNCJAKJAGOJNGENIDCPJJ)
			{
				if (mass.AFMBMCGLAOKFFNOOIANHIAEGIBLBFLMKJLOC() == null)
				{
					continent = new IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF();
					continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(mass);
					mass.HDFBHIMJDAOGMAHGAFEBHJLHNEGEPPNGMNPD(continent);
					bool groupFinished = false;
					while (!groupFinished)
					{
						// A continent is finished as soon as its value reaches the target
						// continent weight.
						if (continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() >= this.HDFACGHDDHODFEDFNLCCCEGDNALIKOPNBHDE)
						{
							this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG.Add(continent);
							groupFinished = true;
						}
						else
						{
							NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK connection = this.FindNearestConnection(continent);
							// A continent below target is also finished if the nearest bridge
							// measure exceeds the limit and the continent already has the minimum
							// continent weight. Otherwise it keeps growing.
							if (connection.IKGMLHKFIHNHJMIJMJDFDGMICMIFCDFBLCKK() > this.LNLCLLKBELBIPIHNIKCEEHIKPJAALNJKKAND && continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() >= this.HLBPAFGCNHLAHGPFDPAJJKIJFIJPFDINMAIN)
							{
								this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG.Add(continent);
								groupFinished = true;
							}
							else
							{
								GridElement target = connection.LCLBDLDPOOFEDFDJJBDAPGGAEMNLFKJMDAKB();
								IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF targetContinent = target._gesMassa.AFMBMCGLAOKFFNOOIANHIAEGIBLBFLMKJLOC();
								// A mass with no continent is absorbed together with the
								// connection, and the loop tries again with the larger continent.
								if (targetContinent == null)
								{
									continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(connection);
									target._gesMassa.HDFBHIMJDAOGMAHGAFEBHJLHNEGEPPNGMNPD(continent);
								}
								else
								{
									// When the target already belongs to a continent, this
									// continent's masses and the connection are merged into it and
									// every mass is repointed. The absorbed continent is never
									// added to the list.
									targetContinent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI(), connection);
									foreach (GEMassa ownMass in continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI())
									{
										ownMass.HDFBHIMJDAOGMAHGAFEBHJLHNEGEPPNGMNPD(targetContinent);
									}
									groupFinished = true;
								}
							}
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int CompareContinentSize(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF first, IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF second)
		{
			return (first.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() - second.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetContinentCounts()
		{
			// These three running totals shrink as each continent takes its share.
			int remainingWeight = this.BMBGLAPFMMGMBHPLGNHKGDJOICCICDNLMENF;
			int remainingTerritories = this.CBCGHNOEFJHGEMMLDEHKGCODNAEFLGNFIFJG;
			int remainingContinents = this.PBIPIABAAEDDLMMMDGMKHCHHPEBPEFBGBIBE;
			// Shares are handed out smallest continent first. Each share is computed from what
			// remains, so the last continent's ratio is 1 and it takes all remaining territories
			// and continents.
			this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG.Sort(new Comparison<IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF>(this.CompareContinentSize));
			foreach (IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent in this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG)
			{
				// Example: weight 200 out of a remaining 1000 with 42 territories gives round(8.4)
				// = 8. With 6 continents remaining it gives round(1.2) = 1.
				continent.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK((int)Math.Round((double)(((float)continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() / ((float)remainingWeight)) * remainingTerritories)));
				continent.CBGAGJJKFDADOIGHLOOMMJOALPOCOGCMCADI((int)Math.Round((double)(((float)continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() / ((float)remainingWeight)) * remainingContinents)));
				// Both counts are raised to at least 1, so the divisions below never divide by
				// zero.
				if (continent.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() < 1)
				{
					continent.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(1);
				}
				if (continent.MEEBAAIBHDAOGFDBDFDJODLNFPLPMAKKLMMO() < 1)
				{
					continent.CBGAGJJKFDADOIGHLOOMMJOALPOCOGCMCADI(1);
				}
				// If territories would average less than the minimum per-territory weight, the
				// territory count is cut to the weight divided by that minimum.
				if ((continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() / continent.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM()) < this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
				{
					continent.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() / this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH);
				}
				// Example: 2 territories and 1 continent give 2 / 1 = 2, which is below a
				// multiplier of 3. The continent count becomes 2 / 3 = 0.
				if ((continent.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() / continent.MEEBAAIBHDAOGFDBDFDJODLNFPLPMAKKLMMO()) < this.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA)
				{
					continent.CBGAGJJKFDADOIGHLOOMMJOALPOCOGCMCADI(continent.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() / this.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA);
				}
				// Continuing that example, a count of 0 is reset to one continent that holds
				// exactly the multiplier's number of territories.
				if (continent.MEEBAAIBHDAOGFDBDFDJODLNFPLPMAKKLMMO() == 0)
				{
					continent.CBGAGJJKFDADOIGHLOOMMJOALPOCOGCMCADI(1);
					continent.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(this.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA);
				}
				remainingWeight -= continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
				remainingTerritories -= continent.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM();
				remainingContinents -= continent.MEEBAAIBHDAOGFDBDFDJODLNFPLPMAKKLMMO();
			}
			// The values of all continents must add up exactly to the starting total weight; any
			// remainder throws.
			if (remainingWeight != 0)
			{
				throw new Exception("ContinentMassasSetCountTerrCont error");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecountContinentTerritories()
		{
			foreach (IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent in this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG)
			{
				// Each continent's territory count is replaced by the sum of its regions' list
				// counts.
				int mgNeighborsCountNPsTerrCont = 0;
				foreach (BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH region in continent.JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO())
				{
					mgNeighborsCountNPsTerrCont += region.HIPHOIFGIKLKIPONPLKPBFJJKFOLGMJMMNBO().Count;
				}
				continent.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(mgNeighborsCountNPsTerrCont);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK FindNearestConnection(BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH region)
		{
			List<GEMassa> ownMasses = region.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI();
			List<GEMassa> otherMasses = new List<GEMassa>();
			// The search is limited to masses on the region's own continent that belong to a
			// different region.
			foreach (GEMassa mass in region.AFMBMCGLAOKFFNOOIANHIAEGIBLBFLMKJLOC().GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI())
			{
				if (mass.BHJJNEFOIBOPDDHPGOEHLGODIBLIFLJOKDCA() != region)
				{
					otherMasses.Add(mass);
				}
			}
			return this.FindNearestConnection(ownMasses, otherMasses);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int CompareRegionSize(BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH v, BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH u)
		{
			// Sorts regions in ascending order by the value of their mass collection.
			return (v.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() - u.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateRegions()
		{
			foreach (IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent in this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG)
			{
				this.CreateRegions(continent);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateRegions(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent)
		{
			// Every mass on a continent becomes its own one-mass region, with the links between
			// continent, region and mass set in both directions.
			foreach (GEMassa mass in continent.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI())
			{
				BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH region = new BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH();
				region.HDFBHIMJDAOGMAHGAFEBHJLHNEGEPPNGMNPD(continent);
				region.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(mass);
				mass.GJDHHOOKIMNJJJKJOILHOFHMBIMODNJCPFDB(region);
				continent.JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO().Add(region);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SplitContinents()
		{
			// Continents are processed in ascending order by value.
			this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG.Sort(new Comparison<IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF>(this.CompareContinentSize));
			foreach (IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continent in this.ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG)
			{
				this.INNBDJKBJILNNGIKLNKJNNEDGILFOAODGGOJ(continent);
			}
		}
	}
}
