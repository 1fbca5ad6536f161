/*
 * Parses one main-group block into a leading description and subgroup blocks, each starting at an
 * [UNTERGRUPPE…] line. It then rebuilds the block as text. Lines before the first subgroup header
 * become GroupDescription, including the main-group header line that IniFile leaves in the block.
 * [GRUPPENENDE] lines close the current block and are dropped. ConvertedContent rebuilds the
 * description, then each SubGroup's output, then one end marker, caching the result.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BelneVel.VWCodeGenerator.Vv_user
{
    public class MainGroup
    {
        public MainGroup(string content)
        {
            SubGrups = new List<SubGroup>();
            ParseContent(content);
        }

        private string convertedContent;

        public string ConvertedContent
        {
            get
            {
                if (string.IsNullOrEmpty(convertedContent))
                {
                    //[HGROUPXX]
                    if (!string.IsNullOrEmpty(GroupDescription))
                        convertedContent += GroupDescription;

                    foreach (var group in SubGrups)
                        convertedContent += group.ConvertedContent;

                    // Parsing drops the end markers, so exactly one is written back at the end of
                    // every main group.
                    convertedContent += "[GRUPPENENDE]\r\n";
                }

                return convertedContent;
            }
        }

        public string GroupDescription { get; private set; }
        public List<SubGroup> SubGrups { get; private set; }

        private void ParseContent(string content)
        {
            Regex beginReg = new Regex(@"^\[UNTERGRUPPE\d*\]{1}", RegexOptions.IgnoreCase);
            Regex endReg = new Regex(@"^\[GRUPPENENDE\]{1}", RegexOptions.IgnoreCase);
            string[] lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            bool isFirstUg = false;
            string subGroupContent = string.Empty;
            foreach (string line in lines)
            {
                bool isUgStart = beginReg.Match(line).Success;
                bool isEnd = endReg.Match(line).Success;

                // An end marker closes the current block just as a header does. Once any header or
                // end marker has been seen, the following lines become a SubGroup, even when they
                // sit after an end marker without a subgroup header.
                if (isUgStart || isEnd)
                {
                    if (!string.IsNullOrEmpty(subGroupContent.Trim()))
                    {
                        if (!isFirstUg)
                            GroupDescription = subGroupContent;
                        else
                            SubGrups.Add(new SubGroup(subGroupContent));
                    }

                    subGroupContent = string.Empty;
                    isFirstUg = true;
                }

                // End-marker lines are never copied into block text. Subgroup header lines are
                // kept as the first line of their block.
                if (!isEnd)
                    subGroupContent += line + "\r\n";
            }

            // Only this final block is trimmed. SubGroup splits lines again with empty entries
            // removed, so the lost trailing line break makes no difference.
            if (!string.IsNullOrEmpty(subGroupContent.Trim()))
                SubGrups.Add(new SubGroup(subGroupContent.Trim()));
        }
    }
}
