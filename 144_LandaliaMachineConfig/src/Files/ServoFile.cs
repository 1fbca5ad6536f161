/*
 * A servo data file whose stream comes from a factory; the path-only constructor reads the local
 * file, the other lets the caller supply the stream source.
 */
using System;
using System.IO;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// A servo data file (S_&lt;motor id&gt;_&lt;converter&gt;_&lt;voltage&gt;V_..._V&lt;version&gt;.xml).
    /// </summary>
    public class ServoFile : MotorServoDataFile
    {
        /// <summary>
        /// The path is only captured in a lambda; File.OpenRead runs when the factory is invoked,
        /// not here.
        /// </summary>
        public ServoFile(string path)
            : this(path, () => File.OpenRead(path))
        {
        }

        public ServoFile(string path, Func<Stream> openRead)
            : base(path, openRead)
        {
        }
    }
}
