/*
 * Diagram data for one cell, shown as a group that controller nodes join when their SubGraphKey
 * equals the cell's Id. It copies the name, Id and description from the CellDescription and keeps
 * an expand flag with change notification. Its commands pass add-device, delete and rename
 * requests to the parent view model.
 */
using System;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Online;

namespace BelneVel.KrcOnline.CellDefinitionEditor.ViewModel
{
    public class CellNodeViewModel : NodeViewModel
    {
        private ICommand addDeviceToCellCommand;
        private ICommand deleteCellCommand;
        private bool isExpanded = true;
        private RelayCommand renameCellCommand;

        public CellNodeViewModel(OnlineCellDefinitionViewModel parent, [NotNull] CellDescription cellDescription) : base(parent)
        {
            // A null description is rejected because every identity property below is read from
            // it.
            if (cellDescription == null)
            {
                throw new ArgumentNullException(nameof(cellDescription));
            }

            CellDescription = cellDescription;

            IsSubGraph = true;
            Text = CellDescription.Name;
            Key = CellDescription.Id;
            Description = CellDescription.Description;
        }

        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public ICommand AddDeviceToCellCommand
            => addDeviceToCellCommand ?? (addDeviceToCellCommand = new RelayCommand(o => AddDeviceToCell()));

        public CellDescription CellDescription { get; private set; }

        public string CellId => CellDescription.Id;

        public ICommand DeleteCellCommand
            => deleteCellCommand ?? (deleteCellCommand = new RelayCommand(o => DeleteCell()));

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                // Setting the same value raises no change; otherwise both the old and the new
                // value are reported.
                if (isExpanded == value)
                {
                    return;
                }

                bool oldValue = isExpanded;
                isExpanded = value;
                // ReSharper disable once ExplicitCallerInfoArgument
                RaisePropertyChanged(nameof(IsExpanded), oldValue, value);
            }
        }

        public ICommand RenameCellCommand
            =>
                renameCellCommand ?? (renameCellCommand = new RelayCommand(o => RenameCell()));

        /// <summary>
        /// The refresh is handed to the parent view model.
        /// </summary>
        public void Refresh()
        {
            Parent.RaiseRefresh();
        }

        private void AddDeviceToCell()
        {
            Parent.AddDeviceToCell(this);
        }

        private void DeleteCell()
        {
            Parent.DeleteCell(this);
        }

        private void RenameCell()
        {
            Parent.RenameCell(this);
        }
    }
}
