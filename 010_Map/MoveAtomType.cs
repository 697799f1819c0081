namespace Belmebex.Map
{
    /// <summary>
    /// Toegestane verplaatsingen van kaartonderdelen. Opsomming van alle aanroepen van wijzigingen op kaart.
    /// </summary>
    public enum MoveAtomType
    {
        /// <summary>
        /// Numbered from 0 in declaration order, so inserting or reordering members changes the
        /// value of every later one.
        /// </summary>
        CreateLijnstuk, // CreateLijnstuk aangeroepen
        RemoveLijnstuk, // RemoveLijnstuk aangeroepen
        CreateOpenCurve, // createOpenCurve aangeroepen
        RemoveOpenCurve, // removeOpenCurve aangeroepen
        CreateClosedCurve, // createClosedCurve aangeroepen
        SetClosedCurveTerritory, // setClosedCurveTerritory aangeroepen
        SetClosedCurveLandscape, // setClosedCurveLandschap aangeroepen
        RemoveClosedCurve, // removeClosedCurve aangeroepen
        CreateEditorRoad, // CreateEditorRoad aangeroepen
        RemoveEditorRoad, // removeEditorRoad aangeroepen
        CreateEditorHarbor, // createEditorHarbor
        RemoveEditorHarbor, // removeEditorHarbor
        CreateEditorCC_GeCenter, // createEditorCC_GeCenter
        RemoveEditorCC_GeCenter, // removeEditorCC_GeCenter
        /// <summary>
        /// Members are named Create and Set, while the trailing comments name the Add and AddProps
        /// calls they stand for.
        /// </summary>
        CreateTerritory, // AddTerritory aangeroepen
        SetTerritoryProps, // AddTerritoryProps aangeroepen
        RemoveTerritory, // RemoveTerritory aangeroepen
        CreateContinent, // AddContinent aangeroepen
        SetContinentProps, // AddContinentProps aangeroepen
        RemoveContinent, // RemoveContinent aangeroepen
        ChangeHinge, // EdgeMap verandering hinge
        CreateRectangleImage,
        SetRectangleImageProps,
        RemoveRectangleImage,
        SetSurface,
    }
}
