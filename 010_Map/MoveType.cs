namespace Belmebex.Map
{
    /// <summary>
    /// Verplaatsingstypen van kaartonderdelen. Opsomming van alle gebruikersaanroepen met wijzigingen op kaart.
    /// </summary>
    public enum MoveType
    {
        /// <summary>
        /// Numbered from 0 in declaration order, so inserting or reordering members shifts later
        /// values.
        /// </summary>
        CreateLijnstuk, // Fixed line stuk toegevoegd
        /// <summary>
        /// RemoveMapObjects, MoveMapObjects and AddHinge have no MoveAtomType member of the same
        /// name, unlike the other moves.
        /// </summary>
        RemoveMapObjects, // MapObjects verwijderd
        SetClosedCurveTerritory, // btcloseter rechts- of links-klik
        SetClosedCurveLandscape, // water: btckland via rechts-klik, land: btcland via links-klik
        CreateEditorRoad, // btw
        CreateEditorHarbor, // h
        CreateEditorCC_GeCenter, // c
        CreateTerritory, // AddTerritory button
        SetTerritoryProps, // AddTerritoryProps button
        RemoveTerritory, // RemoveTerritory button
        CreateContinent, // AddContinent button
        SetContinentProps, // AddContinentProps button
        RemoveContinent, // RemoveContinent button
        MoveMapObjects, // Array ge MapObjects verplaatst
        AddHinge, // EdgeMap scharnieren veranderd. Alleen in history.
        CreateRectangleImage,
        SetRectangleImageProps,
        RemoveRectangleImage,
        SetSurface,
    }
}
