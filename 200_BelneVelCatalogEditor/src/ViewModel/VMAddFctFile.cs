using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Syritia.ObjectStore;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.ViewModel.Commands;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// VM for add fct file, realized via mada.
    /// </summary>
    public class VMAddFctFile : VMMadaBase, ICommandSink
    {
        private readonly CommandSink commandSink;

        private IMadaParameter madaParameter;
        private ObservableCollection<VMMadaParam> madaParameters = new ObservableCollection<VMMadaParam>();
        private VMMadaParam selectedMadaParam;
        public static readonly RoutedCommand AddNewParameterCommand = new RoutedCommand();
        public static readonly RoutedCommand RemoveParameterCommand = new RoutedCommand();

        /// <summary>
        /// Initializes a new instance of the <see cref="VMAddFctFile" /> class.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMAddFctFile(
            IDomainObject domainObject,
            IObjectStore objectStore,
            IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            this.commandSink = new CommandSink();
            this.commandSink.RegisterCommand(AddNewParameterCommand, new Predicate<object>(this.CanAddParameter), new Action<object>(this.ExecuteAddParameter));
            this.commandSink.RegisterCommand(RemoveParameterCommand, new Predicate<object>(this.CanRemoveParameter), new Action<object>(this.ExecuteRemoveParameter));
        }

        /// <summary>
        /// Gets or sets the mada parameter.
        /// </summary>
        /// <value>
        /// The mada parameter.
        /// </value>
        public IMadaParameter MadaParameter
        {
            get { return this.madaParameter; }
            set 
            { 
                this.madaParameter = value;
                if (this.madaParameter != null)
                {
                    // The handler is added on every assignment and never removed; assigning the
                    // same parameter twice adds each change event twice.
                    this.MadaParameter.SubParameters.ListChanged +=
                            new ListChangedEventHandler(this.OnSubParametersChanged);
                    // Existing sub-parameters are listed once here; later additions and removals
                    // arrive through OnSubParametersChanged.
                    this.PopulateParamsList();
                }
            }
        }

        /// <summary>
        /// Gets or sets the mada parameters.
        /// </summary>
        /// <value>
        /// The mada parameters.
        /// </value>
        public ObservableCollection<VMMadaParam> MadaParameters
        {
            get { return this.madaParameters; }
            set { this.madaParameters = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return (string)this.MadaParameter.ParameterValue; }
            set
            {
                this.MadaParameter.ParameterValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected mada param.
        /// </summary>
        /// <value>
        /// The selected mada param.
        /// </value>
        public VMMadaParam SelectedMadaParam
        {
            get { return this.selectedMadaParam; }
            set { this.selectedMadaParam = value; }
        }

        #region ICommandSink Members

        /// <summary>
        /// When implemented in a derived class, returns a value indicating whether a specific 
        /// command is valid.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="handled">Whether the command sink handles the command or not.</param>
        /// <returns>
        /// True if the command is valid, false otherwise.
        /// If handled is false, a base class is asked if the command can be executed.
        /// </returns>
        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            return this.commandSink.CanExecuteCommand(command, parameter, out handled);
        }

        /// <summary>
        /// When implemented in a derived class, executes a specific command. 
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="handled">Whether the command sink handles the command or not.</param>
        /// <returns>
        /// If handled is false, a base class is asked to execute the command.
        /// </returns>
        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            this.commandSink.ExecuteCommand(command, parameter, out handled);
        }

        #endregion

        /// <summary>
        /// Determines whether this instance [can remove parameter] the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can remove parameter] the specified obj; otherwise, <c>false</c>.
        /// </returns>
        private bool CanRemoveParameter(object obj)
        {
            return selectedMadaParam != null;
        }

        /// <summary>
        /// Executes the remove parameter.
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void ExecuteRemoveParameter(object obj)
        {
            var createdTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("RemoveParamFromFctFile");
            try
            {
                // Removal from the domain list raises ItemDeleted, which removes the matching view
                // model from MadaParameters.
                this.MadaParameter.SubParameters.Remove(this.selectedMadaParam.MadaParameter);
                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(createdTransaction);
            }
            catch (Exception)
            {
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(createdTransaction);
            }
        }

        /// <summary>
        /// Determines whether this instance [can add parameter] the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can add parameter] the specified obj; otherwise, <c>false</c>.
        /// </returns>
        private bool CanAddParameter(object obj)
        {
            return true;
        }

        /// <summary>
        /// Executes the add parameter.
        /// </summary>
        /// <param name="obj">The obj.</param>
        private void ExecuteAddParameter(object obj)
        {
            var createdTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("AddParamToFctFile");
            try
            {
                var param = (IMadaParameter) this.objectStore.DomainObjectManager.CreateDomainObject(typeof (IMadaParameter));
                // Adding raises ItemAdded and creates the view model before the name is set, so
                // the new row first shows an unnamed parameter.
                this.MadaParameter.SubParameters.Add(param);
                // Every new parameter gets the same name "Parameter"; no uniqueness check is made.
                param.ParameterName = "Parameter";
                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(createdTransaction);
            }
            catch (Exception)
            {
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(createdTransaction);
            }
        }

        /// <summary>
        /// Populates the ui list.
        /// </summary>
        private void PopulateParamsList()
        {
            foreach (IMadaParameter parameter in this.MadaParameter.SubParameters)
            {
                this.AddParamViewModel(parameter);
            }
        }

        /// <summary>
        /// Called when [sub parameters changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs" /> instance containing the event data.</param>
        private void OnSubParametersChanged(object sender, ListChangedEventArgs e)
        {
            var subParams = sender as IDomainObjectList<IMadaParameter>;
            if (subParams == null)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // NewIndex points into the domain list, which is read after the change, so the
                    // item there is the one just added.
                    this.AddParamViewModel(subParams[e.NewIndex]);
                    break;
                case ListChangedType.ItemDeleted:
                    // Deleted events carry no item, so the removed view model is found as the
                    // first one whose parameter is no longer in the domain list.
                    VMMadaParam userDeleted = null;
                    foreach (VMMadaParam vmParam in this.MadaParameters)
                    {
                        if (!this.MadaParameter.SubParameters.Contains(vmParam.MadaParameter))
                        {
                            userDeleted = vmParam;
                            break;
                        }
                    }
                    if (userDeleted != null)
                        this.MadaParameters.Remove(userDeleted);
                    break;
                case ListChangedType.Reset:
                    break;
                case ListChangedType.ItemMoved:
                    break;
                case ListChangedType.ItemChanged:
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                    break;
                case ListChangedType.PropertyDescriptorDeleted:
                    break;
                case ListChangedType.PropertyDescriptorChanged:
                    break;
                default:
                    // Every defined ListChangedType is listed, so this is reached only by a value
                    // outside the enumeration.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds the parameter VM to the parameter list for viewing.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void AddParamViewModel(IMadaParameter parameter)
        {
            // The row view model is built on the file's domain object; assigning MadaParameter in
            // the initializer triggers sub-parameter creation or loading.
            VMMadaParam madaParam = new VMMadaParam(this.domainObject, this.objectStore, this.atomsServices) {MadaParameter = parameter};
            this.MadaParameters.Add(madaParam);
        }
    }
}
