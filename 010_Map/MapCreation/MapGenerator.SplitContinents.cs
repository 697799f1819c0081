/*
 * Splits land masses into territories and then builds each territory's border geometry. For each
 * mass group, a territory count is spread over the group's parts in proportion to their mass. Each
 * part is then cut into territories grown one at a time from an unclaimed seed, taking frontier
 * elements until a target mass is reached and then absorbing small unclaimed pockets.
 * LEJECLNMGFHJLKAOFNEPBBIIFAJJMFGEBKDD registers each result as a Territory with per-GEMassa
 * element, segment and curve dictionaries. The parameterless HMIDLHEAKNBJEACONIMPDBFDKONJIPOBEFLK
 * reads those dictionaries to find border edges, chain them into OpenCurve objects and assemble
 * ClosedCurve outlines.
 */
namespace Belmebex.Map.MapCreation
{
    using global::System;
    using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Runtime.CompilerServices;

    internal partial class MapGenerator
    {
        /// <summary>
        /// Spreads the group's territory count over its parts in proportion to part mass, storing
        /// each share with HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK and reading it back with
        /// LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM. Parts are sorted first with
        /// IKIGLBKEHDOGIOIDAKPJKAHODCGNAJPNBCKN. Example: group mass 100, count 5, first part mass
        /// 40: 40/100*5 = 2. If NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH is 25, then 40/2 = 20 is below
        /// 25, so the share drops to 40/25 = 1, leaving mass 60 and count 4 for the remaining
        /// parts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void INNBDJKBJILNNGIKLNKJNNEDGILFOAODGGOJ(
            IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF massGroup)
        {
            // Running totals. Each part's mass and share are subtracted as it is handled, so later
            // parts are divided against what is left and earlier rounding is absorbed by the
            // following parts.
            int remainingMass = massGroup.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                .FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
            int remainingCount = massGroup.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM();
            massGroup.JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO()
                .Sort(new Comparison<
                    BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH>(
                    this.IKIGLBKEHDOGIOIDAKPJKAHODCGNAJPNBCKN));
            foreach (BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH part in massGroup
                .JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO())
            {
                // The float cast keeps the ratio fractional. Math.Round uses midpoint-to-even
                // rounding by default, so a share of 2.5 becomes 2.
                part.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(
                    (int)Math.Round((float)part.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI().FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() / remainingMass * remainingCount));
                // Every part gets at least one territory, which also keeps the divisor in the next
                // check from being zero.
                if (part.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() < 1)
                {
                    part.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(1);
                }

                // Integer division. If mass per territory would fall under
                // NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH, the share is cut to the number of
                // territories of that size the part can hold.
                if (part.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                        .FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() /
                    part.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() <
                    this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
                {
                    part.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(
                        part.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                            .FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() /
                        this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH);
                }

                // A part lighter than NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH gets 0 from the
                // division above and is raised back to one here.
                if (part.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() < 1)
                {
                    part.HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(1);
                }

                remainingMass -= part.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                    .FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
                remainingCount -= part.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM();
            }

            // After every part has been visited, the subtracted part masses must add up to the
            // group total. Any difference stops generation with an exception.
            if (remainingMass != 0)
            {
                throw new Exception("TerritoryMassasSetCountTerr error");
            }
        }

        /// <summary>
        /// Runs the territory split, then derives border geometry in three passes over
        /// GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ: border Lijnstuk segments per territory and
        /// GEMassa, then OpenCurve chains built from those segments, then ClosedCurve outlines
        /// built from the chains. Each pass indexes the per-territory dictionaries created during
        /// the split, so the split must finish first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HMIDLHEAKNBJEACONIMPDBFDKONJIPOBEFLK()
        {
            foreach (IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF massGroup in this
                .ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG)
            {
                foreach (BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH part in massGroup
                    .JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO())
                {
                    // Grows this part's territories. Each new Territory is added to
                    // GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ, and its entries in the three per-mass
                    // dictionaries are read by the passes below.
                    this.HMIDLHEAKNBJEACONIMPDBFDKONJIPOBEFLK(part);
                }
            }

            // First pass: a side of a grid element counts as a border when the cell across it is
            // off the grid, water, or in another territory.
            for (int territoryIndex = 0; territoryIndex < this
                     .GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Count; territoryIndex++)
            {
                Belmebex.Map.Territory territory = this
                    .GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[territoryIndex];
                // Only the GEMassa keys recorded for this territory in
                // JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB are visited. The same keys are then used to
                // index PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO.
                foreach (GEMassa mass in this
                    .JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory].Keys)
                {
                    Belmebex.GlobalUtil.FastArrayList_IIndex elements = this
                        .JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory][mass];
                    for (int elementCount = elements.Count, i = 0; i < elementCount; i++)
                    {
                        Belmebex.Map.GridElement element = (Belmebex.Map.GridElement)elements[i];
                        // Every value of KijkRichtingType is tried, so each side of the element is
                        // checked once.
                        foreach (Belmebex.Map.KijkRichtingType direction in Enum
                            .GetValues(typeof(Belmebex.Map.KijkRichtingType)))
                        {
                            // The step to the neighbour is looked up by both the element's _offset
                            // and the direction, so one direction can give different deltas for
                            // different elements.
                            Point delta = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                .GECalculator.XYpairsdeltaafstand1[element._offset, (int)direction];
                            int neighbourX = element._coordinaatGrid.X + delta.X;
                            int neighbourY = element._coordinaatGrid.Y + delta.Y;
                            Belmebex.Map.GridElement neighbour = null;
                            // A coordinate outside GridGrootte leaves neighbour null, so sides on
                            // the grid edge become borders.
                            if (neighbourX >= 0 &&
                                neighbourX < this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                    .GridGrootte.X && neighbourY >= 0 && neighbourY < this
                                    .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte
                                    .Y)
                            {
                                neighbour = this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[neighbourX, neighbourY];
                            }

                            if (neighbour == null ||
                                neighbour._landscape ==
                                Belmebex.Map.Landscape.Water || neighbour._territory != element
                                    ._territory)
                            {
                                // GetLijnstukCoord gives both endpoints of the edge. The segment
                                // is looked up by those endpoints before a new one is created, so
                                // an edge that is already known is reused rather than duplicated.
                                Point[] coords = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                    .GECalculator.GetLijnstukCoord(element._coordinaatGrid, direction);
                                Belmebex.Map.Lijnstuk segment =
                                    (Belmebex.Map.Lijnstuk)this
                                        .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                        .MapObjectContainer.GetLijnstuk(coords[0], coords[1],
                                            typeof(Belmebex.Map.Lijnstuk));
                                if (segment == null)
                                {
                                    segment = new Belmebex.Map.Lijnstuk(this
                                        .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                        .MapObjectContainer.IndexGenerator
                                        .RequestIndex(typeof(Belmebex.Map.Lijnstuk)),
                                        coords[0], coords[1], this
                                            .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                            .MapObjectContainer);
                                }

                                // Within one territory and GEMassa, each edge must be found only
                                // once; finding it again throws.
                                if (this.PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO[territory][mass]
                                    .Contains(segment))
                                {
                                    throw new Exception("TerritoryCreationStart error : ls bestaat");
                                }

                                this.PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO[territory][mass].Add(segment);
                            }
                        }
                    }
                }
            }

