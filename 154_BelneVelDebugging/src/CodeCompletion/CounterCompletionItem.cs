/*
 * Completion item for counters that rewrites itself from the typed query. When the query holds a
 * prefix of COUNTER, or I, followed by digits, the item shows the query and inserts I[n]; for
 * example "COU7" inserts "I[7]". Otherwise it shows "COUNTER I" and keeps its last insertion text,
 * initially "I[]". The popup shows the insertion text rather than Text.
 */
using System.Text.RegularExpressions;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging.CodeCompletion
{
	public class CounterCompletionItem : CompletionItemBase, IDynamicItemHandler
	{
		private readonly IKrlModule operate;
		private readonly Regex regex =
			new Regex(@"$?(?:C|CO|COU|COUN|COUNT|COUNTE|COUNTER|I)\[?(?<Number>\d{1,2})+", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private string insertionText;

		public CounterCompletionItem(IKrlModule operate)
		{
			this.operate = operate;
			this.insertionText = "I[]";
		}

		public void NotifiyQueryChanges(string query)
		{
			var match = this.regex.Match(query);
			if (match.Success)
			{
				string number = match.Groups["Number"].Value;
				this.insertionText = string.Format("I[{0}]", number);
				Text = query;
			}
			else
			{
				Text = "COUNTER I";
			}
		}

		public override object Content
		{
			get { return new CompletionItemContent(this.InsertionText, this.Module.Name); }
		}

		public override string InsertionText
		{
			get { return this.insertionText; }
		}

		public override IKrlModule Module
		{
			get { return operate; }
		}
	}
}
