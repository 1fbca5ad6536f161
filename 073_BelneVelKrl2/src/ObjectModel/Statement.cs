/*
 * Serves as the abstract base for KRL statements. It keeps the container a statement sits in and
 * finds its neighbours from its index in the container's Statements list. It also holds the
 * trailing comment, both as text and as an element.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Contracts;
    using Interfaces;

    abstract class Statement : KrlElement, IKrlStatement
    {
        public abstract void AcceptVisitor(IStatementVisitor visitor);

        public IStatementContainer Container { get; set; }

        public IKrlStatement Previous
        {
            get
            {
                if (this.Container == null)
                {
                    return null;
                }

                // Gives null for the first statement, and also when this statement is not found,
                // because IndexOf then gives -1 and the position becomes -2.
                int position = this.Container.Statements.IndexOf(this) - 1;

                if (position < 0)
                {
                    return null;
                }

                return this.Container.Statements[position];
            }
        }

        public IKrlStatement Next
        {
            get
            {
                if (this.Container == null)
                {
                    return null;
                }

                int position = this.Container.Statements.IndexOf(this) + 1;

                // The last statement in the container has no next statement.
                if (position >= this.Container.Statements.Count)
                {
                    return null;
                }

                return this.Container.Statements[position];
            }
        }

        public virtual string Comment { get; set; }
        public IKrlComment CommentElement { get; set; }
    }
}
