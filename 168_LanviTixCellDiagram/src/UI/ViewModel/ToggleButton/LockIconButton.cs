/*
 * Ties a lock toggle to the node's visual object when it implements ILockableObject. The checked
 * state is cached in a field. The constructor loads it through UpdateIcon, the setter writes it
 * back to the object, and the IsLockedChanged handler pulls external changes in. Every change also
 * refreshes the parent node's three buttons and this node's remove button, then re-renders the
 * window.
 */
using System;
using LanviTix.CellDiagram.Icons;
using LanviTix.CellDiagram.UI.View;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    public sealed class LockIconButton : ToggleButtonBase
    {
        private bool isChecked;

        public LockIconButton(ICellDiagramNodeView cellDiagramNode, ICustomizationService customizationService) : base(
            cellDiagramNode,
            customizationService)
        {
            UpdateIcon();
        }

        public override string[] Icons => new[] {
            CustomizationService.GetIconPath(IconNames.Unlock),
            CustomizationService.GetIconPath(IconNames.Lock),
            CustomizationService.GetIconPath(IconNames.IntermediateLock)};

        public override IconState IconState => GetIconState();

        public override bool IconVisibility => IsIconVisible();

        public override bool IsChecked
        {
            get
            {
                // Each read re-attaches the handler by removing it and adding it again, so
                // repeated reads leave exactly one subscription. The subscription starts on the
                // first read, not in the constructor.
                if (CellDiagramNode.Node?.VisualObject is ILockableObject lockableObject)
                {
                    lockableObject.IsLockedChanged -= SimComponent_OnIsLockedChanged;
                    lockableObject.IsLockedChanged += SimComponent_OnIsLockedChanged;
                }

                return isChecked;
            }
            set
            {
                // The early return on an unchanged value ends the round trip when the object's
                // IsLockedChanged reports a lock that this setter wrote.
                if (isChecked == value) return;

                isChecked = value;

                if (CellDiagramNode.Node?.VisualObject is ILockableObject obj)
                {
                    obj.IsLocked = value;
                }

                // The parent's buttons re-read their state, so aggregate icons on the parent
                // reflect this child's change.
                if (CellDiagramNode.Parent is ICellDiagramNodeView parentNode)
                {
                    parentNode.LockIconButton.UpdateIcon();
                    parentNode.VisibleIconButton.UpdateIcon();
                    parentNode.RemoveIconButton.UpdateIcon();
                }

                OnPropertyChanged(nameof(IconVisibility));
                OnPropertyChanged(nameof(IconName));
                OnPropertyChanged(nameof(IsChecked));

                // This node's remove button is refreshed because its visibility depends on the
                // lock state.
                CellDiagramNode.RemoveIconButton?.UpdateIcon();
                CellDiagramNode.WindowRender();
            }
        }

        public override ButtonType ButtonType => ButtonType.LockButton;

        internal void SimComponent_OnIsLockedChanged(object sender, EventArgs e)
        {
            if (!(CellDiagramNode.Node.VisualObject is ILockableObject lockableObject)) return;
            // If the values already match, nothing happens. Otherwise the setter runs, which
            // writes the same value back to the object and then fires the notifications.
            if (isChecked == lockableObject.IsLocked) return;

            IsChecked = lockableObject.IsLocked;
            OnPropertyChanged(nameof(IconName));
            OnPropertyChanged(nameof(IsChecked));
        }

        /// <summary>
        /// Called through UpdateIcon, including from the constructor. It sets the field directly
        /// and bypasses the setter, so nothing is written back. A missing, invalid or non-lockable
        /// object reads as unlocked.
        /// </summary>
        protected override void InitProperties()
        {
            if (CellDiagramNode?.Node?.VisualObject is ILockableObject lockableObject &&
                CellDiagramNode.Node.VisualObject.IsValid)
            {
                isChecked = lockableObject.IsLocked;
            }
            else
            {
                isChecked = false;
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
            if (!(CellDiagramNode.Node?.VisualObject is ILockableObject)) return false;

            bool isMouseOver = CellDiagramNode.Node.IsLockPadIconVisible && CellDiagramNode.IsMouseOver;
            // The icon is shown only for lockable objects whose node allows a lock pad, and then
            // either on hover or while locked.
            bool isChecked = CellDiagramNode.Node.IsLockPadIconVisible && IsChecked;

            return isMouseOver || isChecked;
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is detached only while the visual object is still valid.
            if (CellDiagramNode.Node?.VisualObject != null &&
                CellDiagramNode.Node.VisualObject.IsValid)
            {
                if (CellDiagramNode.Node.VisualObject is ILockableObject lockableObject)
                {
                    lockableObject.IsLockedChanged -= SimComponent_OnIsLockedChanged;
                }
            }

            base.Dispose(disposing);
        }
    }
}
