/*
 * Wraps one ProjectInfo for display in the update selection list and keeps a link back to the
 * owning selection view model. Name and ProjectType are read from the wrapped project on every
 * access. Confirm passes the project to the parent as its selection, confirms there, and then
 * drops the parent link.
 */
using System;
using BelneVel.CoreUtil.Windows;
using BelneVel.Contracts;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.CellConfiguration.Properties;

namespace BelneVel.CellConfiguration.UpdateLogic.ViewModel
{
    public class ProjectInfoViewModel : NotifyPropertyChanged, IDisposable
    {
        private ProjectInfo projectInfo;

        public ProjectInfoViewModel(ProjectInfo projectInfo, UpdateSelectionViewModel parent)
        {
            Parent = parent;
            this.projectInfo = projectInfo;
        }

        public string Name
        {
            get { return this.ProjectInfo.Name; }
        }

        public UpdateSelectionViewModel Parent { get; set; }

        public ProjectInfo ProjectInfo
        {
            get
            {
                return this.projectInfo;
            }

            set
            {
                // The change event fires only when a different reference is assigned, so setting
                // the same object again raises nothing.
                if (this.projectInfo == value)
                {
                    return;
                }

                this.projectInfo = value;
                this.FirePropertyChanged(() => this.ProjectInfo);
            }
        }

        public ProjectType ProjectType
        {
            get { return this.ProjectInfo.ProjectType; }
        }

        /// <summary>
        /// Parent is cleared after confirming, so each item can be confirmed only once.
        /// </summary>
        public void Confirm()
        {
            Parent.SelectedProject = ProjectInfo;
            Parent.Confirm(null);
            Parent = null;
        }

        /// <summary>
        /// Setting ProjectInfo to null through the property raises a change notification. After
        /// that, Name and ProjectType can no longer be read.
        /// </summary>
        public void Dispose()
        {
            Parent = null;
            ProjectInfo = null;
        }
    }
}
