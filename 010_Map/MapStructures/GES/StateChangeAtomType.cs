namespace Belmebex.Map.MapStructures.GES
{
    /// <summary>
    /// Toegestane statusverandering van een GE. Opsomming van alle aanroepen van veranderingen van een GE
    /// </summary>
    public enum StateChangeAtomType
    {
        /// <summary>
        /// This is the only member and its value is 0, so every default value equals ModifyGE.
        /// </summary>
        ModifyGE,
    }
}
