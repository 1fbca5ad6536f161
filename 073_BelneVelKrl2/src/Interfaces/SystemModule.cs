using System;
using System.IO;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// A system data file ($OPERATE.DAT ...) that the model loads besides the user modules.
    /// </summary>
    public class SystemModule
    {
        private readonly Func<Stream> openRead;

        public SystemModule(string moduleName, Func<Stream> openRead)
        {
            ModuleName = moduleName ?? throw new ArgumentNullException(nameof(moduleName));
            this.openRead = openRead ?? throw new ArgumentNullException(nameof(openRead));
        }

        public string ModuleName { get; }

        public Stream OpenRead()
        {
            return openRead();
        }

        /// <summary>
        /// Whether the path names one of the $OPERATE data files.
        /// </summary>
        public static bool IsOperate(string path)
        {
            var name = Path.GetFileName(path ?? string.Empty);
            return name.StartsWith("$OPERATE", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the path names a system data file (its name starts with '$').
        /// </summary>
        public static bool IsSystemModule(string path)
        {
            var name = Path.GetFileName(path ?? string.Empty);
            return name.StartsWith("$", StringComparison.Ordinal);
        }
    }
}
