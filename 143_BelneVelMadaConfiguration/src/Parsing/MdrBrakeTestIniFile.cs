using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IniParser;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This represents an the MDR-Brake-Test.ini file, which can be found in $ROBOT_MASTER/KRC/R1/MEILENSTEINE/MDR-Brake-Test/MDR-Brake-Test.ini.
    /// </summary>
    public class MdrBrakeTestIniFile : IniMadaFile
    {
        /// <summary>
        /// This field stores the brake test section.
        /// </summary>
        private readonly IniFileSection brakeTestSection;

        /// <summary>
        /// Initializes a new instance of the <see cref="MdrBrakeTestIniFile"/> class.
        /// </summary>
        /// <param name="path">The absolute path to the file. Default value is null.</param>
        /// <param name="loader">The loader. For example for the cata.dat, the loader is the <see cref="ICataFile"/>. Default value is null.</param>
        public MdrBrakeTestIniFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            // The BRAKE_TEST section is looked up once at construction. All three constructors
            // must do this because GetValue depends on it.
            brakeTestSection = Document["BRAKE_TEST"];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdrBrakeTestIniFile"/> class.
        /// </summary>
        /// <param name="content">A string with the content, which should be parse. The input string must be formatted in DOS format.</param>
        public MdrBrakeTestIniFile(string content)
            : base(content)
        {
            brakeTestSection = Document["BRAKE_TEST"];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdrBrakeTestIniFile"/> class.
        /// </summary>
        /// <param name="path">The path and name of the file.</param>
        /// <param name="stream">The stream, which contains the content of the file.</param>
        /// <param name="loader">The loader file, which contains child file.</param>
        public MdrBrakeTestIniFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, stream, loader)
        {
            brakeTestSection = Document["BRAKE_TEST"];
        }

        /// <summary>
        /// Gets the value from the brake test section.
        /// </summary>
        /// <typeparam name="T">The data type, which should be returned by the get value. The type must be a struct.</typeparam>
        /// <param name="key">The key of the parameter.</param>
        /// <returns>The value of the parameter.</returns>
        public T GetValue<T>(string key)
            where T : struct
        {
            // A missing key gives default(T), for example 0 or false, so it cannot be told apart
            // from a stored zero.
            if (brakeTestSection.ContainsKey(key))
            {
                // The invariant culture makes a decimal point always parse as ".", whatever the
                // machine locale is. A value that cannot be converted throws rather than falling
                // back to the default.
                object convertedValue = System.Convert.ChangeType(this.brakeTestSection[key], typeof(T), CultureInfo.InvariantCulture);
                if (convertedValue != null)
                {
                    return (T)convertedValue;
                }
            }

            return default(T);
        }
    }
}
