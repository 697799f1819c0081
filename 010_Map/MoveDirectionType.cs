namespace Belmebex.Map
{
    /// <summary>
    /// Type verplaatsing ten aanzien van de tijdlijn
    /// </summary>
    public enum MoveDirectionType
    {
        /// <summary>
        /// None is 0, so an unset value reads as the undefined type.
        /// </summary>
        None,  // niet gedefineerd type: praktisch uitgesloten
        New,  // nieuwe tak
        TakeForward,  // volgen reeds gedane zet tenzij laatste (toevoegen zet op lopende tak)
        TakeBack  // terugnemen (tenzij begin)
    }
}
