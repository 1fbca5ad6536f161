using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using Northwoods.GoXam.Model;
using Resources = BelneVel.CellConfiguration.Properties.Resources;

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// Nodeviewmodel for semapores
    /// </summary>
    public class SemaphoreNodeViewModel : NodeViewModel
    {
        readonly IDomainObjectList<IDeviceController> priorityList;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">owner</param>
        /// <param name="semaphore">semaphore</param>
        public SemaphoreNodeViewModel(CellConfigurationViewModel owner, ISemaphore semaphore) : base(owner, semaphore)
        {
            Semaphore = semaphore;
            // RoboTeam reads Semaphore, so Semaphore must be set first. Only a semaphore whose
            // parent is an IRoboTeam is grouped under that team; any other parent leaves the key
            // empty and the node ungrouped.
            SubGraphKey = RoboTeam != null ? GetKey(RoboTeam) : string.Empty;
            // The list is captured once, so PriorityList keeps returning this instance even if the
            // semaphore later exposes a different one.
            priorityList = Semaphore.PriorityList;
            // Removed again in Dispose; only "Master" and "SequenceValue" are forwarded to
            // bindings.
            semaphore.PropertyChanged += OnSemaphorePropertyChanged;
        }

        /// <summary>
        /// info text to show in tooltip
        /// </summary>
        public string InfoText
        {
            get
            {
                var infoText = new System.Text.StringBuilder();
                // A dash stands in when the semaphore has no master.
                infoText.AppendFormat(Resources.WorkspaceMaster2State, MasterController != null ? MasterController.DisplayName : "-");
                infoText.AppendLine();
                infoText.AppendFormat(Resources.WorkspaceSequenceNumberState,  SequenceNumber);
                return infoText.ToString();
            }
        }

        /// <summary>
        /// the master controller of the semaphore
        /// </summary>
        public IDeviceController MasterController
        {
            get { return Semaphore.Master; }
            set
            {
                Semaphore.Master = value;
                // This raises with null old and new values.
                RaisePropertyChanged("MasterController", null, null);
            }
        }

        /// <summary>
        /// the list of priority items for this semaphore
        /// </summary>
        public IDomainObjectList<IDeviceController> PriorityList
        {
            get { return priorityList; }
        }

        /// <summary>
        /// abstraction for parent control
        /// </summary>
        public IRoboTeam RoboTeam
        {
            get { return Semaphore.Parent as IRoboTeam; }
        }

        /// <summary>
        /// the semaphore device
        /// </summary>
        public ISemaphore Semaphore { get; private set; }

        /// <summary>
        /// current sequence nr
        /// </summary>
        public int SequenceNumber
        {
            get { return Semaphore.SequenceNumber; }
            set { Semaphore.SequenceNumber = value; }
        }

        /// <summary>
        /// the template key for this node
        /// </summary>
        public override string TemplateKey
        {
           get { return "SemaphoreTemplate"; }
        }

        /// <summary>
        /// validation for sequece number input
        /// </summary>
        /// <param name="text">input</param>
        /// <returns>null if input was ok, else errormesage</returns>
        public string ValidateSequenceInput(string text)
        {
            try
            {
                // The converted value is discarded. Text that is not an integer in the current
                // culture, or is outside the int range, makes this throw.
                Convert.ChangeType(text, typeof(int));
            }
            catch
            {
                // Every conversion failure maps to the same message, whatever the exception type.
                return Resources.WorkspaceSequenceNumberInvalid;
            }

            return null;
        }

        /// <summary>
        /// see <see cref="DependencyObjectViewModel.Dispose(bool)"/>
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Semaphore.PropertyChanged -= OnSemaphorePropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// handles changes on the semaphore
        /// </summary>
        void OnSemaphorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Master":
                    RaisePropertyChanged("MasterController");
                    RaisePropertyChanged("InfoText");
                    return;

                // The domain object calls this "SequenceValue"; it surfaces here as
                // SequenceNumber. Other property names are ignored.
                case "SequenceValue":
                    RaisePropertyChanged("SequenceNumber");
                    RaisePropertyChanged("InfoText");
                    return;
            }
        }
    }
}
