/*
 * Presents, as a tree node in the Deleted state, up to two file modifications, a source one and a
 * data one, either of which may be null. The constructor stores both, takes visibility from the
 * ShowDeletedNodes option, sets the display name and subscribes to TypeChanged and Removed on each
 * non-null modification. Dispose drops those same subscriptions. The node removes itself when a
 * modification is removed, gains the Deleted flag or stops being Moved. Wherever a single value is
 * needed, the source modification wins over the data one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.CoreUtil.Windows;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    public sealed class DeletedModuleViewModel : NodeViewModel, IModificationHolder
    {
        private readonly FileModification datModification;
        private readonly FileModification sourceModification;

        public DeletedModuleViewModel(ParentNodeViewModel parent, IDispatcher dispatcher, FileModification sourceModification, FileModification datModification)
            : base(parent, dispatcher)
        {
            this.sourceModification = sourceModification;
            this.datModification = datModification;

            // Visibility follows the option from the start; OnOptionsChanged keeps it in step
            // afterwards.
            this.IsVisible = this.Options.ShowDeletedNodes;
            this.SetDisplayName();
            // AttachEvents skips null, so a node built from one modification subscribes only to
            // that one.
            this.AttachEvents(sourceModification);
            this.AttachEvents(datModification);
            this.State = NodeState.Deleted;
        }

        /// <summary>
        /// Yields source then data and skips nulls, so a node with neither yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<Modification> GetModifications()
        {
            if (this.sourceModification != null)
            {
                yield return sourceModification;
            }

            if (this.datModification != null)
            {
                yield return datModification;
            }
        }

        public override object NodeObject
        {
            // Falls back to the data modification when there is no source one, and is null when
            // both are missing.
            get { return this.sourceModification ?? (object)this.datModification; }
        }

        public override object SelectionObject
        {
            get { return this.sourceModification ?? (object)this.datModification; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Must undo exactly the subscriptions made in the constructor, or the
                // modifications would keep calling Remove on a disposed node.
                this.DetachEvents(sourceModification);
                this.DetachEvents(datModification);
            }

            base.Dispose(disposing);
        }

        protected override void OnOptionsChanged(string changedOption)
        {
            if (changedOption == "ShowDeletedNodes")
            {
                this.IsVisible = this.Options.ShowDeletedNodes;
            }
        }

        private void AttachEvents(FileModification fileModification)
        {
            if (fileModification != null)
            {
                fileModification.TypeChanged += this.OnTypeChanged;
                fileModification.Removed += this.OnRemoved;
            }
        }

        private void OnRemoved(object sender, EventArgs e)
        {
            this.Remove();
        }

        private void DetachEvents(FileModification fileModification)
        {
            if (fileModification != null)
            {
                fileModification.TypeChanged -= this.OnTypeChanged;
                fileModification.Removed -= this.OnRemoved;
            }
        }

        private void OnTypeChanged(object sender, ModificationTypeChangedEventArgs e)
        {
            // A bitwise test, so the node also goes when Deleted arrives combined with other
            // flags.
            if ((e.NewValue & ModificationType.Deleted) > 0)
            {
                this.Remove();
                return;
            }

            // A modification that was Moved and now has any other type no longer belongs under
            // this node; types containing Deleted have already returned above.
            if (e.OldValue == ModificationType.Moved && e.NewValue != ModificationType.Moved)
            {
                this.Remove();
            }
        }

        private void SetDisplayName()
        {
            if (this.sourceModification != null)
            {
                // Shows the name without folder or extension, e.g. a CurrentName of dir/Main.src
                // shows as Main.
                this.DisplayName = Path.GetFileNameWithoutExtension(sourceModification.CurrentName);
            }
            else if (this.datModification != null)
            {
                this.DisplayName = Path.GetFileNameWithoutExtension(datModification.CurrentName);
            }
            else
            {
                this.DisplayName = string.Empty;
            }
        }

        public override object ToolTip
        {
            get
            {
                try
                {
                    var sb = new StringBuilder();

                    if (sourceModification != null)
                    {
                        sb.AppendLine(this.sourceModification.GetModificationDescription());
                    }

                    if (datModification != null)
                    {
                        sb.AppendLine(this.datModification.GetModificationDescription());
                    }

                    // AppendLine ends each description with a line break. Trimming \n and then \r
                    // removes only the final break and keeps the one between two descriptions. The
                    // result is empty when both modifications are null.
                    return sb.ToString().TrimEnd('\n').TrimEnd('\r');
                }
                catch (Exception ex)
                {
                    // Any failure while describing a modification is logged and leaves the node
                    // without a tooltip.
                    this.TraceLogger.Error(ex.ToString());
                    return null;
                }
            }
        }
    }
}
