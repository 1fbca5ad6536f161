/*
 * Parses a subgroup block into description lines and [P<n>] parameter sections, then rebuilds it
 * with a fixed parameter layout. ParseContent scans with one index shared by an outer loop and an
 * inner loop. Lines before the first [P…] header become GroupDescription. Each numbered section's
 * body, up to the next header, an end marker or the last line, is stored in the parameters array
 * at its number. ConvertedContent writes P1 to P6 as found. When P7 exists, it writes hidden P7 to
 * P9 sections, then P10 with P7's text, then an end marker.
 */
using System.Text.RegularExpressions;

namespace BelneVel.VWCodeGenerator.Vv_user
{
    public class SubGroup
    {
        public SubGroup(string content)
        {
            ParseContent(content);
        }

        private string convertedContent;

        public string ConvertedContent
        {
            get
            {
                if (string.IsNullOrEmpty(convertedContent))
                {
                    //[GROUPXX]
                    if (!string.IsNullOrEmpty(GroupDescription))
                        convertedContent = GroupDescription;

                    // Only slots 1 to 6 are written here; slot 0 is never written.
                    for (int i = 1; i < 7; i++)
                    {
                        if (parameters[i] != null)
                        {
                            convertedContent += string.Format("[{0}]\r\n", parameters[i].ParamName);
                            convertedContent += parameters[i].Content;
                        }
                    }

                    // Example: a parsed P7 body "X=1\r\n" comes out as three "Visible = False"
                    // sections, P7 to P9, then "[P10]\r\nX=1\r\n[GRUPPENENDE]\r\n".
                    if (parameters[7] != null)
                    {
                        convertedContent += "[P7]\r\n" +
                                            "Visible = False\r\n";

                        convertedContent += "[P8]\r\n" +
                                            "Visible = False\r\n";

                        convertedContent += "[P9]\r\n" +
                                            "Visible = False\r\n";

                        convertedContent += "[P10]\r\n";
                        convertedContent += parameters[7].Content;

                        convertedContent += "[GRUPPENENDE]\r\n";
                    }
                }
                return convertedContent;
            }
        }

        public string GroupDescription { get; private set; }

        private void ParseContent(string content)
        {
            // The number group may be empty, so "[P]" gives an empty value that is not read as a
            // parameter number.
            Regex beginReg = new Regex(@"^\[P(?<Number>\d*)\]{1}", RegexOptions.IgnoreCase);
            Regex endReg = new Regex(@"^\[GRUPPENENDE\]{1}", RegexOptions.IgnoreCase);
            string[] lines = content.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

            bool isFirstUg = false;
            string subGroupContent = string.Empty;

            int i = 0;
            // The inner loop advances the same index i and stops on a following header without
            // consuming it, so the outer loop reads that header next.
            while (lines.Length > i)
            {
                string line = lines[i];
                i++;
                var match = beginReg.Match(line);
                if (match.Success)
                {
                    int parNumber;
                    // A number that fails int.TryParse, such as one too large for int, skips the
                    // section body, like an empty number does.
                    if (match.Groups["Number"].Success && int.TryParse(match.Groups["Number"].Value, out parNumber))
                    {
                        bool isEnd = false;

                        while (lines.Length > i && !isEnd)
                        {
                            line = lines[i];

                            if (beginReg.Match(line).Success)
                                isEnd = true;
                            else if (endReg.Match(line).Success)
                            {
                                isEnd = true;
                                // The end marker is consumed. Lines after it that come before the
                                // next header reach the outer loop, which drops them because
                                // isFirstUg is already true.
                                i++;
                            }
                            else
                            {
                                // Ending on the last line makes sure a section that has no end
                                // marker is still stored.
                                if ((lines.Length - 1) == i)
                                    isEnd = true;

                                subGroupContent += line + "\r\n";
                                i++;
                            }

                            if (isEnd)
                            {
                                // Numbers above 7 are parsed but discarded. A repeated number
                                // overwrites the earlier section. Text is stored only when the
                                // section ends, so a header on the very last line stores nothing.
                                if (parNumber <= 7)
                                    parameters[parNumber] = new ParameterContent(string.Format("P{0}", parNumber), subGroupContent);
                            }
                        }
                    }
                    // Runs after every header, numbered or not. Lines following an unnumbered
                    // header are then dropped until the next header.
                    subGroupContent = string.Empty;
                    isFirstUg = true;
                }

                if (!isFirstUg)
                    GroupDescription += line + "\r\n";
            }
        }

        /// <summary>
        /// Eleven slots exist, but parsing fills only indices 0 to 7, so indices 8 to 10 stay null.
        /// </summary>
        private ParameterContent[] parameters = new ParameterContent[11];

        public ParameterContent[] Parameters
        {
            get
            {
                return parameters;
            }
        }
    }
}
