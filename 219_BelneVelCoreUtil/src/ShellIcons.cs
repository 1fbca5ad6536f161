namespace BelneVel.CoreUtil
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// The file icons known so far, by file extension (with the dot, any case).
    /// </summary>
    public static class ShellIcons
    {
        public static Dictionary<string, Icon> Icons { get; } = new Dictionary<string, Icon>(StringComparer.OrdinalIgnoreCase);
    }
}
