namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Cursor state noted when the first inline form opened, kept for forms opened by another one.
    /// </summary>
    internal class ProviderChangeData
    {
        public bool Initialized { get; set; }

        public int LineCursorWasOnOpening { get; set; }

        public bool CursorWasOnClosedFoldOnOpening { get; set; }
    }
}
