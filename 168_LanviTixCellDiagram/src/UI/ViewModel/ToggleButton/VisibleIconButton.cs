/*
 * Ties a visibility toggle to the node's visual object. The checked state is cached in a field and
 * loaded through UpdateIcon. The setter writes IsVisible, and a listener on the object's "Visible"
 * property pulls external changes back in. A change refreshes the parent's three buttons and this
 * node's remove button, then re-renders the window. The listener attached in the constructor is
 * removed in Dispose.
 */
using LanviTix.CellDiagram.Icons;
using LanviTix.CellDiagram.UI.View;
using System.ComponentModel;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    public sealed class VisibleIconButton : ToggleButtonBase
    {
        private bool isChecked;

        public VisibleIconButton(ICellDiagramNodeView cellDiagramNode, ICustomizationService customizationService) : base(
            cellDiagramNode,
            customizationService)
        {
            // Listens to the object's "Visible" property, if it exposes one that raises change
            // notifications. The handler at the bottom copies IsVisible into IsChecked.
            if ((CellDiagramNode.Node?.VisualObject as IPropertyContainer)?.GetProperty("Visible") is INotifyPropertyChanged value)
            {
                value.PropertyChanged += OnPropertyChanged;
            }

            UpdateIcon();
        }

        public override string[] Icons => new[] {
            CustomizationService.GetIconPath(IconNames.Invisible),
            CustomizationService.GetIconPath(IconNames.Visible),
            CustomizationService.GetIconPath(IconNames.IntermediateVisibility)
        };

        public override IconState IconState => GetIconState();

        public override bool IconVisibility => IsIconVisible();

        public override bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Writing IsVisible can raise the Visible change, which calls this setter again
                // with the same value. The early return stops there.
                if (isChecked == value) return;

                isChecked = value;
                if (CellDiagramNode.Node?.VisualObject != null)
                {
                    CellDiagramNode.Node.VisualObject.IsVisible = value;
                }

                // The parent's buttons re-read their state, so its aggregate icons follow this
                // change.
                if (CellDiagramNode.Parent is ICellDiagramNodeView parentNode)
                {
                    parentNode.LockIconButton.UpdateIcon();
                    parentNode.VisibleIconButton.UpdateIcon();
                    parentNode.RemoveIconButton.UpdateIcon();
                }

                OnPropertyChanged(nameof(IconVisibility));
                OnPropertyChanged(nameof(IconName));
                OnPropertyChanged(nameof(IsChecked));

                CellDiagramNode.RemoveIconButton?.UpdateIcon();
                CellDiagramNode.WindowRender();
            }
        }

        public override ButtonType ButtonType => ButtonType.VisibleButton;

        protected override void Dispose(bool disposing)
        {
            if (CellDiagramNode.Node?.VisualObject != null &&
                CellDiagramNode.Node.VisualObject.IsValid)
            {
                if ((CellDiagramNode.Node.VisualObject as IPropertyContainer)?.GetProperty("Visible") is INotifyPropertyChanged property)
                {
                    property.PropertyChanged -= OnPropertyChanged;
                }
            }

            base.Dispose(disposing);
        }

        protected override void InitProperties()
        {
            if (CellDiagramNode?.Node?.VisualObject != null &&
                CellDiagramNode.Node.VisualObject.IsValid)
            {
                isChecked = CellDiagramNode.Node.VisualObject.IsVisible;
            }
            else
            {
                // With no valid object the node is treated as visible, so the icon reads On and
                // the hidden clause in IsIconVisible is false.
                isChecked = true;
            }
        }

        private IconState GetIconState()
        {
            if (!IsChecked)
            {
                return IconState.Off;
            }

            return IconState.On;
        }

        private bool IsIconVisible()
        {
            if (CellDiagramNode.Node == null) return false;

            var isMouseOver = CellDiagramNode.Node.IsVisibilityIconVisible && CellDiagramNode.IsMouseOver;
            // The icon is shown on hover, and also without hover while the node is hidden.
            var isChecked = CellDiagramNode.Node.IsVisibilityIconVisible && !IsChecked;

            return isMouseOver || isChecked;
        }

        /// <summary>
        /// This overloads the base OnPropertyChanged(string). It ignores which property changed and
        /// copies IsVisible, so the setter's early return absorbs unrelated or repeated events.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsChecked = CellDiagramNode.Node.VisualObject.IsVisible;
        }
    }
}
