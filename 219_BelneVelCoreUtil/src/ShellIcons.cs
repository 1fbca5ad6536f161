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

        /// <summary>
        /// Looks up the shell's small icon of each extension not known yet and keeps it; an extension the shell
        /// has no icon for gets the generic one.
        /// </summary>
        public static void AddRange(IEnumerable<string> extensions)
        {
            foreach (var extension in extensions)
            {
                if (string.IsNullOrEmpty(extension))
                {
                    continue;
                }

                lock (Icons)
                {
                    if (!Icons.ContainsKey(extension))
                    {
                        Icons[extension] = IconHandler.IconFromExtension(extension, IconSize.Small);
                    }
                }
            }
        }
    }
}
