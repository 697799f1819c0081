namespace Belmebex.Map
{
    /// <summary>
    /// Type skin
    /// </summary>
    public enum SkinType
    {
        /// <summary>
        /// Geen skin.
        /// </summary>
        None,
        /// <summary>
        /// 3D skin.
        /// </summary>
        ThreeD,
        /// <summary>
        /// Demo skin.
        /// </summary>
        Demo,
        /// <summary>
        /// Black skin
        /// </summary>
        Black,
        /// <summary>
        /// World skin
        /// </summary>
        World,
    }
}
