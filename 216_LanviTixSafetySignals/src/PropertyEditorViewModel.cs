namespace LanviTix.SafetySignals
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Windows.Input;

    using Caliburn.Micro;

    using JetBrains.Annotations;

    using LanviTix.Utils.Commands;
    using LanviTix.SafetyPlc;
    using LanviTix.SafetySignalsCore;
    using LanviTix.Utils;

    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    using SortOrder = System.Data.SqlClient.SortOrder;

    /// <summary>
    ///     Implements <see cref="IPropertyEditor" /> for a SafetySignalView model.
    /// </summary>
    [Export(typeof(IPropertyEditor))]
    [PublicAPI]
    // ReSharper disable once UnusedMember.Global
    public class PropertyEditorViewModel : PropertyChangedBase, IPropertyEditor
    {
        private ICommand editScriptButtonClick;

        private IPythonScript script;

        private ISignal3DVisibilityManager signal3DVisibilityManager;

        private string controllerId;

        #region Implementation of IPropertyEditor

        /// <summary>
        ///     Initializes the editor.
        /// </summary>
        public void Initialize()
        {
            signal3DVisibilityManager = IoC.Get<ISignal3DVisibilityManager>();
        }

        /// <summary>
        /// Accepts either a safety PLC tree node or a simulation component that reports itself as a
        /// safety PLC, matching the two branches in SetActiveObjects.
        /// </summary>
        public bool CanHandle(object obj)
        {
            return obj is ISafetyPlcNode || (obj is ISimComponent component && component.IsSafetyPlc());
        }

        /// <summary>
        ///     Not supported!
        /// </summary>
        /// <param name="sortOrder"></param>
        public void SortProperties(SortOrder sortOrder)
        {
        }

        /// <summary>
        ///     Not supported!
        /// </summary>
        /// <param name="filterText"></param>
        public void SetFilter(string filterText)
        {
        }

        /// <summary>
        ///     Not supported!
        ///     Support for translate and rotation gizmo.
        /// </summary>
        public bool TranslateRotateVisibility { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this editor defines the name. Always true.
        /// </summary>
        public bool DefinesName => true;

        /// <summary>
        ///     Sets the active selection.
        /// </summary>
        /// <param name="item">The single selected item. Will be null if multiple items are selected.</param>
        /// <param name="items">The list of selected items.</param>
        public void SetActiveObjects(object item, IList<INamed> items)
        {
            // Resolves the selection to one ISafetyPlc; a bare component is wrapped so both kinds
            // of selection are handled the same way below.
            ISafetyPlc safetyPlc = item is ISafetyPlcNode node
                                       ? node.SafetyPlc
                                       : item is ISimComponent component && component.IsSafetyPlc()
                                           ? SafetyPlcDummy.WrapComponent(component)
                                           : null;

            // A null, multiple or unsupported selection yields null here, which empties the editor
            // instead of keeping the previous controller's signals.
            if (safetyPlc == null)
            {
                this.CleanUp();
                return;
            }

            this.CleanUp();

            // The controller id must be set before the view models are built, because each one
            // looks up its tool or space data by this id.
            this.controllerId = safetyPlc.ControllerId;
            this.script = safetyPlc.Script;
            this.editScriptButtonClick = null;
            this.NotifyOfPropertyChange(nameof(this.EditScriptButtonClick));

            // The collections were cleared by CleanUp above, so the prior selection's signals do
            // not remain.
            this.SafetyToolSignal.Add(new ToolSignalViewModel(safetyPlc.SafetyToolSignal, this.controllerId));

            // A PLC without space signals still shows its tool signal; only the space list stays
            // empty.
            if (safetyPlc.SafetySpaceSignals == null)
            {
                return;
            }

            foreach (var safetySpaceSignal in safetyPlc.SafetySpaceSignals)
            {
                var spaceSignalViewModel = new SpaceSignalViewModel(safetySpaceSignal, this.controllerId);
                this.SafetySpaceSignals.Add(spaceSignalViewModel);
            }
        }

        /// <summary>
        ///     Gets the command for editing the script of the SafetyPlc.
        /// </summary>
        public ICommand EditScriptButtonClick
        {
            get
            {
                // The command is built once per selection and keeps the script-available flag from
                // its first read; a change of selection rebuilds it.
                return this.editScriptButtonClick
                       ?? (this.editScriptButtonClick = new RelayCommand(
                               obj => { PythonEditorViewModel.Edit(this.script); },
                               this.script != null));
            }
        }

        /// <summary>
        ///     Toggles the visibility of 3D space components for signal states that are currently not true.
        /// </summary>
        public bool Show3DComponentsForDisabledSignals
        {
            // Visibility is kept per controller id and defaults to false for a controller that has
            // no stored value.
            get { return this.signal3DVisibilityManager.GetVisibilityState(this.controllerId); }
            set { this.signal3DVisibilityManager.MemorizeVisibilityState(value, this.controllerId); }
        }

        /// <summary>
        /// Each view model is disposed before the collections are cleared so it unsubscribes from
        /// signal and simulation events and is not kept alive by them.
        /// </summary>
        private void CleanUp()
        {
            this.script = null;
            this.controllerId = null;
            this.editScriptButtonClick = null;
            this.NotifyOfPropertyChange(nameof(this.EditScriptButtonClick));

            foreach (var spaceSignalViewModel in this.SafetySpaceSignals)
            {
                spaceSignalViewModel.Dispose();
            }

            this.SafetySpaceSignals.Clear();

            foreach (var toolSignalViewModel in this.SafetyToolSignal)
            {
                toolSignalViewModel.Dispose();
            }

            this.SafetyToolSignal.Clear();
        }

        /// <summary>
        ///     Gets the list of all available <see cref="SpaceSignalViewModel" />.
        /// </summary>
        public ObservableCollection<SpaceSignalViewModel> SafetySpaceSignals { get; } =
            new ObservableCollection<SpaceSignalViewModel>();

        /// <summary>
        ///     Gets the safety tool signal.
        /// </summary>
        public ObservableCollection<ToolSignalViewModel> SafetyToolSignal { get; } =
            new ObservableCollection<ToolSignalViewModel>();

        #endregion
    }
}
