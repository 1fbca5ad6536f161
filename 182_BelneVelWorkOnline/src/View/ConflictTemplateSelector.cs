/*
 * Picks the data template for a sync conflict row. Items that are not conflict view models get
 * null, mergeable conflicts get MergeableFileConflictTemplate, and all others get
 * DefaultConflictTemplate. Both templates are plain properties set from markup.
 */
namespace BelneVel.WorkOnline.View
{
    using System.Windows;
    using System.Windows.Controls;

    using BelneVel.WorkOnline.Synchronization;
    using BelneVel.WorkOnline.ViewModel;

    public class ConflictTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultConflictTemplate { get; set; }

        public DataTemplate MergeableFileConflictTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var conflictViewModel = item as SynchronizeItemConflictViewModel;
            if (conflictViewModel == null)
            {
                return null;
            }

            var conflict = conflictViewModel.Conflict;
            if (ConflictCanBeMerged(conflict.ElementType, conflict.Type))
            {
                return this.MergeableFileConflictTemplate;
            }

            return this.DefaultConflictTemplate;
        }

        /// <summary>
        /// Only non-directory conflicts of type TargetChanged count as mergeable. For example, a
        /// file with TargetChanged is mergeable, but a directory with TargetChanged is not.
        /// </summary>
        internal static bool ConflictCanBeMerged(ConflictElementType elementType, ConflictType conflictType)
        {
            if (elementType == ConflictElementType.Directory)
            {
                return false;
            }

            return conflictType == ConflictType.TargetChanged;
        }
    }
}
