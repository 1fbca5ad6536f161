/*
 * Completion item for the output array whose insertion text tracks the query. Each
 * NotifiyQueryChanges call either captures a number and builds "$OUT[n]" or, on no match, only
 * resets the displayed text to "OUT". Content pairs the current insertion text with the module's
 * name.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.Resources;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging.CodeCompletion
{
    public class OutCompletionItem : CompletionItemBase, IDynamicItemHandler
    {
        private readonly IKrlModule operate;
        /// <summary>
        /// Any of O, OU or OUT in any case, an optional "[", then one to five digits. For example,
        /// "Ou[40" yields Number "40" and the insertion text "$OUT[40]".
        /// </summary>
        private readonly Regex regex = new Regex("$?(?:O|OU|OUT)\\[?(?<Number>\\d{1,5})+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private string insertionText = "$OUT[]";

        public OutCompletionItem(IKrlModule operate)
        {
            this.operate = operate;
        }

        public void NotifiyQueryChanges(string query)
        {
            Match match = regex.Match(query);
            if (match.Success)
            {
                string number = match.Groups["Number"].Value;
                insertionText = string.Format("$OUT[{0}]", number);
                Text = query;
            }
            else
            {
                Text = "OUT";
            }
        }

        #region CompletionItem
        public override object Content
        {
            get
            {
                return new CompletionItemContent(InsertionText, Module.Name);
            }
        }

        public override string InsertionText
        {
            get
            {
                return insertionText;
            }
        }

        public override IKrlModule Module
        {
            get
            {
                return operate;
            }
        }
        #endregion
    }
}
