/*
 * Generic tree node that adds typed source and target view models to the root node behaviour.
 * Every assignment raises a property-changed notification, even when the value is the same.
 */
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class MadaMergeNodeViewModel<T> : RootMadaMergeViewModel
    {
        /// <summary>
        /// These typed properties hide the object-typed ones on MadaMergeNodeViewModelBase. Code
        /// that holds the node as the base class reads that separate storage instead.
        /// </summary>
        [UsedImplicitly]
        public T SourceViewModel
        {
            get => sourceViewModel;
            set
            {
                sourceViewModel = value;
                FirePropertyChanged(() => SourceViewModel);
            }
        }

        [UsedImplicitly]
        public T TargetViewModel
        {
            get => targetViewModel;
            set
            {
                targetViewModel = value;
                FirePropertyChanged(() => TargetViewModel);
            }
        }

        private T sourceViewModel;
        private T targetViewModel;
    }
}
