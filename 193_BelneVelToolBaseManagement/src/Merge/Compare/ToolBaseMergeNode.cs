/*
 * Represents one row of the tool-base comparison, pairing a target and a source
 * ToolBaseMergeElement under an optional parent node. It is a leaf with no children. Changes to
 * visibility or source selection call Update on the parent when that parent is a GroupMergeNode.
 * MergeStatus and ParentDescriptionMergeAction are computed on each read, and Dispose releases
 * disposable icons and clears both sides.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using System;
    using System.Collections.Generic;

    using BelneVel.Merge;
    using BelneVel.Merge.UI;
    using BelneVel.ToolBaseManagement.Properties;
    using BelneVel.ToolBaseManagement.Merge.ViewModel;

    /// <summary>
    /// The single entry for tool-base comparison.
    /// </summary>
    internal class ToolBaseMergeNode : MergeData<ToolBaseMergeElement>, IMergeNode
    {
        private bool disposed;

        private bool isExpanded;

        private bool isSelected;

        private bool isVisible;

        /// <summary>
        /// Null means nothing has been chosen yet, and the getter reports it as false.
        /// </summary>
        private bool? sourceSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseMergeNode" /> class.
        /// </summary>
        public ToolBaseMergeNode()
        {
            // The field starts false, so this assignment raises a notification. Parent is still
            // unset at this point, so no group update happens.
            this.IsVisible = true;
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IMergeNode Parent { get; set; }

        public MergeStatus MergeStatus
        {
            get
            {
                // Creates a new status object on each read. NotificationType is Info only when the
                // node is disabled and its merge action is not None; disabled with None gives
                // None.
                return new MergeStatus
                           {
                               IsEnabled = this.IsEnabled,
                               Notification = this.ToolTip,
                               NotificationType = !this.IsEnabled && MergeAction != MergeAction.None
                                                      ? NotificationType.Info
                                                      : NotificationType.None
                           };
            }
        }

        /// <summary>
        /// The target's name wins; the source's name is used only when there is no target or the
        /// target's name is null.
        /// </summary>
        public string Name => this.Target?.Name ?? this.Source?.Name;

        public object Icon { get; }
        
        public GroupMergeNode Group => this.Parent as GroupMergeNode;

        public bool HasChildren => false;
        public IReadOnlyCollection<IMergeNode> Children => null;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                if (value == this.isVisible)
                {
                    return;
                }

                this.isVisible = value;
                this.FirePropertyChanged(() => this.IsVisible);
                // Runs after the field is stored and the notification is raised, so the group sees
                // the new visibility.
                this.Group?.Update();
            }
        }

        public bool? SourceSelected
        {
            get
            {
                return this.sourceSelected ?? false;
            }

            set
            {
                // Compares against the raw field, so assigning false to an unset node is stored
                // and raises a notification even though the getter already returned false.
                if (value == this.sourceSelected)
                {
                    return;
                }

                // A disabled node silently ignores selection changes and raises no notification.
                if (!this.IsEnabled)
                {
                    return;
                }

                this.sourceSelected = value;
                this.FirePropertyChanged(() => this.SourceSelected);
                this.Group?.Update();
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (value == this.isSelected)
                {
                    return;
                }

                this.isSelected = value;
                this.FirePropertyChanged(() => this.IsSelected);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                if (value == this.isExpanded)
                {
                    return;
                }

                this.isExpanded = value;
                this.FirePropertyChanged(() => this.IsExpanded);
            }
        }

        public MergeAction ParentDescriptionMergeAction
        {
            get
            {
                // A side counts as missing when it is null or an EmptyMergeElement; if either side
                // is missing, no parent highlight applies.
                if (this.Target.IsNull() || Source.IsNull())
                {
                    return MergeAction.None;
                }

                // Parent descriptions compare by value, so two TcpDescription instances with the
                // same name, frame, load data and object description count as equal.
                if (!Equals(this.Target.Parent, this.Source.Parent))
                {
                    return MergeAction.Highlighting;
                }

                // For two base elements with equal parents, a different external offset driver
                // connection still produces Highlighting.
                var target = this.Target as BaseMergeElement;
                var source = this.Source as BaseMergeElement;
                if (target != null && source != null
                    && Equals(target.Parent, source.Parent)
                    && !Equals(target.ExternalOffsetDriverDriverConnection, source.ExternalOffsetDriverDriverConnection))
                {
                    return MergeAction.Highlighting;
                }

                return MergeAction.None;
            }
        }

        public string ToolTip { get; set; }

        public bool SupportsMerge(out string message)
        {
            // Returns true when there is no source or no parent. A MachineDescription on the
            // source's parent, which the factory builds for kinematic machines, makes it return
            // false with the resource message.
            if (!(this.Source?.Parent?.ObjectDescription is MachineDescription))
            {
                message = null;
                return true;
            }

            message = Resources.BaseOnMachineNotSupported;
            return false;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>
        /// true
        /// </c>
        /// to release both managed and unmanaged resources;
        /// <c>
        /// false
        /// </c>
        /// to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Calls after the first do nothing.
            if (this.disposed)
            {
                return;
			}

            if (disposing)
            {
                (this.Icon as IDisposable)?.Dispose();
                // Each icon is disposed only if it implements IDisposable, and the element's Icon
                // is cleared afterwards.
                if (Target != null)
                {
                    (Target.Icon as IDisposable)?.Dispose();
                    Target.Icon = null;
                }

                if (Source != null)
                {
                    (Source.Icon as IDisposable)?.Dispose();
                    Source.Icon = null;
                }

                // Assigns Source first and then Target, and both go through the MergeData setters,
                // which raise notifications when a value was set.
                Target = Source = null;
            }

            this.disposed = true;
        }
    }
}
