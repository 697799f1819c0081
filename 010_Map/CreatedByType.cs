namespace Belmebex.Map
{
    /// <summary>
    /// De reden waarom MapObject is gecreeerd.
    /// </summary>
    public enum CreatedByType
    {
        /// <summary>
        /// Numbered from 0, so a default value reads as User.
        /// </summary>
        User, // Doo gebruiker uit GU
        Code_Initial, // Door code bij initialisatie
        Code_AdjustOC, // Door code bij AdjustOpenCurves
    }
}
