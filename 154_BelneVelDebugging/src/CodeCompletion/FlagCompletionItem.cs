/*
 * Completion item for the flag array that rebuilds its insertion text from whatever the user is
 * typing. The host calls NotifiyQueryChanges on each query change. A match sets the number that
 * InsertionText and Content then use, while no match only resets the shown text.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.Resources;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging.CodeCompletion
{
    public class FlagCompletionItem : CompletionItemBase, IDynamicItemHandler
    {
        private readonly IKrlModule operate;
        /// <summary>
        /// Case-insensitive and unanchored: it accepts any prefix from F to FLAG, an optional "[",
        /// then up to five digits. For example, the query "fl[12" yields Number "12" and the
        /// insertion text "$FLAG[12]".
        /// </summary>
        private readonly Regex regex = new Regex("$?(?:F|FL|FLA|FLAG)\\[?(?<Number>\\d{1,5})+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private string insertionText = "$FLAG[]";

        public FlagCompletionItem(IKrlModule operate)
        {
            this.operate = operate;
        }

        public void NotifiyQueryChanges(string query)
        {
            Match match = regex.Match(query);
            if (match.Success)
            {
                string number = match.Groups["Number"].Value;
                insertionText = "$FLAG[" + number + "]";
                Text = query;
            }
            else
            {
                Text = "FLAG";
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
