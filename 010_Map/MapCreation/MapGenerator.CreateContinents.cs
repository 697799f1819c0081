/*
 * Partitions a map's territories into continents, links the continents so all are reachable, and
 * numbers territory names per continent. CreateContinents seeds a creation record at the
 * unassigned territory chosen by FindMostEmbeddedTerritory and sizes it from the territories and
 * continents still left. It hands the record to BuildContinent, which collects a frontier, grows
 * toward a random target, absorbs small leftover pockets and turns the record into a Continent.
 * The methods share one neighbour rule: a Neighbors_CCS neighbour always counts, a Neighbors
 * neighbour counts only on a different land mass index, and territories whose Continent is set are
 * skipped. ConnectContinents then links closed curves until every continent is reachable, and
 * AssignTerritoryNames reads the continent list that ConvertToContinent fills.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Belmebex;
using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.Map.MapCreation
{
    partial class MapGenerator
    {
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void CreateContinents(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF source)
		{
			// Both counts are running budgets: each pass subtracts the territories the new
			// continent actually took and one continent, so later continents are sized from what
			// is really left.
			int remainingTerritories = source.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM();
            int remainingContinents = source.MEEBAAIBHDAOGFDBDFDJODLNFPLPMAKKLMMO();
			// The loop ends when FindMostEmbeddedTerritory returns null, which it does only when
			// it finds no territory with an unset Continent.
			Territory startTerritory = FindMostEmbeddedTerritory(source);
            while (startTerritory != null)
            {
                // More territories can remain than continents were planned; forcing the divisor to
                // 1 avoids division by zero and gives all the rest to one more continent.
                if (remainingContinents == 0)
                    remainingContinents = 1;
                // Integer average per remaining continent, raised to the minimum held in
                // EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA. For example, 30 territories over 4
                // continents gives 7.
                int size = remainingTerritories / remainingContinents;
                if (size < EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA)
                    size = EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA;

                // The range is roughly two thirds to four thirds of the average. For a size of 7
                // that is 14/3 = 4 up to 28/3 = 9.
                int minSize = (size * 2) / 3;
				int maxSize = (size * 4) / 3;

                // The last continent has no range and is meant to take exactly the remaining
                // share.
                if (remainingContinents == 1)
                {
					minSize = size;
					maxSize = size;
                }
                else
                {
                    if (minSize < EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA)
                    {
						minSize = EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA;
                    }

                    // Caps maxSize so the continents still to come each keep at least the minimum.
                    // If the field were 5, with 12 territories, 3 continents and maxSize 6, then
                    // (12-6)/2 = 3 < 5, so maxSize becomes 12 - 5*2 = 2.
                    if ((remainingTerritories - maxSize) / (remainingContinents - 1) < EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA)
                    {
                        maxSize = -(EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA * (remainingContinents - 1) - remainingTerritories);
                    }
                    // Continuing that example, maxSize 2 is below minSize 5, so it is raised to 5.
                    // The range never inverts, which keeps the Random.Next call below valid.
                    if (maxSize < minSize)
                        maxSize = minSize;
                }

                
                FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK newContinentCreationStart = new FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK();
                // The minimum stored here is also the threshold AbsorbSmallComponents and
                // CollectComponent use for leftover pockets.
                newContinentCreationStart.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA = minSize;
                newContinentCreationStart.IKJFPDBBPJJMNOPJEECKLOGGMKHODFBDCEPB = maxSize;
                
				// Random.Next excludes its upper bound, so adding 1 makes maxSize reachable; this
				// random value is the growth target.
				newContinentCreationStart.CGCBDALDOHDINHIEMFCKKCKKNDEHDHJOMKNB = DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(minSize, maxSize + 1);
				newContinentCreationStart.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Add(startTerritory);
				BuildContinent(newContinentCreationStart);
		
				// The actual member count is used instead of the target, because growth can stop
				// early and absorbing pockets can add members.
				remainingTerritories -= newContinentCreationStart.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Count;
				remainingContinents--;
				startTerritory = FindMostEmbeddedTerritory(source);
            }

            // The loop stops only when no unassigned territory is found, so a nonzero count here
            // means the total reported by source disagrees with the territories actually assigned.
            if (remainingTerritories != 0)
                throw new Exception("ContinentCreationStart error");
		
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private Territory FindMostEmbeddedTerritory(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF source)
		{
			// Picks, among territories with no continent, the one with the fewest unassigned
			// Neighbors_CCS neighbours. Ties go to the larger average distance to unassigned
			// Neighbors neighbours on another land mass.
			Territory mostEmbeddedTerritory = null;
            // Starting at Int32.MaxValue makes the first unassigned territory win at once, since
            // any shared count is smaller.
            int mostEmbeddedSharedCount = Int32.MaxValue;
            int mostEmbeddedNotSharedCount = Int32.MaxValue;
            double mostEmbeddedDistance = 0.0;

			foreach (BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH someGridMassa in source.JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO())
			{
                foreach (TerritoryCreation someGrid in someGridMassa.HIPHOIFGIKLKIPONPLKPBFJJKFOLGMJMMNBO())
                {
					Territory nextTerritory = someGrid.HFKKFNBMJCECCCBFKPKFKLMLMEGGFHGFPAHD();
					if (nextTerritory.Continent == null)
					{
                        int sharedCount = 0;
                        int notSharedCount = 0;
                        double notSharedDistance = 0.0;

                        // The land mass index is read from the GES grid cell under the territory's
                        // centre and used to tell same-mass neighbours from cross-mass ones.
                        int landMassIndex = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES[nextTerritory.GECenter.X, nextTerritory.GECenter.Y]._index_LandMassa;
						foreach (Territory someTerritory in nextTerritory.Neighbors_CCS)
						{
                            if (someTerritory.Continent == null)
                            {
                                sharedCount++;
                            }
						}
						foreach (Territory someTerritory in nextTerritory.Neighbors)
						{
							int othermassIndex = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES [ someTerritory.GECenter.X, someTerritory.GECenter.Y ]._index_LandMassa;
                            if ((landMassIndex != othermassIndex) && (someTerritory.Continent == null))
							{
								notSharedCount++;
								// The sum is averaged only in the comparison below. A candidate
								// with no cross-mass neighbours gives 0/0 = NaN, which compares
								// false, so it never wins a tie.
								notSharedDistance += UtilGraphics.CalcDistance (nextTerritory.GECenter, someTerritory.GECenter);
							}
						}
                        // The initial best average is 0 / Int32.MaxValue = 0. Any tied candidate
                        // with a positive average distance therefore replaces the first pick.
                        if (sharedCount < mostEmbeddedSharedCount || (sharedCount == mostEmbeddedSharedCount && notSharedDistance / (double)notSharedCount > mostEmbeddedDistance / (double)mostEmbeddedNotSharedCount))
						{
                            mostEmbeddedTerritory = nextTerritory;
                            mostEmbeddedSharedCount = sharedCount;
                            mostEmbeddedNotSharedCount = notSharedCount;
                            mostEmbeddedDistance = notSharedDistance;
						}
					}
				}
			}
            return mostEmbeddedTerritory;
		}

        /// <summary>
        /// The steps must run in this order. Growth needs the frontier filled, absorption works on
        /// what growth leaves in the frontier, and conversion freezes the final member list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void BuildContinent(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
			// Adds to the frontier list AKKBFJCHHINBNCGJAFJPHPLCDLEIDNBBKBGDJ each unassigned
			// neighbour of a member that is not already a member or in the frontier. Neighbors_CCS
			// neighbours always qualify; Neighbors neighbours qualify only on a different land
			// mass.
			CollectNeighbors(creation);
			GrowContinent(creation);
			
			AbsorbSmallComponents(creation);

            ConvertToContinent(creation);
		}
        

        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void AddNeighborsOf(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation, Territory territory)
		{
            int landMassIndex = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES[territory.GECenter.X, territory.GECenter.Y]._index_LandMassa;
			foreach (Territory someTerritory in territory.Neighbors_CCS)
            {
				// The Contains checks keep the frontier free of duplicates and of current members,
				// at the cost of linear list scans.
				if (someTerritory.Continent == null && !creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains (someTerritory) && !creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Contains (someTerritory))
					creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Add (someTerritory);
            }
			foreach (Territory someTerritory in territory.Neighbors)
            {
                int otherLandMassIndex = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES[someTerritory.GECenter.X, someTerritory.GECenter.Y]._index_LandMassa;
				if (landMassIndex != otherLandMassIndex && someTerritory.Continent == null && !creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains (someTerritory) && !creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Contains (someTerritory))
					creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Add (someTerritory);
            }
		}
		
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void CollectNeighbors(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
            // Rebuilt from scratch, so the frontier reflects exactly the current members.
            creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Clear();
            foreach (Territory baseTerritory in creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ)
            {
                AddNeighborsOf(creation, baseTerritory);
            }
		} 


        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void GrowContinent(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
        {
            // The number of territories still to add is the random target minus the members
            // present, usually the one seed territory. A target of 7 therefore allows up to 6
            // additions.
            int croissanceInterdite = creation.CGCBDALDOHDINHIEMFCKKCKKNDEHDHJOMKNB - creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Count;
            // Growth stops early when the frontier runs dry, leaving the continent smaller than
            // its target.
            for (int counter = 0; (counter < croissanceInterdite) && (creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Count > 0); counter++)
            {
                // Despite the names, this keeps the frontier territory with the smallest distance
                // to any member, so growth proceeds by nearest centre.
                double mostDistance = System.Double.MaxValue;
                Territory furthestTerritory = null;
                foreach (Territory neighbor in creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ)
                {
                    foreach (Territory baseTerritory in creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ)
                    {
                        double distance = UtilGraphics.CalcDistance(neighbor.GECenter, baseTerritory.GECenter);
                        if (distance < mostDistance)
                        {
                            mostDistance = distance;
                            furthestTerritory = neighbor;
                        }
                    }
                }
                creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Add(furthestTerritory);
                creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Remove(furthestTerritory);
                // Extending the frontier right after each addition lets the next step reach
                // territories next to the new member.
                AddNeighborsOf(creation, furthestTerritory);     //find new neighbors
            }
        }     
	
        
        /// <summary>
        /// Counts members with at least one Neighbors neighbour outside the member list, whether or
        /// not that neighbour is assigned. The break counts each member once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private int CountBoundaryTerritories(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
            int count = 0;
            foreach (Territory someTerritory in creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ)
            {
                foreach (Territory otherTerritory in someTerritory.Neighbors)
                {
                    if (!creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains(otherTerritory))
                    {
                        count++;
                        break;
                    }
                }
            }
            return count;   
		}
        
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void AbsorbSmallComponents(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
            // The frontier left after growth is split into connected pockets. A pocket smaller
            // than the creation's minimum is merged into the continent, and every pocket is then
            // dropped from the frontier.
            while (creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Count > 0)
            {
                List<Territory> component = new List<Territory>();
                // CollectComponent always adds its start territory when the minimum is positive,
                // so each pass removes at least this entry and the loop terminates.
                Territory startTerritory = creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ[0];
                CollectComponent(creation, component, startTerritory);
                // Collection stops at the minimum size, so a component that reached the cap is
                // large enough to be left for a later continent.
                if (component.Count < creation.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA)
                {
                    creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.AddRange(component);
                }
                foreach (Territory componentTerritory in component)
                {
                    // A collected territory may never have been in the frontier; List.Remove then
                    // simply returns false.
                    creation.AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ.Remove(componentTerritory);
                }
            }
		}	
		
        /// <summary>
        /// Recursive depth-first walk using the same neighbour rule as AddNeighborsOf. It skips
        /// members and already collected territories.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void CollectComponent(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation, List<Territory> component, Territory territory)
		{
            // This cap bounds both the pocket size and the recursion depth.
            if (component.Count >= creation.EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA)
            {
                return;
            }
            component.Add(territory); 
            int landMassIndex = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES [ territory.GECenter.X, territory.GECenter.Y ]._index_LandMassa;
            foreach (Territory t1 in territory.Neighbors_CCS)
            {
                if (t1.Continent == null && !creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains(t1) && !component.Contains(t1))
                {
                    CollectComponent(creation, component, t1);
                }
            }

            foreach (Territory t2 in territory.Neighbors)
            {
                int otherLandMassIndex = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES[t2.GECenter.X, t2.GECenter.Y]._index_LandMassa;
				if (landMassIndex != otherLandMassIndex && t2.Continent == null && !creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains (t2) && !component.Contains (t2))
                {
                    CollectComponent(creation, component, t2);
                }
            }
		}
		
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void CollectBoundary(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
            // Refills the boundary list AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH with members that
            // touch, via Neighbors, an unassigned non-member.
            creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH.Clear();
            foreach (Territory baseTerritory in creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ)
            {
                foreach (Territory someTerritory in baseTerritory.Neighbors)
                {
                    if(someTerritory.Continent == null && !creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains(someTerritory))
                    {
                        creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH.Add(baseTerritory);
                        break;
                    }
                }
            }
		} 
		
        /// <summary>
        /// Removes members until the count is back down to the target, stopping early if the
        /// boundary list empties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void ShrinkContinent(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
            for (int counter = (creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Count - creation.CGCBDALDOHDINHIEMFCKKCKKNDEHDHJOMKNB); (counter > 0) && (creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH.Count > 0); counter--)
            {
                int leastCount = int.MaxValue;
                Territory leastTerritory = null;
                // Each candidate is removed on trial and the members' boundary is counted; the
                // removal that leaves the fewest boundary members is kept. Each trial restores the
                // candidate, appending it at the end of the member list.
                foreach (Territory boundaryTerritory in creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH)
                {
                    creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Remove(boundaryTerritory);
                    int hited = CountBoundaryTerritories(creation);
                    if(hited < leastCount)
                    {
                        leastCount = hited;
                        leastTerritory = boundaryTerritory;
                    }
                    creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Add(boundaryTerritory); 
                }
                creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Remove(leastTerritory);
                creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH.Remove(leastTerritory);
                // Members next to the removed territory become exposed, so they are added to the
                // boundary list for the following rounds.
                foreach (Territory neighbor in leastTerritory.Neighbors)
                {
                    if (creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Contains(neighbor) && !creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH.Contains(neighbor))
						creation.AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH.Add(neighbor);
                }
            }
		}
		
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void ConvertToContinent(FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK creation)
		{
            // The new continent's index comes from the container's index generator, so the index
            // is requested from the shared container rather than counted here.
            Continent c = new Continent(this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IndexGenerator.RequestIndex(typeof(Continent)), EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF);
            this.OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC.Add(c);
            creation.PEJGIENCKFKNHODOIDPNKBPEHCLABAOLKOAF(c);
            // The creation record is kept in a list and keyed by its continent in
            // LLJNHNLFMBKKGLLJLDJEPGCNHFEBDNGLNGOH, so later code can map a continent back to the
            // record it was built from.
            OAHBNNIIGIOEAPCDKGAEGMPIBCJJOAECMLDA.Add(creation);
            LLJNHNLFMBKKGLLJLDJEPGCNHFEBDNGLNGOH.Add(c, creation);
            foreach (Territory someTerritory in creation.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ)
            {
                // These are the only calls that tie member territories to c. The loop in
                // CreateContinents moves on only if Continent is set by them, since the search
                // skips assigned territories.
                someTerritory.DKPEFEFOFAGNIPKFGBMMDPHDHOFAFLNCNMMD(c);
                c.DHGCELFKLKDFFOILHAKEFHMLHHBCFIMEPICF(someTerritory);
            }
		}

        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void ConnectContinents()
        {
            ConnectAllContinents();


            if (this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.CrossMapBoundary)
            {
                Random rand = GNBPCJCFIFDPFOPGGGLPFLECIJHAFBKMIECD();
                // Random.Next(1, 3) yields 1 or 2, the number of cross-edge links attempted.
                ConnectAcrossBoundary(rand.Next(1, 3));
            }
        }
		
        
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void ConnectAllContinents()
        {
            // Each pass fills these lists with the continents reachable from the first continent
            // and the rest. A new link is then chosen between a curve of the reachable group and a
            // curve of the rest.
            ArrayList handledContinents = new ArrayList();
            ArrayList unhandledContinents = new ArrayList();
            // Holds every pair already linked, in both orientations, so the check on (dest,
            // source) below is equivalent to checking (source, dest).
            SourceDestCombiCache combiCloseBy = new SourceDestCombiCache();
            
            //target: all continents must be closed.
			while(!allConnected_LotsaVerbose(handledContinents, unhandledContinents))
            {
				SourceDestCombiList allPossibleCombis = SourceDestCombiList.CreateOrGetFromCache(10);
				
				for(int holderIndex = 0; holderIndex < handledContinents.Count; holderIndex++)
				{
					Continent knownContinent = (Continent)handledContinents[holderIndex];
					// Candidates cover every closed curve of every territory on both sides, so
					// each pass costs the product of the two groups' curve counts.
					foreach (Territory location_cur in knownContinent.Territories)
                    {
						foreach (ClosedCurve locationSource in location_cur.ClosedCurves)
						{
                            //possible target.
							for(int checkingIndex = 0; checkingIndex < unhandledContinents.Count; checkingIndex++)
							{
								Continent otherContinent = (Continent)unhandledContinents[checkingIndex];
								
								foreach (Territory location_check in otherContinent.Territories)
								{
									foreach (ClosedCurve locationDest in location_check.ClosedCurves)
									{
										if (!combiCloseBy.Contains(locationDest.Index, locationSource.Index))
										{
											SourceDestCombi possibleCombi = SourceDestCombi.CreateOrGetFromCache();
											possibleCombi._source = locationSource.Index;
											possibleCombi._dest = locationDest.Index;
											
											allPossibleCombis.Add(possibleCombi);
                                		}
									}
								}
							}
							
						}
					}
				}
				
				// With the comparer set to ascending, candidates are sorted before the best one is
				// picked.
				DGKAPJCPLPOJDMGJIBOOPEBFEOJOCMKDEKOG.Descending = false;
				allPossibleCombis.Sort(DGKAPJCPLPOJDMGJIBOOPEBFEOJOCMKDEKOG);
				
				ClosedCurve bestSource = null;
				ClosedCurve bestDest = null;
                int bestDistance = Int32.MaxValue;
				bool destIsSource = false;
				
				for (int combiCounter = 0; combiCounter < allPossibleCombis.Count; combiCounter++)
				{
					SourceDestCombi bestCombi = allPossibleCombis[combiCounter];
					if (!combiCloseBy.Contains(bestCombi._source, bestCombi._dest))
					{
						ClosedCurve closedCurve_source = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.GetClosedCurve(bestCombi._source);
						ClosedCurve closedCurve_dest = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.GetClosedCurve(bestCombi._dest);
						
						bool isSource;
						bool isAdj;
						int distance;

                        // The current best distance is passed in, and a candidate is taken only
                        // when the call returns true and its distance is strictly smaller. Among
                        // equal distances the first one wins.
                        if (HJIDIIIAOHBEKOGBJPHKDCBGHJHKLCFIDHON(closedCurve_source, closedCurve_dest, bestDistance, out isSource, out isAdj, out distance))                            
						{
                            if (distance < bestDistance)
							{
								bestSource = closedCurve_source;
								bestDest = closedCurve_dest;
								bestDistance = distance;
								destIsSource = isSource;
							}
						}
					}
				}
				
				// Both orientations are recorded so the pair is skipped whichever side it appears
				// on in later passes.
				combiCloseBy.Add(bestSource.Index, bestDest.Index);
				combiCloseBy.Add(bestDest.Index, bestSource.Index);
				KCPDMCKADIGKCAFBKCBMBABOOGAKGHEFEEJD(bestSource, bestDest, destIsSource);
				
				// The pooled candidate list is returned each pass and a fresh one is taken at the
				// top of the next pass.
				allPossibleCombis.ReturnToCache();
			}
            
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private bool allConnected_LotsaVerbose(ArrayList connected, ArrayList notConnected)
        {
            int i, j;
            // Both lists are emptied and rebuilt on each call, so their contents come only from
            // this check.
            connected.Clear();
            notConnected.Clear();

            for (i = 0; i < OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC.Count; i++)
            {
                Continent c = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[i];
                // Called on each continent before the traversal reads Neighbors.
                c.NBNNFPGCDHJENGANDFGIPLHMEGBPCPGMINLJ();
            }

            // The first continent is the fixed root of reachability. Connected means reachable
            // from it through Neighbors.
            Continent startContinents = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[0];

            CollectConnectedContinents(connected, startContinents);
            // Everything not reached goes into the unconnected list, giving ConnectAllContinents
            // its two sides. ArrayList.Contains makes this quadratic in the continent count.
            if (connected.Count < OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC.Count)
            {
                for (j = 0; j < OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC.Count; j++)
                {
                    Continent c = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[j];
                    if (!connected.Contains(c))
                    {
                        notConnected.Add(c);
                    }
                }

                return false;
            }

            return true;
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)] 
		private void CollectConnectedContinents(ArrayList visited, Continent continent)
		{
            // Marking a continent before recursing prevents cycles in the neighbour graph from
            // looping forever.
            visited.Add(continent);
            foreach (Continent c in continent.Neighbors)
            {
                if (!visited.Contains(c))
                {
                    CollectConnectedContinents(visited, c);
                }
            }
		}

        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void ConnectAcrossBoundary(int closedCurveAmount)
        {
            SourceDestCombiCache cornerDone = new SourceDestCombiCache();

            //only use closed curves from combination checker that are close to borders.
            SourceDestCombiList allPossibleCombis = SourceDestCombiList.CreateOrGetFromCache(10);
            // Candidates pair curves in the left quarter with curves in the right quarter. For a
            // grid width of 200, sources have X <= 50 and destinations X >= 150.
            int xLimitForMaxMin = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X / 4;
            int xLimitForMinMax = (this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X * 3) / 4;

            foreach (ClosedCurve checkCircum in this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.PCABOLPDMCEFDPILHMEBPMMBCEEKMALPELFC())
            {
                if (checkCircum.GECenter.X <= xLimitForMaxMin)
                {
                    foreach (ClosedCurve subCheck in this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.PCABOLPDMCEFDPILHMEBPMMBCEEKMALPELFC())
                    {
                        if (subCheck.GECenter.X >= xLimitForMinMax)
                        {
                            SourceDestCombi combi = SourceDestCombi.CreateOrGetFromCache();
                            combi._source = checkCircum.Index;
                            combi._dest = subCheck.Index;
                            allPossibleCombis.Add(combi);
                        }
                    }
                }
            }

            // This list is sorted descending, unlike the ascending sort in ConnectAllContinents,
            // and is built and sorted once for all rounds.
            DGKAPJCPLPOJDMGJIBOOPEBFEOJOCMKDEKOG.Descending = true;
            allPossibleCombis.Sort (DGKAPJCPLPOJDMGJIBOOPEBFEOJOCMKDEKOG);

            while (closedCurveAmount > 0)
            {
                closedCurveAmount--;
                // limit counts only candidates that pass the isSource and not-adjacent test. Each
                // round considers at most 4 such candidates in sorted order and keeps the closest
                // of them.
                int limit = 0;
                int maxTodo = 4;
                ClosedCurve bestSource = null;
                ClosedCurve bestDest = null;
                int bestDistance = Int32.MaxValue;
                bool bestDestIsSource = false;
                for (int combiCounter = 0; (combiCounter < allPossibleCombis.Count) && (limit < maxTodo); combiCounter++)
                {
                    SourceDestCombi bestCombi = allPossibleCombis[combiCounter];
                    if (!cornerDone.Contains(bestCombi._source, bestCombi._dest))
                    {
                        ClosedCurve closedCurve_source = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.GetClosedCurve(bestCombi._source);
                        ClosedCurve closedCurve_dest = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.GetClosedCurve(bestCombi._dest);

                        bool isSource;
                        bool isAdj;
                        int distance;
                        if (HJIDIIIAOHBEKOGBJPHKDCBGHJHKLCFIDHON(closedCurve_source, closedCurve_dest, bestDistance, out isSource, out isAdj, out distance))
                        {
                            if (isSource && !isAdj)
                            {
                                limit++;
                                if (distance < bestDistance)
                                {
                                    bestSource = closedCurve_source;
                                    bestDest = closedCurve_dest;
                                    bestDistance = distance;
                                    bestDestIsSource = isSource;
                                }
                            }
                        }
                    }
                }

                // If no candidate qualifies, the round creates no link but still uses up one of
                // the requested links.
                if (bestSource != null)
                {
                    // Marking both orientations keeps later rounds from repeating the same link.
                    cornerDone.Add(bestSource.Index, bestDest.Index);
                    cornerDone.Add(bestDest.Index, bestSource.Index);
                    KCPDMCKADIGKCAFBKCBMBABOOGAKGHEFEEJD(bestSource, bestDest, bestDestIsSource);
                }
            }

            allPossibleCombis.ReturnToCache();
        }
     
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private void AssignTerritoryNames()
        {
            for (int i = 0; i < OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC.Count; i++)
            {
                Continent c = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[i];
                // The counter restarts at 1 for each continent, so numbers are unique only within
                // a continent.
                int o = 1;

                // The prefix is at most the first three characters of the continent's full name. A
                // continent named "Norland" numbers its territories "Nor1", "Nor2", and so on, in
                // Territories order.
                string cPrefix = c.FullName.Substring(0, c.FullName.Length > 3 ? 3 : c.FullName.Length);
                string keyLetter = c.FullName.Substring(0, c.FullName.Length > 1 ? 1 : c.FullName.Length);

                foreach (Territory p in c.Territories)
                {
                    p.BGBHAHLBAPNMJLPOMNFFHFJHNMBGMDLFKAMC(cPrefix + o.ToString());
                    o++;
                }
            }
        }
    }
}
