/*
 * Placeholder row appended after the first fifty items of a long array or list; ShowAll asks the
 * parent to load all of its components, which rebuilds the parent's child list without that limit.
 * It has no name or value of its own and supports no edits and no identifier.
 */
using System;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Rows
{
    internal class LazyLoadingComponentRow : ComponentRow
    {
        public LazyLoadingComponentRow(RowBase parent)
            : base(parent)
        {
        }

        public void ShowAll()
        {
            Parent.LoadAllComponents();
        }

        protected override void LoadChilds() => throw new NotSupportedException();
        protected override void SetNewName(string value) => throw new NotSupportedException();
        protected override void SetNewValue(string value) => throw new NotSupportedException();
        protected override void SetNewPath(string value) => throw new NotSupportedException();
        protected override void SetNewGroupName(string value) => throw new NotSupportedException();
        public override string GetKrlIdentifier() => throw new NotSupportedException();
    }
}