            // Second pass: each segment not yet on a curve is fed to OpenCurveCreation. Every
            // segment that creation returns is put on one new OpenCurve.
            for (int territoryIndex = 0; territoryIndex < this
                     .GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Count; territoryIndex++)
            {
                Belmebex.Map.Territory territory = this
                    .GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[territoryIndex];
                foreach (GEMassa mass in this
                    .JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory].Keys)
                {
                    List<Belmebex.Map.Lijnstuk> segments = this
                        .PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO[territory][mass];
                    for (int i = 0; i < segments.Count; i++)
                    {
                        Belmebex.Map.Lijnstuk segment = segments[i];
                        if (segment.OpenCurve == null)
                        {
                            Belmebex.Map.OpenCurveCreation curveCreation = Belmebex.Map
                                .OpenCurveCreation.Create(this
                                    .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                    .MapObjectContainer, segment);
                            Belmebex.Map.OpenCurve openCurve = new Belmebex.Map.OpenCurve(this
                                .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer
                                .IndexGenerator.RequestIndex(typeof(Belmebex.Map.OpenCurve)),
                                this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                    .MapObjectContainer, Belmebex.Map.CreatedByType
                                    .Code_Initial, this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF);
                            foreach (Belmebex.Map.Lijnstuk piece in curveCreation.Lijnstukken)
                            {
                                openCurve.AddLijnstuk(piece);
                                // This back-reference makes the null check above false for the
                                // rest of the chain, so later segments of the same chain do not
                                // start another curve.
                                piece.OpenCurve_Internal = openCurve;
                            }
                        }

                        // A curve reached through several of its segments is listed only once per
                        // territory and GEMassa.
                        if (!this.FDILDMOOJPPPGGMKJMOAKPNHGBHKOGLCMGDL[territory][mass]
                            .Contains((Belmebex.Map.OpenCurve)segment.OpenCurve))
                        {
                            this.FDILDMOOJPPPGGMKJMOAKPNHGBHKOGLCMGDL[territory][mass]
                                .Add((Belmebex.Map.OpenCurve)segment.OpenCurve);
                        }
                    }
                }
            }

            // Third pass: PJBDAMLIHOEIOIGAHHCOFBEKNCLIOHBFKCEJ returns ClosedCurveCreation
            // entries. They are walked from last to first so every curve above index 0 exists
            // before entry 0 is built and can be listed among entry 0's enclosed curves.
            for (int territoryIndex = 0; territoryIndex < this
                     .GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Count; territoryIndex++)
            {
                Belmebex.Map.Territory territory = this
                    .GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[territoryIndex];
                foreach (GEMassa mass in this
                    .JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory].Keys)
                {
                    System.Collections.ArrayList curveCreations =
                        this.PJBDAMLIHOEIOIGAHHCOFBEKNCLIOHBFKCEJ(territory, mass);
                    System.Collections.ArrayList enclosedCurves =
                        new System.Collections.ArrayList();
                    for (int i = curveCreations.Count - 1; i >= 0; i--)
                    {
                        Belmebex.Map.ClosedCurveCreation creation =
                            (Belmebex.Map.ClosedCurveCreation)curveCreations[i];
                        Belmebex.Map.ClosedCurve closedCurve = null;
                        // Entries above index 0 become outlines with no territory and are passed
                        // Landscape.Water through BCKFOALBFJPKLGPKELNIOCMKNBKKGJAIIKAI. Entry 0
                        // becomes the outline carrying territory.Index.
                        if (i > 0)
                        {
                            // int.MinValue is passed as the territory index, and again as the
                            // enclosing index when EnclosingClosedCurve is null.
                            closedCurve = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                .KELBPLJIGKOMLGLJBDCJBGBMBGDOPDKIJPPP(this
                                        .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer
                                        .IndexGenerator
                                        .RequestIndex(typeof(Belmebex.Map.ClosedCurve)),
                                    Belmebex.Map.MapObject.MapObjectsToInts(creation
                                        .OpenCurves), int.MinValue,
                                    Belmebex.Map.MapObject
                                        .MapObjectsToInts(creation.EnclosedClosedCurves),
                                    creation.EnclosingClosedCurve == null
                                        ? int.MinValue
                                        : creation.EnclosingClosedCurve.Index);
                            closedCurve.BCKFOALBFJPKLGPKELNIOCMKNBKKGJAIIKAI(
                                Belmebex.Map.Landscape.Water);
                            enclosedCurves.Add(closedCurve);
                        }
                        else
                        {
                            // Entry 0's outline lists its own enclosed curves plus every curve
                            // built for the higher entries. MapObjectsToInts turns all of them
                            // into indices.
                            enclosedCurves.AddRange(creation.EnclosedClosedCurves);
                            closedCurve = this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                                .KELBPLJIGKOMLGLJBDCJBGBMBGDOPDKIJPPP(this
                                        .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer
                                        .IndexGenerator
                                        .RequestIndex(typeof(Belmebex.Map.ClosedCurve)),
                                    Belmebex.Map.MapObject.MapObjectsToInts(creation
                                        .OpenCurves), territory.Index,
                                    Belmebex.Map.MapObject.MapObjectsToInts(enclosedCurves), creation
                                            .EnclosingClosedCurve == null
                                        ? int.MinValue
                                        : creation.EnclosingClosedCurve.Index);
                            // The point list from JJIMKOKNLBFDPGDLCLDKELHFKEBLKFJFADFE is handed
                            // to the new curve, and each grid cell at those points gets
                            // _closedCurve set to that curve.
                            closedCurve.ADFMPPEHFGCIBFDFMBDCJLEDPKADNOJPIBDH(creation
                                .JJIMKOKNLBFDPGDLCLDKELHFKEBLKFJFADFE());
                            for (int j = 0; j < creation
                                     .JJIMKOKNLBFDPGDLCLDKELHFKEBLKFJFADFE().Count; j++)
                            {
                                Point point = creation.JJIMKOKNLBFDPGDLCLDKELHFKEBLKFJFADFE()[j];
                                this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[point.X, point.Y]
                                    ._closedCurve = closedCurve;
                            }
                        }

                        // Each creation is removed once its curve has been built, whichever branch
                        // ran.
                        creation.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Cuts one part into its LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM territories, growing each
        /// from an unclaimed seed until it reaches a target mass. The target is recomputed after
        /// every territory from the mass and count still left, so the last territory aims at
        /// whatever remains.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HMIDLHEAKNBJEACONIMPDBFDKONJIPOBEFLK(
            BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH part)
        {
            int remainingMass = part.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                .FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
            int remainingCount = part.LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM();
            foreach (GEMassa mass in part
                .GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                .GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI())
            {
                for (int i = 0; i < mass.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM
                             .Count; i++)
                {
                    Belmebex.Map.GridElement element =
                        (Belmebex.Map.GridElement)mass.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[i];
                    // Each element's _sortVal is set to its number of territory neighbours. This
                    // is done for every element of the part before any seed is searched for.
                    element._sortVal = element._territoryNeighbors.Count;
                }
            }

            foreach (GEMassa mass in part
                .GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI()
                .GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI())
            {
                int elementCount = mass.FDDECOKFNLIALNPBCBFCBPFJGLBHEGKLCHHF();
                // The loop ends only when remainingMass is exactly 0. That total is shared by all
                // GEMassa of the part, so once it reaches 0 the loops for later masses do nothing.
                while (remainingMass != 0)
                {
                    mass.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM.Sort(this.JJFHOJCFELCAAKJDHGBGMDCJFOLPDEECNEPA);
                    Belmebex.Map.GridElement seed = null;
                    // The seed is the first element without a territory among the first
                    // FDDECOKFNLIALNPBCBFCBPFJGLBHEGKLCHHF entries of
                    // EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ, checked after the sort above.
                    for (int i = 0; i < elementCount; i++)
                    {
                        if (((Belmebex.Map.GridElement)mass.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ()[i])
                            ._territory == null)
                        {
                            seed = (Belmebex.Map.GridElement)mass.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ()[i];
                            break;
                        }
                    }

                    // When the count is used up but mass remains, the count is held at one, so the
                    // next territory targets all the remaining mass.
                    if (remainingCount == 0)
                    {
                        remainingCount = 1;
                    }

                    // The target starts as an even share. If that would leave the other
                    // territories below NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH on average, it is
                    // lowered to remainingMass minus that threshold times (remainingCount - 1),
                    // then raised back to at least the threshold. Example with threshold 34: mass
                    // 100 and count 3 give 33; (100-33)/2 = 33 is below 34, so the target becomes
                    // 100 - 68 = 32, and the floor lifts it to 34.
                    int targetMass = remainingMass / remainingCount;
                    if (remainingCount > 1 && (remainingMass - targetMass) / (remainingCount - 1) <
                        this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
                    {
                        targetMass = -(this
                                   .NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH *
                               (remainingCount - 1) - remainingMass);
                    }

                    if (targetMass < this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
                    {
                        targetMass = this.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH;
                    }

                    // Order matters. The seed is marked and added first, because
                    // MMMGJEPEIKGNLBCELKNGGPHLNOICEINGHPJH builds the frontier from the creation's
                    // elements. Growth and pocket absorption both use that frontier, and the last
                    // call turns the result into a Territory.
                    TerritoryCreation creation =
                        new TerritoryCreation(this
                            .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF);
                    part.HIPHOIFGIKLKIPONPLKPBFJJKFOLGMJMMNBO().Add(creation);
                    seed._territoryCreation = creation;
                    creation.GJDHHOOKIMNJJJKJOILHOFHMBIMODNJCPFDB(part);
                    creation.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH = this
                        .NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH;
                    creation.IJPLKCFCJKAADJEAJPHKEFFGGMMPHFLBFPOI = targetMass;
                    creation.JAIDCLEIONNPAGANCFICHOMENBEFCAJOEAIP(seed);
                    this.MMMGJEPEIKGNLBCELKNGGPHLNOICEINGHPJH(creation);
                    this.BDJKLILEEBAHDJMLGPKPDGBNJAIKDNPHCPFK(creation);
                    this.LLPIAIPHKGPDJDMCMLPGHICHGHLPCJCCAMJJ(creation);
                    this.LEJECLNMGFHJLKAOFNEPBBIIFAJJMFGEBKDD(creation);
                    // The mass the territory actually reached is subtracted, not the target, so
                    // overshoot or blocked growth shifts the following targets.
                    remainingMass -= creation.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
                    remainingCount--;
                }
            }
        }

        /// <summary>
        /// Rebuilds the frontier OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN from scratch. It holds every
        /// territory neighbour of the creation's elements that no creation has claimed yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MMMGJEPEIKGNLBCELKNGGPHLNOICEINGHPJH(
            TerritoryCreation creation)
        {
            creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Clear();
            for (int i = 0; i < creation.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ().Count; i++)
            {
                Belmebex.Map.GridElement element =
                    (Belmebex.Map.GridElement)creation.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ()[i];
                for (int j = 0; j < element._territoryNeighbors.Count; j++)
                {
                    Belmebex.Map.GridElement neighbour =
                        (Belmebex.Map.GridElement)element._territoryNeighbors[j];
                    // The Contains check keeps each element in the frontier only once, at the cost
                    // of a linear scan per neighbour.
                    if (neighbour._territoryCreation == null && !creation
                        .OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Contains(neighbour))
                    {
                        creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Add(neighbour);
                    }
                }
            }
        }

        /// <summary>
        /// Grows the creation one element at a time until its mass
        /// FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG reaches the target
        /// IJPLKCFCJKAADJEAJPHKEFFGGMMPHFLBFPOI or the frontier empties. It can therefore stop
        /// below target, or pass the target by the mass of the last element taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BDJKLILEEBAHDJMLGPKPDGBNJAIKDNPHCPFK(
            TerritoryCreation creation)
        {
            while (creation.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() <
                   creation.IJPLKCFCJKAADJEAJPHKEFFGGMMPHFLBFPOI &&
                   creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Count > 0)
            {
                // The frontier is re-sorted with MLCMHBEHAOGBDALBBBEELBKNFJNPJJHBNLAE on every
                // step because new neighbours are appended each time. The element sorted last is
                // the one taken.
                creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Sort(
                    this.MLCMHBEHAOGBDALBBBEELBKNFJNPJJHBNLAE);
                Belmebex.Map.GridElement element =
                    (Belmebex.Map.GridElement)creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN[
                        creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Count - 1];
                creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.RemoveAt(
                    creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Count - 1);
                creation.JAIDCLEIONNPAGANCFICHOMENBEFCAJOEAIP(element);
                // Setting _territoryCreation keeps this element out of every later frontier and
                // flood fill.
                element._territoryCreation = creation;
                // Unclaimed neighbours exposed by the new element join the frontier, so growth can
                // continue outward.
                for (int i = 0; i < element._territoryNeighbors.Count; i++)
                {
                    Belmebex.Map.GridElement neighbour =
                        (Belmebex.Map.GridElement)element._territoryNeighbors[i];
                    if (neighbour._territoryCreation == null &&
                        !creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Contains(neighbour))
                    {
                        creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Add(neighbour);
                    }
                }
            }
        }

        /// <summary>
        /// Absorbs small unclaimed pockets next to the creation. Each pass flood-fills from the
        /// first frontier element, and a cluster whose summed _plainType_WeightFactor is under
        /// NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH is added to the creation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LLPIAIPHKGPDJDMCMLPGHICHGHLPCJCCAMJJ(
            TerritoryCreation creation)
        {
            while (creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Count > 0)
            {
                // PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH is one shared scratch list, cleared before
                // each fill.
                this.PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH.Clear();
                Belmebex.Map.GridElement start =
                    (Belmebex.Map.GridElement)creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN[0];
                this.FDCMOAAHNLHCMAJCKHJLECOCPEIEHLOOHLIB(creation,
                    this.PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH, start);
                int weight = 0;
                for (int i = 0; i < this.PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH.Count; i++)
                {
                    weight += ((Belmebex.Map.GridElement)this
                            .PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH[i])
                        ._plainType_WeightFactor;
                }

                // Example with threshold 5: a pocket of three elements, each with weight factor 1,
                // sums to 3 and is absorbed. A cluster capped at five elements of weight 1 sums to
                // 5 and stays unclaimed.
                if (weight < creation.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
                {
                    for (int i = 0; i < this.PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH
                                 .Count; i++)
                    {
                        Belmebex.Map.GridElement element =
                            (Belmebex.Map.GridElement)this.PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH[
                                i];
                        creation.JAIDCLEIONNPAGANCFICHOMENBEFCAJOEAIP(element);
                        element._territoryCreation = creation;
                    }
                }

                creation.OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN.Remove(this
                    .PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH);
            }
        }

        /// <summary>
        /// Depth-first flood fill through DPMMJKEPOFAICAGIPKOMGBGMFBBDBBOACCLH neighbours that have
        /// no _territoryCreation, collecting them into cluster. Filling stops once the cluster
        /// holds NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH elements, which bounds both the cluster size
        /// and the recursion depth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FDCMOAAHNLHCMAJCKHJLECOCPEIEHLOOHLIB(
            TerritoryCreation creation,
            Belmebex.GlobalUtil.FastArrayList_IIndex cluster,
            Belmebex.Map.GridElement element)
        {
            // The cap is checked before adding, so the cluster can reach exactly the threshold
            // count but not exceed it.
            if (cluster.Count >= creation.NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH)
            {
                return;
            }

            cluster.Add(element);
            for (int i = 0; i < element.DPMMJKEPOFAICAGIPKOMGBGMFBBDBBOACCLH().Count; i++)
            {
                Belmebex.Map.GridElement neighbour =
                    (Belmebex.Map.GridElement)element.DPMMJKEPOFAICAGIPKOMGBGMFBBDBBOACCLH()[i];
                if (neighbour._territoryCreation == null && !cluster.Contains(neighbour))
                {
                    this.FDCMOAAHNLHCMAJCKHJLECOCPEIEHLOOHLIB(creation, cluster, neighbour);
                }
            }
        }

        /// <summary>
        /// Turns a finished creation into a new indexed Territory. The Territory is added to
        /// GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ, linked both ways with the creation, and given
        /// empty dictionaries in the three per-mass maps. Each element is then filed under its
        /// _gesMassa and has _territory set, which also stops it being chosen as a later seed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LEJECLNMGFHJLKAOFNEPBBIIFAJJMFGEBKDD(
            TerritoryCreation creation)
        {
            Belmebex.Map.Territory territory = new Belmebex.Map.Territory(this
                .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                .MapObjectContainer.IndexGenerator.RequestIndex(typeof(Belmebex.Map.Territory)),
                this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF);
            this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ.Add(territory);
            creation.OEMIHLDAFCDADHEOLBIKHMJBJDEKHGKEGMIF(territory);
            this.OIBLFOCGMADPKGIHAENANKFBCCFNLPNJPAFH.Add(territory, creation);
            this.JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB.Add(territory,
                new Dictionary<GEMassa,
                    Belmebex.GlobalUtil.FastArrayList_IIndex>());
            this.PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO.Add(territory,
                new Dictionary<GEMassa,
                    List<Belmebex.Map.Lijnstuk>>());
            this.FDILDMOOJPPPGGMKJMOAKPNHGBHKOGLCMGDL.Add(territory,
                new Dictionary<GEMassa,
                    List<Belmebex.Map.OpenCurve>>());
            for (int i = 0; i < creation.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ().Count; i++)
            {
                Belmebex.Map.GridElement element =
                    (Belmebex.Map.GridElement)creation.EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ()[i];
                // The three per-mass entries are created together, because the border passes index
                // PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO and FDILDMOOJPPPGGMKJMOAKPNHGBHKOGLCMGDL
                // with the keys of JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB.
                if (!this.JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory]
                    .ContainsKey(element._gesMassa))
                {
                    this.JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory].Add(element._gesMassa,
                        new Belmebex.GlobalUtil.FastArrayList_IIndex());
                    this.PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO[territory].Add(element._gesMassa,
                        new List<Belmebex.Map.Lijnstuk>());
                    this.FDILDMOOJPPPGGMKJMOAKPNHGBHKOGLCMGDL[territory]
                        .Add(element._gesMassa, new List<Belmebex.Map.OpenCurve>());
                }

                this.JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB[territory][element._gesMassa].Add(element);
                element._territory = territory;
                // On maps without CrossMapBoundary, an element in the first or last row triggers
                // LOONJMFAALOBLPJPFLEMDAPKABIFDAAKEICJ(true), and one in the first or last column
                // triggers HKEBNPOCICKLFJIKDHPHALEMDBBIEOJHMGAJ(true).
                if (!this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.CrossMapBoundary)
                {
                    if (element._coordinaatGrid.Y == 0 ||
                        element._coordinaatGrid.Y == this.EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF
                            .GridGrootte.Y - 1)
                    {
                        creation.LOONJMFAALOBLPJPFLEMDAPKABIFDAAKEICJ(true);
                    }

                    if (element._coordinaatGrid.X != 0 && element._coordinaatGrid.X != this
                            .EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X - 1)
                    {
                        // Interior columns skip only the column flag; the row check above has
                        // already run for this element.
                        continue;
                    }

                    creation.HKEBNPOCICKLFJIKDHPHALEMDBBIEOJHMGAJ(true);
                }
            }
        }

        /// <summary>
        /// Passes each mass group in ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG to the overload of this
        /// method that takes a single group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LGINBLBEDAPLJEBBPBELBLIKCBIPHJKCKOIK()
        {
            foreach (IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF massGroup in this
                .ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG)
            {
                this.LGINBLBEDAPLJEBBPBELBLIKCBIPHJKCKOIK(massGroup);
            }
        }
    }
}
