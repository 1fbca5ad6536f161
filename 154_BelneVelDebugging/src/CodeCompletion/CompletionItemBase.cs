/*
 * Base for completion items tied to a KRL module: the popup shows the item text beside the module
 * name, and insertion defaults to that text.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.Debugging.CodeCompletion
{
	public abstract class CompletionItemBase : CompletionItem
	{
		public abstract IKrlModule Module { get; }

		public override object Content
		{
			get { return new CompletionItemContent(this.Text, this.Module.Name); }
		}

		public virtual string InsertionText
		{
			get { return Text; }
		}
	}
}
