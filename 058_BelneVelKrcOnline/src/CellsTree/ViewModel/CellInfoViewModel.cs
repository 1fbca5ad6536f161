using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.ViewModel;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
    /// <summary>
    /// Class CellInfoViewModel.
    /// Implements the <see cref="TreeViewItemViewModel" />
    /// Implements the <see cref="BelneVel.AtomsServices.Interfaces.OnlineCellsTree.ICellTreeItem" />
    /// </summary>
    /// <seealso cref="TreeViewItemViewModel" />
    /// <seealso cref="BelneVel.AtomsServices.Interfaces.OnlineCellsTree.ICellTreeItem" />
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix",
        Justification = "false warning.")]
    public class CellInfoViewModel : TreeViewItemViewModel, ICellTreeItem
    {
        private string name;
        private bool isCurrent;
        private readonly string id;
        private string description;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellInfoViewModel" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="tree">The tree.</param>
        public CellInfoViewModel(string id, string name, string description, ViewModelBase owner, CellsTreeViewModel tree)
            : base(owner, tree)
        {
            this.name = name;
            this.id = id;
            // This goes through the setter, so a change notification is raised unless the value
            // equals the default null.
            this.Description = description;
        }

        /// <summary>
        /// Gets the Description of the cell.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get => description;

            // Description changes only through the constructor or through Update.
            private set
            {
                // Setting the same value again raises no PropertyChanged, so bindings are not
                // refreshed for nothing.
                if (description == value)
                {
                    return;
                }

                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <inheritdoc />
        public override string Id => id;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is current.
        /// </summary>
        /// <value><c>true</c> if this instance is current; otherwise, <c>false</c>.</value>
        public bool IsCurrent
        {
            get => isCurrent;

            set
            {
                // Notifications only on real changes, which keeps the sorter from being re-run
                // needlessly.
                if (isCurrent == value)
                {
                    return;
                }

                isCurrent = value;
                OnPropertyChanged("IsCurrent");
            }
        }

        /// <inheritdoc />
        public override string Key => Name;

        /// <inheritdoc />
        public override string Name
        {
            get => name;

            protected set
            {
                // The comparison is ordinal, so a change of case counts as a new name.
                if (name == value)
                {
                    return;
                }

                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Updates the viewmodel if this is the current cell.
        /// </summary>
        /// <param name="fullDeviceInfo">The full device information.</param>
        public void Update(FullDeviceInfo fullDeviceInfo)
        {
            // Only the cell whose name matches the device's cell name exactly, with case counted,
            // takes the description. This throws if Name or fullDeviceInfo is null.
            if (Name.Equals(fullDeviceInfo.CellName))
            {
                this.Description = fullDeviceInfo.CellDescription;
            }
        }
    }
}
