/*
 * Completion item for the input array whose inserted text follows the typed number.
 * NotifiyQueryChanges parses each new query: a match stores "$IN[n]" for InsertionText and Content
 * and echoes the query as Text, and otherwise Text falls back to "IN".
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.Resources;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging.CodeCompletion
{
    public class InCompletionItem : CompletionItemBase, IDynamicItemHandler
    {
        private readonly IKrlModule operate;
        /// <summary>
        /// Case-insensitive, not anchored to the start: "IN", an optional "[", then up to five
        /// digits. For example, "in7" gives "$IN[7]".
        /// </summary>
        private readonly Regex regex = new Regex("$?IN\\[?(?<Number>\\d{1,5})+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private string insertionText = "$IN[]";

        public InCompletionItem(IKrlModule operate)
        {
            this.operate = operate;
        }

        public void NotifiyQueryChanges(string query)
        {
            Match match = regex.Match(query);
            if (match.Success)
            {
                string number = match.Groups["Number"].Value;
                insertionText = string.Format("$IN[{0}]", number);
                Text = query;
            }
            else
            {
                Text = "IN";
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
