/*
 * Base completion item: Content shows Text, with no image or description, and a default priority
 * of 10,000,000 that subclasses can change.
 */
using System.Windows.Media;

namespace BelneVel.Controls.CodeCompletion
{
    public class CompletionItem : ICompletionItem
    {
        protected double priority = 10_000_000;

        public virtual ImageSource Image => null;

        public virtual string Text { get; set; }

        public virtual object Content => Text;

        public virtual object Description => null;

        public virtual double Priority => priority;
    }
}
