/*
 * Value node whose text is given at construction and can be changed later, notifying itself and
 * its ancestors on each real change.
 */
using System;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class CustomValueSyntaxNode : ValueSyntaxNode
    {
        private string text;

        public CustomValueSyntaxNode(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // Interning shares one string instance among nodes with equal text; values assigned
            // later through the setter are stored as given.
            this.text = string.Intern(text);
        }

        public override string Text
        {
            get => text;
            set
            {
                // Assigning the current text is a no-op, so no change notification is raised.
                if (value == text)
                {
                    return;
                }

                text = value;
                NotifyChanged();
            }
        }
    }
}
