/*
 * Holds the message service that every MessageHelper method uses, and writes one delete log entry
 * per entry of a fold helper's delete dictionary. Expressions carrying point-number markers go to
 * LogDeleteCommand with point values taken from the variables; all others go to
 * LogDeleteSpsCommand.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Send messages to user. This class is used to log and show user information or dialogs.
    /// </summary>
    public partial class MessageHelper
    {
        private readonly Messages messages;

        /// <summary>
        /// Creates the helper on top of the given message service.
        /// </summary>
        public MessageHelper(Messages messages)
        {
            this.messages = messages;
        }

        #region Other methods
        /// <summary>
        /// LogDelete.
        /// </summary>
        internal void LogDelete(Module module, FoldHelper delHelper, VariableProvider variables)
        {
            foreach (KeyValuePair<int, LogOutputLine> delDictEntry in delHelper.LineDeleteDict)
            {
                // Splits into at most three parts. For example, PTP <pointNumber>5 gives PTP and
                // 5, which is logged as P5 plus the value of local variable P5. A second marker
                // adds a new line with the second point.
                string[] splitStrings = delDictEntry.Value.Expression.Split(new string[] { "<pointNumber>" }, 3, System.StringSplitOptions.None);
                int lastIndex = splitStrings.GetUpperBound(0);
                if (lastIndex >= 1)
                {
                    string pPoint = "P" + splitStrings[1];
                    string pointString = variables.GetLocalVariable<string>(pPoint);
                    string pointString2 = string.Empty;
                    if ((lastIndex >= 2) && !string.IsNullOrEmpty(splitStrings[2]))
                    {
                        string pPoint2 = "P" + splitStrings[2];
                        pointString2 = variables.GetLocalVariable<string>(pPoint2);
                        pointString2 = "\r\n" + pPoint2 + @" " + pointString2;
                    }
                    LogDeleteCommand(module.FileName, delDictEntry.Value.ChildAsParentLineNumber, splitStrings[0], pPoint + @" " + pointString + pointString2);
                }
                else
                {
                    // With no marker there is only one part, so the entry takes the SPS path with
                    // its dictionary key as the line.
                    LogDeleteSpsCommand(module.FileName, delDictEntry.Key, delDictEntry.Value);
                }
            }
        }
        #endregion
    }
}
