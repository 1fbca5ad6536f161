/*
 * Splits INI-style text into a leading description block and main groups, each starting at a
 * [HAUPTGRUPPE…] header line. The groups are then reassembled into converted text. ParseContent
 * walks the lines once and hands each header-led block to a MainGroup, which parses it further.
 * ConvertedContent builds the output on first read. It normalizes the description to carry a
 * [MODULEINFO] header and a VERSION entry, then appends each group's converted text in order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BelneVel.VWCodeGenerator.Vv_user
{
    public class IniFile
    {
        public IniFile(string fileContent)
        {
            MainGroups = new List<MainGroup>();
            ParseContent(fileContent);
        }

        public List<MainGroup> MainGroups { get; private set; }

        private string convertedContent;

        public string ConvertedContent
        {
            get
            {
                // Text is appended to the cached field, so it is built once. CheckDescription
                // always leaves Description non-empty, which keeps the cache non-empty afterwards.
                if (string.IsNullOrEmpty(convertedContent))
                {
                    CheckDescription();
                    //[Modulinfo]
                    convertedContent += Description;

                    foreach (var group in MainGroups)
                        convertedContent += group.ConvertedContent;
                }

                return convertedContent;
            }
        }

        private void CheckDescription()
        {
            if (!string.IsNullOrEmpty(Description))
            {
                // Without RegexOptions.Multiline, ^ anchors to the start of the whole description,
                // so an existing header counts only if it is the very first text. The VERSION
                // check is unanchored and case-sensitive.
                Regex beginReg = new Regex(@"^\[MODULEINFO*\]{1}", RegexOptions.IgnoreCase);
                Regex versionMatch = new Regex(@"VERSION\s*=\s*\d+\.\d+");

                string tmpDescription = Description;
                Description = string.Empty;

                // Example: a description of "Name=X\r\n" becomes
                // "[MODULEINFO]\r\nVERSION=1.0\r\nName=X\r\n".
                if (!beginReg.Match(tmpDescription).Success)
                    Description += "[MODULEINFO]\r\n";

                if (!versionMatch.Match(tmpDescription).Success)
                    Description += "VERSION=1.0\r\n";

                Description += tmpDescription;
            }
            else
            {
                Description = "[MODULEINFO]\r\n" +
                              "VERSION=1.0\r\n";
            }
        }

        public string Description { get; private set; }

        private void ParseContent(string content)
        {
            Regex beginReg = new Regex(@"^\[HAUPTGRUPPE\d*\]{1}", RegexOptions.IgnoreCase);
            Regex endReg = new Regex(@"^\[GRUPPENENDE\]{1}", RegexOptions.IgnoreCase);
            // Splitting on both characters with RemoveEmptyEntries drops blank lines. Every kept
            // line is re-terminated with \r\n when appended below.
            string[] lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool isFirstHg = false;
            string hgGroupContent = string.Empty;
            foreach (string line in lines)
            {
                if (beginReg.Match(line).Success)
                {
                    if (endReg.Match(line).Success)
                        continue;

                    // At the first header, the text gathered so far becomes Description. At each
                    // later header, the previous block, which begins with its own header line,
                    // becomes a MainGroup.
                    if (!string.IsNullOrEmpty(hgGroupContent))
                    {
                        if (!isFirstHg)
                            Description = hgGroupContent;
                        else
                            MainGroups.Add(new MainGroup(hgGroupContent));
                    }

                    hgGroupContent = string.Empty;
                    isFirstHg = true;
                }
                hgGroupContent += line + "\r\n";
            }

            // Flushes the last block. If the text has no header at all, the whole content becomes
            // a single MainGroup and Description stays unset.
            if (!string.IsNullOrEmpty(hgGroupContent.Trim()))
                MainGroups.Add(new MainGroup(hgGroupContent));
        }
    }
}
