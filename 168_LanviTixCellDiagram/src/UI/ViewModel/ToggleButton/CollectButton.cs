/*
 * Aggregates one kind of per-node toggle (remove, visibility or lock, fixed by ButtonType) across
 * every child of a diagram node. Reads are derived on the fly from the children's own buttons:
 * visibility checks hover and the children's icon flags, and checked state and icon state come
 * from their IsChecked values. Writes fan the value out to each child. Icons and the remove
 * button's state come from the first child's matching button, exposed through ToggleButton. No
 * state of its own is kept besides the application used to build the remove command.
 */
using LanviTix.CellDiagram.UI.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TelveVo.Create3D;
using LanviTix.CellDiagram.UI.ViewModel.Command;
using TelveVo.UX.Shared;
using static Caliburn.Micro.IoC;

namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    internal class CollectButton : ToggleButtonBase, ICollectButton
    {
        public CollectButton(ICellDiagramNodeView cellDiagramNode, ICustomizationService customizationService, TelveVo.Create3D.IApplication application, ButtonType buttonType) : base(cellDiagramNode,
            customizationService)
        {
            this.application = application;
            ButtonType = buttonType;
        }

        public override bool IconVisibility
        {
            get
            {
                // With no children the button stays hidden, which also stops the All() checks
                // below from being true over an empty set.
                if (!CellDiagramNode.Children.Any()) return false;

                switch (ButtonType)
                {
                    case ButtonType.RemoveButton:
                        // Remove is shown only on hover, and only when every child would show its
                        // own remove icon and no child is locked. One locked child hides it.
                        return CellDiagramNode.Children.All(x =>
                            (x as ICellDiagramNodeView)?.Node.IsRemoveIconVisible == true &&
                            (x as ICellDiagramNodeView)?.LockIconButton.IsChecked == false) &&
                               CellDiagramNode.IsMouseOver;
                    case ButtonType.VisibleButton:
                        // Visibility shows on hover if at least one child offers a visibility
                        // icon. It also stays shown without hover while any child is hidden.
                        return (CellDiagramNode.Children.Any(x => (x as ICellDiagramNodeView)?.Node.IsVisibilityIconVisible == true) &&
                                CellDiagramNode.IsMouseOver) ||
                               CellDiagramNode.Children.Any(x => (x as ICellDiagramNodeView)?.VisibleIconButton.IsChecked == false);
                    case ButtonType.LockButton:
                        // Lock shows on hover only if every child offers a lock pad. It stays
                        // shown without hover while any child is locked.
                        return (CellDiagramNode.Children.All(x => (x as ICellDiagramNodeView)?.Node.IsLockPadIconVisible == true) &&
                                CellDiagramNode.IsMouseOver) ||
                               CellDiagramNode.Children.Any(x => (x as ICellDiagramNodeView)?.LockIconButton.IsChecked == true);
                }

                throw new NotSupportedException("ButtonType");
            }
        }

        public override bool IsChecked
        {
            get
            {
                // Checked means every child's matching button is checked. All() over an empty
                // Children is true, so a node with no children reads as checked.
                switch (ButtonType)
                {
                    case ButtonType.RemoveButton:
                        {
                            return CellDiagramNode.Children.All(x => (x as ICellDiagramNodeView)?.RemoveIconButton.IsChecked == true);
                        }
                    case ButtonType.VisibleButton:
                        {
                            return CellDiagramNode.Children.All(x => (x as ICellDiagramNodeView)?.VisibleIconButton.IsChecked == true);
                        }
                    case ButtonType.LockButton:
                        {
                            return CellDiagramNode.Children.All(x => (x as ICellDiagramNodeView)?.LockIconButton.IsChecked == true);
                        }
                }

                throw new NotSupportedException("ButtonType");
            }

            set
            {
                //Write new value for all nodes
                foreach (ICellDiagramNodeView cellDiagramNode in CellDiagramNode.Children.Cast<ICellDiagramNodeView>())
                {
                    switch (ButtonType)
                    {
                        case ButtonType.RemoveButton:
                            {
                                cellDiagramNode.RemoveIconButton.IsChecked = value;
                                break;
                            }
                        case ButtonType.VisibleButton:
                            {
                                cellDiagramNode.VisibleIconButton.IsChecked = value;
                                cellDiagramNode.VisibleIconButton.UpdateIcon();
                                break;
                            }
                        case ButtonType.LockButton:
                            {
                                cellDiagramNode.LockIconButton.IsChecked = value;
                                cellDiagramNode.LockIconButton.UpdateIcon();
                                break;
                            }
                        default:
                            throw new NotSupportedException("ButtonType");
                    }
                }
            }
        }

        public override ButtonType ButtonType { get; }

        public override string[] Icons => ToggleButton.Icons;

        public override IconState IconState
        {
            get
            {
                // The children are materialised once so that both predicates in
                // GetIconStateForButton judge the same snapshot.
                List<ICellDiagramNodeView> nodeViews = CellDiagramNode.Children.Cast<ICellDiagramNodeView>().ToList();
                switch (ButtonType)
                {
                    case ButtonType.VisibleButton:
                        {
                            return GetIconStateForButton(nodeViews, x => x.VisibleIconButton.IsChecked, x => !x.VisibleIconButton.IsChecked);
                        }
                    case ButtonType.LockButton:
                        {
                            return GetIconStateForButton(nodeViews, x => x.LockIconButton.IsChecked, x => !x.LockIconButton.IsChecked);
                        }
                    case ButtonType.RemoveButton:
                        {
                            // The remove state is not aggregated; it is taken from the first
                            // child's remove button.
                            return ToggleButton.IconState;
                        }
                }

                throw new NotSupportedException("IconState");
            }
        }

        public ICommand RemoveNodeRelayCommand
        {
            get
            {
                if (ButtonType == ButtonType.RemoveButton)
                {
                    // A new RemoveNodeCommand is built on every read, with the message box service
                    // resolved from the Caliburn.Micro IoC container. Other button types get null,
                    // so a binding receives no command.
                    var removeNodeCommand = new RemoveNodeCommand(CellDiagramNode, application, Get<IMessageBoxService>());
                    return removeNodeCommand.Command;
                }
                else
                {
                    return null;
                }
            }
        }

        public IToggleButton ToggleButton
        {
            get
            {
                switch (ButtonType)
                {
                    case ButtonType.RemoveButton:
                        // Returns the first child's button of the matching type. The result is
                        // null when there are no children or the first child is not an
                        // ICellDiagramNodeView.
                        return (CellDiagramNode.Children.FirstOrDefault() as ICellDiagramNodeView)?.RemoveIconButton;

                    case ButtonType.VisibleButton:
                        return (CellDiagramNode.Children.FirstOrDefault() as ICellDiagramNodeView)?.VisibleIconButton;

                    case ButtonType.LockButton:
                        return (CellDiagramNode.Children.FirstOrDefault() as ICellDiagramNodeView)?.LockIconButton;
                }

                throw new NotSupportedException("ButtonType");
            }
        }

        private readonly TelveVo.Create3D.IApplication application;

        /// <summary>
        /// Returns On if every node satisfies the on-predicate, Off if every node satisfies the
        /// off-predicate, and Intermediate otherwise. Example: three children with two locked, so
        /// neither All() holds and the result is Intermediate. With no nodes, both Any() guards
        /// fail, which also gives Intermediate.
        /// </summary>
        private static IconState GetIconStateForButton(IReadOnlyCollection<ICellDiagramNodeView> nodeViews,
            Func<ICellDiagramNodeView, bool> predicateOnState,
            Func<ICellDiagramNodeView, bool> predicateOffState)
        {
            if (nodeViews.Any() && nodeViews.All(predicateOnState))
            {
                return IconState.On;
            }

            if (nodeViews.Any() && nodeViews.All(predicateOffState))
            {
                return IconState.Off;
            }

            return IconState.Intermediate;
        }
    }
}
