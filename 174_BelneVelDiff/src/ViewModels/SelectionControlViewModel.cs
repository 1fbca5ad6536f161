namespace BelneVel.Diff.ViewModels
{
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Diff.Properties;
    using BelneVel.Diff.ViewModels.Commands;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.Diff.DataContracts;

    /// <summary>
    /// Selection Control of the Diff dialog.
    /// </summary>
    public class SelectionControlViewModel : NotifyPropertyChanged, IDisposable
    {
        public SelectionControlViewModel()
        {
            // Starts with an empty collection so bindings never see null before machines load;
            // Dispose later sets Items to null.
            Items = new System.Collections.ObjectModel.Collection<IKinematicMachineReference>();
        }

        private string defaultPath;
        private bool disposed;
        private string header;
        private IEnumerable<IKinematicMachineReference> items;
        private string selectedFileName;
        private IKinematicMachineReference selectedMachine;
        private bool showErrorTextInListView;

        public IKinematicMachine ActualKinematicMachine { get; set; }

        public string DefaultPath
        {
            get
            {
                return this.defaultPath;
            }

            set
            {
                this.defaultPath = value;
                this.FirePropertyChanged(() => this.DefaultPath);
            }
        }

        public string FileDialogTitle { get; set; }

        public string FileFilter { get; set; }

        public string FilePathWatermark { get; set; }

        /// <summary>
        /// Gets or sets the Func which should be executed to get the <see cref="IKinematicMachineReference"/>s
        ///  of the compared <see cref="IKinematicMachine"/>.
        /// </summary>
        public Func<string, ProgressTypes, IEnumerable<IKinematicMachineReference>> GetKinematicMachines { get; set; }

        public string Header
        {
            get
            {
                return this.header;
            }

            set
            {
                this.header = value;
                this.FirePropertyChanged(() => this.Header);
            }
        }

        public IEnumerable<IKinematicMachineReference> Items
        {
            get
            {
                return this.items;
            }

            set
            {
                this.items = value;
                this.FirePropertyChanged(() => this.Items);
            }
        }

        /// <summary>
        /// Gets or sets the open file dialog command.
        /// </summary>
        public OpenFileDialogCommand OpenFileDialogCommand { get; set; }

        public string SelectedFileName
        {
            get
            {
                return this.selectedFileName;
            }

            set
            {
                this.selectedFileName = value;
                this.FirePropertyChanged(() => this.SelectedFileName);
            }
        }

        /// <summary>
        /// Gets or sets the selected machine.
        /// </summary>
        /// <value>
        /// The selected machine.
        /// </value>
        public IKinematicMachineReference SelectedMachine
        {
            get
            {
                return this.selectedMachine;
            }

            set
            {
                // Raises a notification only on a real change, so setting the same machine again
                // fires no event.
                if (this.selectedMachine != value)
                {
                    this.selectedMachine = value;
                    this.FirePropertyChanged(() => this.SelectedMachine);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the error text should be shown in the list view..
        /// </summary>
        public bool ShowErrorTextInListView
        {
            get
            {
                return showErrorTextInListView;
            }

            set
            {
                this.showErrorTextInListView = value;
                this.FirePropertyChanged(() => this.ShowErrorTextInListView);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Clearing through the setters raises change notifications to any bindings still
                // attached.
                this.ActualKinematicMachine = null;
                this.SelectedMachine = null;
                this.Items = null;
            }

            this.disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
