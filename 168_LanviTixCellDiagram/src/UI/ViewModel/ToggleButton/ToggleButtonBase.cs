/*
 * Shared base for node toggle buttons. It holds the node view and the customization service, maps
 * IconState to an icon path, and raises property-change notifications for WPF bindings. Subclasses
 * supply the state and the icons, and can override InitProperties and Dispose(bool).
 */
using LanviTix.CellDiagram.UI.View;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    public abstract class ToggleButtonBase : INotifyPropertyChanged, IToggleButton, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICellDiagramNodeView CellDiagramNode { get; }

        public void UpdateIcon()
        {
            // InitProperties runs first so the notifications report values that were just re-read
            // from the model.
            InitProperties();
            OnPropertyChanged(nameof(IconName));
            OnPropertyChanged(nameof(IsChecked));
            OnPropertyChanged(nameof(IconVisibility));
        }

        public ICustomizationService CustomizationService { get; }

        public abstract IconState IconState { get; }

        /// <summary>
        /// The integer value of IconState indexes Icons, so each override must order its array to
        /// match the IconState numbering.
        /// </summary>
        public string IconName => Icons[(int)IconState];

        public abstract bool IconVisibility { get; }

        public abstract bool IsChecked { get; set; }

        public abstract ButtonType ButtonType { get; }

        public abstract string[] Icons { get; }

        protected ToggleButtonBase(ICellDiagramNodeView cellDiagramNode, ICustomizationService customizationService)
        {
            CellDiagramNode = cellDiagramNode ?? throw new ArgumentNullException(nameof(cellDiagramNode));
            CustomizationService = customizationService ?? throw new ArgumentNullException(nameof(customizationService));
        }

        protected virtual void InitProperties() { return; }

        /// <summary>
        /// Returns true when there are children and all satisfy the predicate, or when no child has
        /// a visual object. For an empty list the first clause fails, but All() over no items is
        /// true, so the result is true. Each child must be a concrete CellDiagramNodeView, or Cast
        /// throws.
        /// </summary>
        protected bool CheckAllNodesForProperty(Func<CellDiagramNodeView, bool> predicate)
        {
            var children = CellDiagramNode?.Children.Cast<CellDiagramNodeView>().ToList();

            //If children is not null, then check predicate
            if ((children?.Any() == true && children.All(predicate)) ||
                children.All(x => x.Node.VisualObject == null))
            {
                return true;
            }

            return false;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IDisposable Support
        /// <summary>
        /// The standard dispose pattern: subclasses detach their model handlers in Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
