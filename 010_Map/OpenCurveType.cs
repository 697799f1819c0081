namespace Belmebex.Map
{
    public enum OpenCurveType
    {
        /// <summary>
        /// None is 0, so a default value means the curve has no type yet.
        /// </summary>
        None,
        Kust, /*grenst aan continent (RawObject geeft water en land aan), 
         * heeft precies twee eindpunten op zee (plus 2 steunpunten er vlak achter) */

        ZelfdeTerritoryBothSides, // open curve wordt geen enkele keer als zee gebruikt. 

        TerritoryGrens, // open curve tussen twee territories: komt nooit voor maar kan wel (2 steunpunten, beide algemeen)

        ContinentGrens, // open curve tussen zee en continent (2 steunpunten: algemeen en zee)

        Orphan, // open curve in het binnenwater (2 steunpunten, beiden algemene punten)

        WaterBothSides, // open curve in het binnenwater (2 steunpunten, beiden zeepunten)

        /// <summary>
        /// Values count on from 0, so Kust is 1 and EdgeMap is 7.
        /// </summary>
        EdgeMap, // randpunt van edgemap: makkelijk om te zien aan eindpunten

    }
}
