using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Finders;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// The statements of a function or block in source order; each added statement gets its
    /// owner as container (and as parent when it has none yet).
    /// </summary>
    public class StatementList : Collection<IKrlStatement>
    {
        private readonly KrlNode owner;

        public StatementList(KrlNode owner)
        {
            this.owner = owner;
        }

        public IEnumerable<IKrlCall> GetCalls()
        {
            return CallFinder.GetCalls(this);
        }

        public IEnumerable<IKrlIdentifierReference> GetIdReferences()
        {
            return ModelWalker.GetIdReferences(this);
        }

        protected override void InsertItem(int index, IKrlStatement item)
        {
            base.InsertItem(index, item);
            Adopt(item);
        }

        protected override void SetItem(int index, IKrlStatement item)
        {
            base.SetItem(index, item);
            Adopt(item);
        }

        private void Adopt(IKrlStatement item)
        {
            if (item == null)
                return;
            if (owner is IStatementContainer container)
                item.Container = container;
            if (item is KrlNode node && node.Parent == null)
                node.Parent = owner;
        }
    }
}
