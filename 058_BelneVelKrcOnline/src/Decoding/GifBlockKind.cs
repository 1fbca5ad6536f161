namespace BelneVel.KrcOnline.Decoding
{
    /// <summary>
    /// The different gif extension kinds.
    /// </summary>
    internal enum GifBlockKind
    {
        /// <summary>
        /// The control gif extension block.
        /// </summary>
        Control = 0,

        /// <summary>
        /// The graphic rendering gif extension block.
        /// </summary>
        GraphicRendering = 1,

        /// <summary>
        /// The application special purpose gif extension block.
        /// </summary>
        SpecialPurpose = 2,

        /// <summary>
        /// Some other gif extension block.
        /// </summary>
        Other = 3
    }
}
