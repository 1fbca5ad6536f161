/*
 * A ToolTip that lists the messages of the lock conditions currently locking an element, beside
 * the element's original content and header. IsLocked, LockConditionInfos and IsSeparatorVisible
 * are recomputed on every read. They are announced through PropertyChanged whenever the condition
 * raises RequerySuggested. Setting LockCondition moves that subscription from the old condition to
 * the new one, and Dispose clears it to detach.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.LockConditions
{
    public class ToolTipWithLockConditionInfo : ToolTip, INotifyPropertyChanged, IDisposable
    {
        public static readonly DependencyProperty LockConditionProperty = DependencyProperty.RegisterAttached("LockCondition", typeof(ILockCondition), typeof(ToolTipWithLockConditionReaction), new PropertyMetadata(null, OnLockConditionSet));

        private const string ToolTipStyle = "toolTipStyle";

        protected ToolTipWithLockConditionInfo(ILockCondition lockCondition)
        {
            // LoadToolTipStyle throws ResourceReferenceKeyNotFoundException when the style key is
            // missing, so construction fails.
            Style = LoadToolTipStyle();
            // Setting the property triggers OnLockConditionSet, which subscribes and immediately
            // raises RequerySuggested, so bindings get their first values right away.
            LockCondition = lockCondition;
            Name = "ToolTipWithLockConditionInfo";
        }

        #region INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public bool HasOriginalContent => Content != null || Header != null;

        /// <summary>
        /// A plain CLR property without change notification, since ToolTip has no Header of its
        /// own; LockConditionBehavior copies it in and back out.
        /// </summary>
        public object Header { get; set; }

        public bool IsLocked => LockCondition?.IsLocked == true;

        public bool IsSeparatorVisible => HasOriginalContent && IsLocked;

        public ILockCondition LockCondition
        {
            get { return (ILockCondition)GetValue(LockConditionProperty); }
            set { SetValue(LockConditionProperty, value); }
        }

        /// <summary>
        /// Only messages whose lock value is true are returned. Example: {"Read only": true, "No
        /// license": false} gives ["Read only"]; a null condition gives null.
        /// </summary>
        public IEnumerable<string> LockConditionInfos => LockCondition?.GetLockInfo().Where(kvp => kvp.Value).Select(kvp => kvp.Key);

        public static ToolTipWithLockConditionInfo Create(ILockCondition lockCondition)
        {
            return new ToolTipWithLockConditionInfo(lockCondition);
        }

        protected virtual void Dispose(bool disposing)
        {
            LockCondition = null;
        }

        private static void AddLockConditionUpdateTrigger(ILockCondition newLockCondition, ToolTipWithLockConditionInfo toolTipWithLockConditions)
        {
            newLockCondition.RequerySuggested += toolTipWithLockConditions.OnLockConditionRequerySuggested;
        }

        private static Style LoadToolTipStyle()
        {
            if(Application.LoadComponent(new Uri(@"/LanviTix.Utils;component/StyleGuide/LockTooltip.xaml", UriKind.RelativeOrAbsolute)) is ResourceDictionary toolTipStyleResource
                && toolTipStyleResource.Contains(ToolTipStyle))
            {
                return (Style)toolTipStyleResource[ToolTipStyle];
            }

            throw new ResourceReferenceKeyNotFoundException("Lock condition tool tip style not found.", ToolTipStyle);
        }

        private static void OnLockConditionSet(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var lockToolTip = (ToolTipWithLockConditionInfo)dependencyObject;

            var newLockCondition = eventArgs.NewValue as ILockCondition;
            var oldLockCondition = eventArgs.OldValue as ILockCondition;

            if (ReferenceEquals(oldLockCondition, newLockCondition))
            {
                return;
            }

            if (oldLockCondition != null)
            {
                RemoveLockConditionUpdateTrigger(oldLockCondition, lockToolTip);
            }

            if (newLockCondition != null)
            {
                AddLockConditionUpdateTrigger(newLockCondition, lockToolTip);
            }

            // Raising right after subscribing pushes the current state through
            // OnLockConditionRequerySuggested; it reaches every listener of the condition, not
            // only this tooltip.
            newLockCondition?.RaiseRequerySuggested();
        }

        private static void RemoveLockConditionUpdateTrigger(ILockCondition oldLockCondition, ToolTipWithLockConditionInfo toolTipWithLockConditions)
        {
            oldLockCondition.RequerySuggested -= toolTipWithLockConditions.OnLockConditionRequerySuggested;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Virtual so derived tooltips can react to the same requery; the three notifications cover
        /// the properties that depend on the condition.
        /// </summary>
        protected virtual void OnLockConditionRequerySuggested(object sender, EventArgs eventArgs)
        {
            OnPropertyChanged(nameof(IsLocked));
            OnPropertyChanged(nameof(LockConditionInfos));
            OnPropertyChanged(nameof(IsSeparatorVisible));
        }
    }
}
