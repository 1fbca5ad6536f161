/*
 * Builds a completion entry for a variable identifier: its name is shown and inserted, with the
 * field icon. The tooltip is the comment of the identifier's parent declaration when that parent
 * carries one. Priority is read from CodeCompletionDataUsageCache under the key Variable plus the
 * name.
 */
using System;
using System.Windows.Media;
using BelneVel.CoreUtil;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.CompletionData
{
    using Resources = BelneVel.Editors.Properties.Resources;
    using CompletionData = BelneVel.Editors.Common.CodeCompletion.CompletionData;
    public sealed class VariableCompletionData : CompletionData
    {
        #region Fields

        private readonly string description;
        private readonly string idName;

        #endregion Fields

        #region Construction

        public VariableCompletionData(IKrlIdentifier id)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            idName = id.Name;
            UsageName = "Variable." + idName;
            // The comment is read once, at construction, so later edits to the declaration do not
            // change an existing entry.
            description = GetComment(id);
            Priority = CodeCompletionDataUsageCache.GetPriority(UsageName, true);
        }

        #endregion Construction

        #region Properties

        // formatted text for the completion window
        public override object Content => idName;

        // Content to show as a tooltip
        public override object Description => description;

        // return the icon used for visualizing this Data
        public override ImageSource Image => Resources.field.ToBitmapSource();

        // text used when inserting as completion
        public override string Text => idName;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns null when the parent is not an ICommentedItem, which makes Description null.
        /// </summary>
        private string GetComment(IKrlIdentifier idetifier)
        {
            ICommentedItem commentedItem = idetifier.Parent as ICommentedItem;
            return commentedItem != null ? commentedItem.Comment : null;
        }

        #endregion Methods
    }
}
