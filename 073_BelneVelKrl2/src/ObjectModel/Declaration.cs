/*
 * Base for declarations that sit in a statement container. Previous and Next read neighbours by
 * index in Container, and Remove and ReplaceWith edit that container.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract class Declaration : KrlElement, IKrlDeclaration
    {
        public abstract void AcceptVisitor(IStatementVisitor visitor);

        public string Comment { get; set; }

        public IKrlComment CommentElement { get; set; }

        public virtual KrlElement GetElement(int line, int column)
        {
            // Returns this declaration only when the requested column is at or before its own
            // start Column.
            if (Column < column)
                return null;
            return this;
        }

        public IStatementContainer Container { get; set; }

        public IKrlStatement Previous
        {
            get
            {
                if (Container == null)
                    return null;
                // The index is looked up on each read, so neighbours follow later edits. The first
                // and last entries report null on their outer side.
                int index = Container.IndexOf(this) - 1;
                return index < 0 ? null : Container[index];
            }
        }

        public IKrlStatement Next
        {
            get
            {
                if (Container == null)
                    return null;
                int index = Container.IndexOf(this) + 1;
                return index >= Container.Count ? null : Container[index];
            }
        }

        public void Remove()
        {
            Container.Remove(this);
        }

        public void ReplaceWith(Declaration declaration)
        {
            IStatementContainer container = Container;
            int index = container.IndexOf(this);
            // Inserting at this index pushes this declaration one place on, so removing it leaves
            // the new one in its old position. Container must be set.
            container.Insert(index, declaration);
            declaration.Container = container;
            container.Remove(this);
        }
    }
}
