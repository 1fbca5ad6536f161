/*
 * Holds everything one property grid needs (items, resolvers, extenders, environment, margin and a
 * read-only flag) and pushes it into the grid of the view once the view is attached. The selection
 * is read-only if any item belongs to a valid volatile program; that program is found through the
 * item itself, its position frame, its statement's routine, or its routine. `Clear` empties the
 * grid and unbinds it only while the view still has this model as its `DataContext`, so a view
 * already rebound to another model is left untouched.
 */
namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using Caliburn.Micro;

    using LanviTix.Programming.PropertyEditor.Views;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.Properties;

    using TelveVo.Create3D;

    public partial class SelectedObjectsViewModel : Screen
    {
        private SelectedObjectsView selectedObjectsView;

        public SelectedObjectsViewModel(IList<INamed> items, List<IPropertyResolver> resolvers, List<IPropertyExtender> extenders, PropertyGridEnvironment propertyGridEnvironment, Thickness margin)
        {
            this.PropertyGridEnvironment = propertyGridEnvironment;
            this.Items = items;
            this.Resolvers = resolvers;
            this.Extenders = extenders;
            // A null item list is never read-only, and the flag is fixed at construction.
            this.IsReadOnly = items != null && items.Any(IsReadOnlyItem);
            this.Margin = margin;
            this.CacheViews = false;
        }

        public List<IPropertyResolver> Resolvers { get; }

        public List<IPropertyExtender> Extenders { get; }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public PropertyGridEnvironment PropertyGridEnvironment { get; }

        public IList<INamed> Items { get; }

        public Thickness Margin { get; }

        public bool IsReadOnly { get; }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            // Releases any earlier view that is still bound to this model before taking the new
            // one.
            this.Clear();

            this.selectedObjectsView = (SelectedObjectsView)view;
            this.selectedObjectsView.Margin = this.Margin;

            // The grid is filled once each time a view attaches; later changes to the model are
            // not pushed.
            this.selectedObjectsView.propertyGrid.Update(this.Items, this.Resolvers, this.Extenders, this.PropertyGridEnvironment, this.IsReadOnly);
        }

        public void Clear()
        {
            // The `DataContext` check stops this model from wiping a grid that now belongs to a
            // newer model.
            if (this.selectedObjectsView != null && this.selectedObjectsView.DataContext == this)
            {
                this.selectedObjectsView.propertyGrid.Clear();
                this.selectedObjectsView.DataContext = null;
            }

            this.selectedObjectsView = null;
        }

        private static bool IsReadOnlyItem(INamed item)
        {
            var program = GetProgram(item);
            // For example, a valid statement whose valid routine belongs to a valid volatile
            // program makes the whole selection read-only.
            return program != null && program.IsValid && program.IsVolatileProgram();
        }

        private static IProgram GetProgram(INamed item)
        {
            if (item is IProgram program)
            {
                return program;
            }

            if (item is IPositionFrame posFrame && posFrame.IsValid)
            {
                return posFrame.Program;
            }

            // Both the statement and its routine must be valid; otherwise the item yields no
            // program and does not count as read-only.
            if (item is IStatement stmt && stmt.IsValid && stmt.Routine != null && stmt.Routine.IsValid)
            {
                return stmt.Routine.Program;
            }

            if (item is IRoutine routine && routine.IsValid)
            {
                return routine.Program;
            }

            return null;
        }
    }
}
