namespace BelneVel.MadaConfiguration.Parsing
{
    using System;

    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Extracts and validates information from 
    /// Servo file names.
    /// </summary>
    internal static class ServoFileNameParser
    {
        /// <summary>
        /// Gets the name of the converter.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>The name of the converter type</returns>
        public static string GetConverterType(string fileName)
        {
            int version;
            // For a null or empty name, GetSplit returns null and split[0] throws
            // NullReferenceException.
            var split = GetSplit(fileName, out version);

            switch (split[0])
            {
                case "S":
                    // A sixth part that starts with KSPsr takes priority over the converter named
                    // in part 2. For example, "S_x_y_z_w_kspsr10_V1" gives "KSPSR10".
                    if (split.Length >= 6 && split[5].StartsWith("KSPsr", StringComparison.OrdinalIgnoreCase))
                    {
                        return split[5].ToUpperInvariant();
                    }

                    // This case needs at least three parts when part 1 is not "KPP", or it throws
                    // IndexOutOfRangeException.
                    return split[1] == "KPP" ? "NoServo_KPP" : split[2];

                case "Default":
                    return "Default";

                case "Servo":
                    // Apart from KPP, servo names have no converter type here.
                    return split[1] == "KPP" ? "NoServo_KPP" : null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the nominal current in A
        /// </summary>
        public static int GetCurrent(string fileName)
        {
            int version;
            var split = GetSplit(fileName, out version);

            // A name whose last part is not a "V…" version is rejected before its parts are read.
            if (version < 0)
            {
                return -1;
            }

            if ("S".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                if (split.Length >= 3)
                {
                    // Matching the known KSP groups needs at least three parts; for
                    // "S_M_KSP40_…_V1" the result is 40.
                    switch (split[2].ToUpperInvariant())
                    {
                        case "KSP20":
                            return 20;
                        case "KSP40":
                            return 40;
                        case "KSP64":
                            return 64;
                        case "PDS":
                            if (split.Length >= 4)
                            {
                                // A PDS name carries the current as a number in part 3; a
                                // non-numeric part throws.
                                return int.Parse(split[3]);
                            }

                            break;
                    }

                    // If there is no known group at index 2, the first part starting with KSP
                    // anywhere is used, which can be part 0 only if it is named that way.
                    var candidate = split.FirstOrDefault(s => s.StartsWith("KSP", StringComparison.OrdinalIgnoreCase));

                    if (candidate != null)
                    {
                        return GetCurrentFromKsp(candidate);
                    }
                }

                return -1;
            }

            if ("SERVO".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                // Servo names must have exactly five parts, for example "Servo_30_x_M_V1", which
                // gives a current of 40.
                if (split.Length != 5)
                {
                    return -1;
                }

                //// A current limit is specified since R7.2 (not valid only for statically weld)
                return GetNextValidKspCurrent(int.Parse(split[1]));
            }

            return -1;
        }

        /// <summary>
        /// Gets the motor ID.
        /// </summary>
        /// <param name="fileName">
        /// The filename.
        /// </param>
        /// <returns>
        /// The motor-ID, if the file is a valid motor- or brake-file; <c>null</c>, else.
        /// </returns>
        public static string GetMotorId(string fileName)
        {
            int version;
            var split = GetSplit(fileName, out version);

            if (version < 0)
            {
                return null;
            }

            if ("S".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                // When the KSP group sits at index 5, parts 1 to 4 make up the ID. For example,
                // "S_a_b_c_d_KSP40_…" gives "a_b_c_d".
                if (split.Length >= 6 && split[5].StartsWith("KSP", StringComparison.OrdinalIgnoreCase))
                {
                    var s = new StringBuilder();

                    for (var i = 1; i < 5; i++)
                    {
                        if (i != 1)
                        {
                            s.Append("_");
                        }

                        s.Append(split[i]);
                    }

                    return s.ToString();
                }

                // When the KSP group sits at index 6, parts 1 to 5 make up the ID.
                if (split.Length >= 7 && split[6].StartsWith("KSP", StringComparison.OrdinalIgnoreCase))
                {
                    var s = new StringBuilder();

                    for (var i = 1; i < 6; i++)
                    {
                        if (i != 1)
                        {
                            s.Append("_");
                        }

                        s.Append(split[i]);
                    }

                    return s.ToString();
                }

                // Otherwise only part 1 is used as the motor ID.
                return split.Length >= 2 ? split[1] : null;
            }

            if ("SERVO".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                // For servo names the motor ID is part 3, which needs at least five parts.
                return split.Length > 4 ? split[3] : null;
            }

            return null;
        }

        /// <summary>
        /// Gets the special case key.
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>Special case key</returns>
        public static string GetSpecialCaseKey(string fileName)
        {
            int version;
            var split = GetSplit(fileName, out version);

            if (version < 0)
            {
                return null;
            }

            if ("SERVO".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                return split.Length < 3 ? null : split[2];
            }

            if ("S".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                // Position 0 means "not found", because index 0 always holds the "S" prefix.
                var kspGroupPos = GetKspGroupPosition(split);

                if (kspGroupPos != 0)
                {
                    var specialcase = new StringBuilder();
                    var kspGroup = split[kspGroupPos];

                    // For KSP300 and KSP600 groups with more than two dash parts, the last dash
                    // part starts the key. For example, "KSP300-20-X" contributes "X".
                    if (kspGroup.StartsWith("KSP300", StringComparison.InvariantCultureIgnoreCase) ||
                        kspGroup.StartsWith("KSP600", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var splitgroup = kspGroup.Split(new[] { '-' });

                        if (splitgroup.Length > 2)
                        {
                            var auxiliaryInformation = splitgroup.LastOrDefault();

                            if (auxiliaryInformation != null)
                            {
                                specialcase.Append(auxiliaryInformation);
                            }
                        }
                    }

                    // The part right after the KSP group, the voltage, and the last part, the
                    // version, are skipped. The parts between them are joined with spaces.
                    for (var i = kspGroupPos + 2; i < split.Length - 1; i++)
                    {
                        if (specialcase.Length > 0)
                        {
                            specialcase.Append(' ');
                        }

                        specialcase.Append(split[i]);
                    }

                    return specialcase.ToString();
                }
            }

            // Unrecognised names give an empty string instead of null, unlike the invalid-version
            // case above.
            return string.Empty;
        }

        /// <summary>
        /// Gets the version number from a server file name.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <returns>
        /// The version number, if the file name is valid; <c>-1</c>, else.
        /// </returns>
        public static int GetVersion(string fileName)
        {
            int version;
            GetSplit(fileName, out version);
            return version;
        }

        /// <summary>
        /// Gets the nominal voltage in V
        /// </summary>
        /// <param name="fileName">
        /// The file Name.
        /// </param>
        /// <returns>
        /// The nominal voltage
        /// </returns>
        public static int GetVoltage(string fileName)
        {
            int version;
            var split = GetSplit(fileName, out version);
            
            if (version < 0)
            {
                return -1;
            }

            if ("S".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                if (split.Length >= 4)
                {
                    if (split[2].StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // After a KSP group at index 2, part 3 holds the voltage, for example
                        // "400V" gives 400.
                        return int.Parse(split[3].Replace("V", string.Empty));
                    }

                    if ("PDS".Equals(split[2], StringComparison.InvariantCultureIgnoreCase) && split.Length >= 5)
                    {
                        return int.Parse(split[4].Replace("V", string.Empty));
                    }
                }

                if (split.Length >= 7)
                {
                    // Otherwise the search looks for a KSP part followed by a part ending in "V".
                    // The check is case-sensitive, unlike the prefix checks.
                    for (var i = 5; i < split.Length - 1; i++)
                    {
                        if (split[i].StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase) &&
                            split[i + 1].EndsWith("V"))
                        {
                            return int.Parse(split[i + 1].Replace("V", string.Empty));
                        }
                    }
                }

                return -1;
            }

            if ("SERVO".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                // Servo names carry no voltage, so they are always treated as 400 V.
                return 400;
            }

            return -1;
        }

        /// <summary>
        /// Gets the position of the value containing KSP <see cref="System.String"/>.
        /// </summary>
        /// <param name="candidates">Array of <see cref="System.String"/> to parse</param>
        /// <returns>The candidates index if its found, otherwise 0</returns>
        private static int GetKspGroupPosition(string[] candidates)
        {
            // The last element is excluded because it holds the version.
            for (var i = 0; i < candidates.Length - 1; i++)
            {
                if (candidates[i].StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Gets the current from ksp string
        /// </summary>
        /// <param name="kspString">KSP string</param>
        /// <returns>Current value or -1 if was not found</returns>
        private static int GetCurrentFromKsp(string kspString)
        {
            if (kspString.StartsWith("KSP300", StringComparison.InvariantCultureIgnoreCase) ||
                kspString.StartsWith("KSP600", StringComparison.InvariantCultureIgnoreCase))
            {
                // For the dash form, the part after the first dash is the current. For example,
                // "KSP600-32" gives 32.
                return int.Parse(kspString.Split(new[] { '-' })[1]);
            }

            if (kspString.StartsWith("KSP320", StringComparison.InvariantCultureIgnoreCase))
            {
                return int.Parse(kspString.Split(new[] { '-' })[1]);
            }

            if (kspString.StartsWith("KSPsr", StringComparison.InvariantCultureIgnoreCase))
            {
                // "KSPsr" is checked before the plain "KSP" prefix because it would otherwise
                // match the shorter prefix and fail to parse.
                return int.Parse(kspString.Substring(5));
            }

            if (kspString.StartsWith("KSP", StringComparison.InvariantCultureIgnoreCase))
            {
                return int.Parse(kspString.Substring(3));
            }

            return -1;
        }

        /// <summary>
        /// Gets the value of the next valid KSP current
        /// </summary>
        /// <param name="value">Value to parse</param>
        /// <returns>
        /// The value or the next possibly value, if the value is not valid.
        /// It gets returned the negative input value, if the input value is zero or negative
        /// </returns>
        private static int GetNextValidKspCurrent(int value)
        {
            // Values of zero or less are returned unchanged, so callers can see a negative result.
            if (value <= 0)
            {
                return value;
            }

            // The value is rounded up to the next level: 20, 40 or 64. For example, 30 gives 40.
            if (value <= 20)
            {
                return 20;
            }

            if (value <= 40)
            {
                return 40;
            }

            if (value <= 64)
            {
                return 64;
            }

            //// This value is invalid, but the file can be valid
            return -1;
        }

        /// <summary>
        /// Splits the file name into an array of strings.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="version">
        /// The KRC version.
        /// </param>
        /// <returns>
        /// An array if file name is non null or empty; <c>null</c>, else.
        /// The version number if the file name is non null or empty; <c>-1</c>, else.
        /// </returns>
        private static string[] GetSplit(string fileName, out int version)
        {
            var parsedFileName = Path.GetFileNameWithoutExtension(fileName);
            // The version stays -1 unless the last part starts with "V".
            version = -1;
            if (string.IsNullOrEmpty(parsedFileName))
            {
                return null;
            }

            // The same split is returned whether the version is valid or not; callers decide
            // whether to check the version.
            var split = parsedFileName.Split('_');
            if (split.Length > 0)
            {
                var isValidVersion = split[split.Length - 1];
                if (isValidVersion.StartsWith("V", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Every 'V' and 'v' is removed, as both cases are accepted by the prefix
                    // test, and a non-numeric remainder throws FormatException.
                    version = int.Parse(isValidVersion.Replace("V", string.Empty).Replace("v", string.Empty));
                }
            }

            return split;
        }
    }
}
