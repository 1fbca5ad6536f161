/*
 * Completion item for the timer array that derives "$TIMER[n]" from the typed query.
 * NotifiyQueryChanges is the only writer of insertionText and Text, and Content reads the current
 * insertion text together with the module name.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.Resources;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging.CodeCompletion
{
    public class TimerCompletionItem : CompletionItemBase, IDynamicItemHandler
    {
        private readonly IKrlModule operate;
        /// <summary>
        /// Accepts T through TIMER in any case, an optional "[", and only one or two digits. For
        /// example, "ti5" gives Number "5" and the insertion text "$TIMER[5]".
        /// </summary>
        private readonly Regex regex = new Regex("$?(?:T|TI|TIM|TIME|TIMER)\\[?(?<Number>\\d{1,2})+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private string insertionText = "$TIMER[]";

        public TimerCompletionItem(IKrlModule operate)
        {
            this.operate = operate;
        }

        public void NotifiyQueryChanges(string query)
        {
            Match match = regex.Match(query);
            if (match.Success)
            {
                string number = match.Groups["Number"].Value;
                insertionText = string.Format("$TIMER[{0}]", number);
                Text = query;
            }
            else
            {
                Text = "TIMER";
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
