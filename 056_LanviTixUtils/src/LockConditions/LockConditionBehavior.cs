/*
 * Attached property that binds an ILockCondition to a FrameworkElement. Setting it replaces the
 * element's tooltip with a ToolTipWithLockConditionReaction whose callback keeps IsEnabled equal
 * to the inverse of IsLocked. Clearing or replacing it restores an ordinary tooltip and re-enables
 * the element. The original tooltip's header and content are carried into the lock tooltip, so
 * they are still shown next to the lock messages. A data context change on the element undoes the
 * whole setup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Utils.LockConditions
{
    /// <summary>
    ///     <para>
    ///         Has to be used in xaml.
    ///         Will extend the attached element with a tooltip that informs the user about why the element might be disabled.
    ///     </para>
    ///     <para>
    ///         This will be accomplished by extending the controls tooltip with a special tooltip
    ///     </para>
    /// </summary>
    public static class LockConditionBehavior
    {
        /// <summary>
        ///     Gets or sets the lock condition that automatically updates the <see cref="FrameworkElement.IsEnabled" /> property.
        /// </summary>
        public static readonly DependencyProperty LockConditionProperty = DependencyProperty.RegisterAttached("LockCondition", typeof(ILockCondition), typeof(LockConditionBehavior), new PropertyMetadata(null, OnLockConditionSet));

        public static ILockCondition GetLockCondition(FrameworkElement element)
        {
            return (ILockCondition)element.GetValue(LockConditionProperty);
        }

        public static void SetLockCondition(FrameworkElement element, ILockCondition lockCondition)
        {
            element.SetValue(LockConditionProperty, lockCondition);
        }
        
        private static void AddLockCondition(ILockCondition lockCondition, FrameworkElement uiElement)
        {
            // The lambda is an assignment expression whose value is the new IsEnabled, which lets
            // it serve as the Func<bool>; it runs on every RequerySuggested of the condition.
            var lockTooltip = ToolTipWithLockConditionReaction.Create(lockCondition, () => uiElement.IsEnabled = !lockCondition.IsLocked);

            if (uiElement.ToolTip is HeaderedToolTip headeredToolTip)
            {
                lockTooltip.Header = headeredToolTip.Header;
            }

            // Cases are tried in order: a tooltip control with content keeps that content, and a
            // plain string tooltip is reused. With no content, the Name of an INamed data context
            // is shown. Example: ToolTip="Save" yields Content "Save"; an empty ToolTip on an
            // element whose data context is INamed yields its Name.
            switch (uiElement.ToolTip)
            {
                case ContentControl toolTipContentControl when toolTipContentControl.Content != null:
                    lockTooltip.Content = toolTipContentControl.Content;
                    break;
                case string toolTipText:
                    lockTooltip.Content = toolTipText;
                    break;
                case null when uiElement.DataContext is INamed node:
                    lockTooltip.Content = node.Name;
                    break;
                case ToolTip _ when uiElement.DataContext is INamed node2:
                    lockTooltip.Content = node2.Name;
                    break;
                default:
                    lockTooltip.Content = null;
                    break;
            }

            uiElement.ToolTip = lockTooltip;
            // Without this, a disabled element would not show its tooltip, hiding the lock
            // messages exactly while the element is locked.
            ToolTipService.SetShowOnDisabled(uiElement, true);
            uiElement.DataContextChanged += UiElement_DataContextChanged;
        }

        private static void OnLockConditionSet(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var uiElement = dependencyObject as FrameworkElement;

            if (uiElement == null)
            {
                throw new ArgumentException("This behavior is only available for FrameworkElements.", nameof(dependencyObject));
            }

            // The old tooltip is restored before the new one is built, so the new lock tooltip
            // copies the original content rather than wrapping the previous lock tooltip.
            if (eventArgs.OldValue is ILockCondition oldLockCondition)
            {
                RemoveLockCondition(uiElement);
            }

            var newLockCondition = eventArgs.NewValue as ILockCondition;
            if (newLockCondition == null)
            {
                return;
            }

            AddLockCondition(newLockCondition, uiElement);
        }

        private static void RemoveLockCondition(FrameworkElement uiElement)
        {
            if ((uiElement.ToolTip as ToolTipWithLockConditionInfo) is ToolTipWithLockConditionInfo oldLockToolTip)
            {
                if (oldLockToolTip.Header == null)
                {
                    uiElement.ToolTip = new ToolTip { Content = oldLockToolTip.Content };
                }
                else
                {
                    uiElement.ToolTip = new HeaderedToolTip { Content = oldLockToolTip.Content, Header = oldLockToolTip.Header };
                }

                // Disposing clears the tooltip's LockCondition, which unsubscribes it from the
                // condition's RequerySuggested.
                oldLockToolTip.Dispose();
            }

            uiElement.IsEnabled = true;
            ToolTipService.SetShowOnDisabled(uiElement, false);
            uiElement.DataContextChanged -= UiElement_DataContextChanged;
        }

        private static void UiElement_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = sender as FrameworkElement;

            if (uiElement == null)
            {
                return;
            }

            RemoveLockCondition(uiElement);
        }
    }
}
