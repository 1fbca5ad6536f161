/*
 * Backs the update selection dialog by listing the available projects, tracking the chosen one and
 * closing the attached view on confirmation. Each ProjectInfo is wrapped in a ProjectInfoViewModel
 * that points back here, and selecting a wrapper copies its ProjectInfo into SelectedProject. The
 * confirm command is enabled only while SelectedProject is not null, and View must be set before
 * Confirm can close anything. Dispose disposes every wrapper, clears the list and drops the view.
 */
using System;
using System.Windows.Input;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.CellConfiguration.Properties;
using BelneVel.AFApplicationCore;
using BelneVel.Contracts;
using BelneVel.CoreUtil.Windows;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using BelneVel.CellConfiguration.UpdateLogic.View;

namespace BelneVel.CellConfiguration.UpdateLogic.ViewModel
{
    public class UpdateSelectionViewModel : NotifyPropertyChanged, IDisposable
    {
        private ICommand confirmUpdateCommand;
        private ProjectInfo selectedProject;
        private ProjectInfoViewModel selectedProjectViewModel;

        public UpdateSelectionViewModel(IEnumerable<ProjectInfo> projects, ProjectInfo activeProject)
        {
            // The projects sequence is enumerated once into the observable collection, so later
            // changes to the source are not shown.
            AvailableProjects = new ObservableCollection<ProjectInfoViewModel>(projects.Select(
                s =>
                {
                    return new ProjectInfoViewModel(s, this);
                }));
            // The first wrapper whose project type is Active becomes the initial selection. For
            // example, [Other, Active, Active] selects the second entry. With no Active project,
            // the selection and SelectedProject stay null and confirm is disabled.
            SelectedProjectViewModel = AvailableProjects.FirstOrDefault(p =>
                                                                p.ProjectInfo.ProjectType == ProjectType.Active);
        }

        public string ApplicatioName
        {
            get
            {
                return TheApplication.ProductName;
            }
        }

        public ObservableCollection<ProjectInfoViewModel> AvailableProjects { get; set; }
        
        public string CancelButtonText
        {
            get { return Resources.CancelButtonText; }
        }

        public ICommand ConfirmUpdateCommand
        {
            get
            {
                // Created on first access and cached. CanExecute reads SelectedProject each time
                // it is queried.
                return this.confirmUpdateCommand ?? (this.confirmUpdateCommand =
                    new RelayCommand(this.Confirm, o => this.SelectedProject != null));
            }
        }

        public ProjectInfo SelectedProject
        {
            get
            {
                return this.selectedProject;
            }

            set
            {
                if (this.selectedProject == value)
                {
                    return;
                }

                this.selectedProject = value;
                this.FirePropertyChanged(() => this.SelectedProject);
            }
        }

        public ProjectInfoViewModel SelectedProjectViewModel
        {
            get
            {
                return this.selectedProjectViewModel;
            }
            set
            {
                if (this.selectedProjectViewModel == value)
                {
                    return;
                }

                this.selectedProjectViewModel = value;

                // Setting the wrapper to null leaves SelectedProject at its previous value.
                if (this.selectedProjectViewModel != null)
                {
                    // SelectedProject raises its own change notification before the wrapper's
                    // notification below.
                    this.SelectedProject = this.selectedProjectViewModel.ProjectInfo;
                }
                this.FirePropertyChanged(() => this.SelectedProjectViewModel);
            }
        }

        public string UpdateButtonText
        {
            get { return Resources.UpdateButtonText; }
        }

        public string UpdateTitle
        {
            get { return Resources.ControllerUpdateTitle; }
        }

        public string UpdateInstruction
        {   
            get { return Resources.ControllerUpdateInstruction ; }
        }

        public IView View { get; set; }

        /// <summary>
        /// The argument is ignored. Without a View nothing happens; otherwise the view closes with
        /// result true.
        /// </summary>
        internal void Confirm(object obj)
        {
            if (this.View != null)
            {
                View.Close(true);
            }
        }

        /// <summary>
        /// After this, each wrapper's Parent and ProjectInfo are null and the list is empty.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in AvailableProjects)
            {
                item.Dispose();
            }
            AvailableProjects.Clear();

            this.View = null;
        }
    }
}
