/*
 * Leaf merge node for a single value inside an aggregate declaration. Its selection reads and
 * writes the wrapped element's Enabled flag. A change made through SourceSelected also notifies
 * the parent, so the parent can recompute its own selection. The opacity and text properties dim
 * the side that lacks the element and show "not available" for it, according to the element's add
 * or delete action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Windows;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;
using BelneVel.Merge;
using BelneVel.Merge.UI;

using MergeAction = BelneVel.Merge.MergeAction;

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    [DebuggerDisplay("{" + nameof(Name) + "}")]
    internal class ValueMergeNode : NotifyPropertyChanged, IMergeNode, IChildMergeNode
    {
        internal ValueMergeNode([NotNull] IMergeElementDescription element, [NotNull] DeclarationMergeNodeBase parent)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            this.element = element;
            this.Parent = parent;
            this.Name = this.Element.GetRelevantObject().ToKrl();
            // The compare-layer action is cast by numeric value to the merge UI's MergeAction, so
            // both enums must keep the same numbering.
            this.MergeAction = (MergeAction)element.Action;
            this.HasChildren = false;
        }

        public IReadOnlyCollection<IMergeNode> Children => null;

        public double DestinationOpacity
        {
            // Added elements do not exist in the destination, so that side is drawn at half
            // opacity.
            get => this.Element.Action == Krl2.Compare.MergeAction.Add ? 0.5 : 1d;
        }

        public IMergeElementDescription Element => this.element;

        public bool HasChildren { get; }

        public object Icon { get; }

        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        public bool IsVisible
        {
            get => this.isVisible;

            set
            {
                if (value == this.isVisible)
                {
                    return;
                }
                this.isVisible = value;
                this.FirePropertyChanged(() => this.IsVisible);
            }
        }

        public MergeAction MergeAction { get; set; }

        public MergeStatus MergeStatus { get; } = DefaultState;

        public string Name { get; set; }

        public IMergeNode Parent { get; }

        public double SourceOpacity
        {
            get => this.Element.Action == Krl2.Compare.MergeAction.Delete ? 0.5 : 1d;
        }

        /// <summary>
        /// Equal elements always read as unselected, whatever Enabled holds. The setter does
        /// nothing when the value already matches Enabled, throws on null because a value node has
        /// only two states, and otherwise writes Enabled, notifies, and tells the parent.
        /// </summary>
        public bool? SourceSelected
        {
            get
            {
                if (this.Element.Action == Krl2.Compare.MergeAction.None)
                {
                    return false;
                }
                return this.Element.Enabled;
            }

            set
            {
                if (value == this.Element.Enabled)
                {
                    return;
                }

                if (!value.HasValue)
                {
                    throw new NotSupportedException("Indetermined selection is not supported by ValueMergeNodes");
                }

                this.Element.Enabled = value.Value;
                this.FirePropertyChanged(() => this.SourceSelected);
                this.UpdateParent(value.Value);
            }
        }

        public string SourceText
        {
            get
            {
                if (this.Element.Action == Krl2.Compare.MergeAction.Delete)
                {
                    return Resources.ElementNotAvailable;
                }

                return this.GetText(this.element.Source);
            }
        }

        public string TargetText
        {
            get
            {
                if (this.Element.Action == Krl2.Compare.MergeAction.Add)
                {
                    return Resources.ElementNotAvailable;
                }

                return this.GetText(this.element.Destination);
            }
        }

        /// <summary>
        /// Writes Enabled and raises the change without calling UpdateParent, so a parent can set
        /// its children this way without being called back.
        /// </summary>
        public void SetSourceSelected(bool value)
        {
            this.Element.Enabled = value;
            this.FirePropertyChanged("SourceSelected");
        }

        /// <summary>
        /// Missing nodes show the "not available" text. For a constant, the parent node's KRL text
        /// is shown instead of the bare constant.
        /// </summary>
        private string GetText(IKrlNode node)
        {
            if (node == null)
            {
                return Resources.ElementNotAvailable;
            }

            if (node is IKrlConstant)
            {
                return node.Parent.ToKrl();
            }

            return node.ToKrl();
        }

        /// <summary>
        /// Only parents implementing IParentMergeNode are told to recompute their selection; any
        /// other parent is left alone.
        /// </summary>
        private void UpdateParent(bool value)
        {
            if (this.Parent is IParentMergeNode parent)
            {
                parent.UpdateSourceSelected();
            }
        }

        /// <summary>
        /// A single status instance shared by every value node, marked enabled.
        /// </summary>
        private static readonly MergeStatus DefaultState = new MergeStatus { IsEnabled = true };

        private readonly IMergeElementDescription element;

        private bool isVisible = true;
    }
}
