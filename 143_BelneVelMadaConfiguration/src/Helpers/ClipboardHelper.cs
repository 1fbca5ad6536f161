/*
 * Moves measurement offsets, load data, load-reaction settings and load mode between the Windows
 * clipboard and typed objects as brace-delimited text rows. Writing formats numbers with the
 * invariant culture and puts one item per line. Reading strips all spaces, keeps the first few
 * lines and sorts each one by regular expression into a MeasurementData. Frame-shaped groups are
 * rebuilt through OrderDictionary, and reading accepts the same row layout that writing produces.
 */
namespace BelneVel.MadaConfiguration.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// Contains functions used for reading a tables of values from the clipboard. Used for copying values in a empty line from 
    /// load data forms.
    /// </summary>
    public static class ClipboardHelper
    {
        #region Static Fields

        /// <summary>
        /// Maps an uppercase axis letter to its slot in a six-value frame array, so 'B' selects
        /// index 4; SynonymDictionary is the reverse map used when writing.
        /// </summary>
        private static readonly Dictionary<char, int> OrderDictionary = new Dictionary<char, int> { { 'X', 0 }, { 'Y', 1 }, { 'Z', 2 }, { 'A', 3 }, { 'B', 4 }, { 'C', 5 } };

        private static readonly Dictionary<int, char> SynonymDictionary = new Dictionary<int, char> { { 0, 'X' }, { 1, 'Y' }, { 2, 'Z' }, { 3, 'A' }, { 4, 'B' }, { 5, 'C' } };

        /// <summary>
        /// Anchored at the start of the text: braces holding one to six letter-number pairs with
        /// optional commas. Each pair becomes one capture of Offset, so "{X1.5,Z-2}" yields "X1.5"
        /// and "Z-2".
        /// </summary>
        private const string FrameDataPattern = "^\\s*\\{(?:\\s*(?<Offset>[xyzabcXYZABC]\\s*-?\\d+\\.?\\d*)\\s*\\,?){1,6}\\}";

        /// <summary>
        /// Not anchored, so it can match inside a row: a mass, up to six CM pairs captured as
        /// LastData, and up to three x/y/z pairs captured as Inertia.
        /// </summary>
        private const string LoadDataPattern = "\\{\\s*M\\s*(?<Mass>-?\\d+\\.?\\d*)\\s*,?\\s*CM\\s*{(?:\\s*(?<LastData>[xyzabcXYZABC]\\s*-?\\d+\\.?\\d*)\\s*\\,?){1,6}\\},?\\s*J\\s*{(?:\\s*(?<Inertia>[xyzXYZ]\\s*-?\\d+\\.?\\d*)\\s*\\,?){1,3}\\}\\s*\\}";

        /// <summary>
        /// Requires Overload and then Underload, each followed by a word; the closing brace is not
        /// checked.
        /// </summary>
        private const string LdcPattern = "^\\s*\\{(?:\\s*Overload(?<Overload>\\s*\\w+)\\s*\\,?)(?:\\s*Underload(?<Underload>\\s*\\w+)\\s*\\,?)";

        private const string LoadModePattern = "^\\s*\\{(?:\\s*Mode(?<Mode>\\s*\\w+)\\s*\\,?)\\}";


        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Copies measurement data to clipboard. If <see cref="IMeasurementData.LoadData"/> is null, do nothing.
        /// </summary>
        public static void CopyMeasurementDataToClipboard(IMeasurementData measurementData)
        {
            // Offset and LoadData are both required; if either is missing, the clipboard is left
            // untouched.
            if (!measurementData.LoadData.HasValue)
            {
                return;
            }

            if (!measurementData.Offset.HasValue)
            {
                return;
            }

            string offsetPresentation = GetFrameDataPresentation(measurementData.Offset.Value);
            LoadData loadData = measurementData.LoadData.Value;
            string masAsString = GetDoublePresentation(loadData.Mass);

            string massCenterPointPresentation = GetFrameDataPresentation(loadData.MassCenterPoint);
            // Only the first three inertia values are written, so they are labelled X, Y and Z.
            string inertiaTermPresentation = GetFrameDataPresentation(loadData.Inertia.ToArray().Take(3).ToArray());

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(offsetPresentation);
            // Produces a row such as "{M 12.0,CM {X 0.0,Y 1.5,...},J {X 1.0,Y 0.0,Z 0.0}}", which
            // LoadDataPattern matches after spaces are stripped.
            stringBuilder.AppendLine("{M " + masAsString + ",CM " + massCenterPointPresentation + ",J " + inertiaTermPresentation + "}");

            // The optional rows come after the two fixed rows, so all four stay inside the
            // four-row limit used when reading back.
            if (measurementData.LoadDataReaction.HasValue)
            {
                stringBuilder.AppendLine($"{{Overload {measurementData.LoadDataReaction.Value.Overload},Underload {measurementData.LoadDataReaction.Value.Underload}}}");
            }

            if (measurementData.LoadMode.HasValue)
            {
                stringBuilder.AppendLine($"{{Mode {measurementData.LoadMode.Value}}}");
            }
            Clipboard.SetText(stringBuilder.ToString());
        }

        /// <summary>
        /// Copies frame data to clipboard.
        /// </summary>
        public static void CopyFrameDataToClipboard(Frame frame)
        {
            Clipboard.SetText(GetFrameDataPresentation(frame));
        }

        /// <summary>
        /// Reads or creates a new instance of <see cref="MeasurementData"/> from clipboard if present.
        /// </summary>
        /// <returns>Instance of <see cref="MeasurementData"/>.</returns>
        public static IMeasurementData GetMeasurementDataFromClipboard()
        {
            // Stays null when the first two rows hold neither frame nor load data.
            MeasurementData measurementData = null;
            if (ClipboardContainsMeasurementData())
            {
                measurementData = new MeasurementData();
                IEnumerable<string> textRows = SplitClipboardTextIntoRows(4);
                foreach (string textRow in textRows)
                {
                    // Rows are checked one by one, and a later row of the same kind overwrites an
                    // earlier one; rows matching no pattern are ignored.
                    if (!Regex.IsMatch(textRow, LoadDataPattern))
                    {
                        if (Regex.IsMatch(textRow, FrameDataPattern))
                        {
                            Group xyzData = Regex.Match(textRow, FrameDataPattern).Groups["Offset"];

                            measurementData.Offset = GetFrameFromRegexGroup(xyzData);
                        }
                        else if (Regex.IsMatch(textRow, LdcPattern))
                        {
                            measurementData.LoadDataReaction = GetLoadDataReaction(textRow);
                        }
                        else if (Regex.IsMatch(textRow, LoadModePattern))
                        {
                            // The captured Mode text is parsed ignoring case; text that does not
                            // parse sets User.
                            LoadDataMode mode;
                            measurementData.LoadMode = Enum.TryParse(Regex.Match(textRow, LoadModePattern).Groups["Mode"].Value, true, out mode) ? mode : LoadDataMode.User;
                        }
                    }
                    else
                    {
                        var loadData = new LoadData();
                        Match dataRow = Regex.Match(textRow, LoadDataPattern);
                        // The Mass group sits outside any repetition, so it has exactly one
                        // capture.
                        loadData.Mass = ConvertStringToDouble(dataRow.Groups["Mass"].Captures[0].Value);
                        loadData.MassCenterPoint = GetFrameFromRegexGroup(dataRow.Groups["LastData"]);
                        // Only the X, Y and Z slots can be filled from inertia captures; the other
                        // three stay 0.
                        loadData.Inertia = GetFrameFromRegexGroup(dataRow.Groups["Inertia"]);
                        measurementData.LoadData = loadData;
                    }
                }
            }

            return measurementData;
        }

        private static LdcReaction GetLoadDataReaction(string textRow)
        {
            var match = Regex.Match(textRow, LdcPattern);
            LdcMode overLoad, underLoad;
            // Both names must parse as LdcMode, ignoring case; otherwise LdcReaction.Empty is
            // returned.
            if (Enum.TryParse(match.Groups["Overload"].Value, true, out overLoad)
                && Enum.TryParse(match.Groups["Underload"].Value, true, out underLoad))
            {
                // The constructor is given the underload value first and the overload value
                // second.
                return new LdcReaction(underLoad, overLoad);
            }
            else
            {
                return LdcReaction.Empty;   
            }
        }

        /// <summary>
        /// Reads <see cref="Frame"/> from clipboard if present.
        /// </summary>
        /// <returns>Instance of <see cref="Frame"/>.</returns>
        public static Frame? GetFrameDataFromClipboard()
        {
            IMeasurementData measurementData = GetMeasurementDataFromClipboard();

            // May still return null when only load data was found, because Offset is then unset.
            return measurementData == null ? null : measurementData.Offset;
        }

        /// <summary>
        /// Indicates whether the Clipboard contains <see cref="Frame"/>.
        /// </summary>
        public static bool ClipboardContainsFrameData()
        {
            // Without multiline mode the ^ anchor tests only the start of the whole clipboard
            // text.
            return Clipboard.ContainsText() && Regex.IsMatch(Clipboard.GetText(), FrameDataPattern);
        }

        /// <summary>
        /// Indicates whether the Clipboard contains <see cref="MeasurementData"/>.
        /// </summary>
        public static bool ClipboardContainsMeasurementData()
        {
            if (!Clipboard.ContainsText())
            {
                return false;
            }

            // Only the first two rows decide whether the clipboard counts as measurement data.
            IEnumerable<string> rows = SplitClipboardTextIntoRows(2);

            return rows.Any(r => Regex.IsMatch(r, FrameDataPattern) || Regex.IsMatch(r, LoadDataPattern));
        }

        private static Frame GetFrameFromRegexGroup(Group regexGroup)
        {
            var tempArrayOfCaptures = new Capture[regexGroup.Captures.Count];
            regexGroup.Captures.CopyTo(tempArrayOfCaptures, 0);
            var tempArrayOfDouble = new double[6];
            foreach (Capture capturedGroups in tempArrayOfCaptures)
            {
                // The uppercase first letter picks the slot and the rest is parsed as the number.
                // A missing letter leaves 0, and a repeated letter keeps its last value.
                char firstLetterCapitalized = char.ToUpper(capturedGroups.Value[0], CultureInfo.InvariantCulture);
                tempArrayOfDouble[OrderDictionary[firstLetterCapitalized]] = ConvertStringToDouble(capturedGroups.Value.Substring(1));
            }

            return new Frame(tempArrayOfDouble);
        }

        private static string GetFrameDataPresentation(Frame frame)
        {
            return GetFrameDataPresentation(frame.ToArray());
        }

        private static string GetFrameDataPresentation(double[] coordinates)
        {
            var frameData = new StringBuilder();

            // Labels come from the index, so at most six coordinates can be named.
            for (int i = 0; i < coordinates.Length; i++)
            {
                frameData.Append($"{SynonymDictionary[i]} {GetDoublePresentation(coordinates[i])},");
            }

            // Drops the trailing comma and wraps the result in braces, for example "{X 1.0,Y
            // 2.5}".
            return $"{{{frameData.ToString().TrimEnd(',')}}}";
        }

        private static string GetDoublePresentation(double coordinate)
        {
            // Whole numbers are written with one decimal, so 3 becomes "3.0" while 2.25 stays
            // "2.25"; the invariant culture always uses a dot as decimal point.
            return coordinate % 1 != 0 ? coordinate.ToString(CultureInfo.InvariantCulture.NumberFormat) : coordinate.ToString("f1", CultureInfo.InvariantCulture.NumberFormat);
        }

        private static IEnumerable<string> SplitClipboardTextIntoRows(int rowsAmount)
        {
            // Splitting on Environment.NewLine matches the line endings that AppendLine writes;
            // taking the first rowsAmount rows limits how far the text is read.
            string[] splittedTextIntoRows = Clipboard.GetText().Replace(" ", string.Empty).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            return splittedTextIntoRows.Take(rowsAmount);
        }

        private static double ConvertStringToDouble(string valueToConvert)
        {
            double result;
            // When parsing fails, TryParse leaves result at 0, so invalid text reads as zero.
            double.TryParse(
                valueToConvert,
                System.Globalization.NumberStyles.Float,
                CultureInfo.InvariantCulture.NumberFormat,
                out result);
            return result;
        }


        #endregion
    }
}
