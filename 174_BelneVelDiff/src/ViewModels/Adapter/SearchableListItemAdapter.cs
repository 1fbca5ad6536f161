using BelneVel.CoreUtil.Windows;

namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    /// Base for list rows that a search can hide or show. Each setter raises a change notice even
    /// when the value stays the same.
    /// </summary>
    public abstract class SearchableListItemAdapter : NotifyPropertyChanged
    {
        private bool isExpanded;
        private bool isSelected;
        private bool isVisible;

        protected SearchableListItemAdapter(string displayName)
        {
            // Rows start visible until a filter hides them.
            this.IsVisible = true;
            this.DisplayName = displayName;
        }

        public SearchableListItemAdapter Parent { get; set; }

        public string DisplayName { get; }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
            set
            {
                this.isExpanded = value;
                this.FirePropertyChanged(() => this.IsExpanded);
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
                this.isSelected = value;
                this.FirePropertyChanged(() => this.IsSelected);
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                this.isVisible = value;
                this.FirePropertyChanged(() => this.IsVisible);
            }
        }

        public abstract object Icon { get; }
    }
}
