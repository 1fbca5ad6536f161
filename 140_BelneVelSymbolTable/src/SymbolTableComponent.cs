using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.SymbolTable
{
	/// <summary>
	/// Implement a SymbolTableComponent
	/// </summary>
	public class SymbolTableComponent : WpfEditorComponentBase<SymbolTableControl.SymbolTableView>
	{
        /// <summary>
        /// The context holding the active device controller
        /// </summary>
        IContext activeDeviceController;

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolTableComponent"/> class.
        /// </summary>
        public SymbolTableComponent()
			: base(false, "BelneVel.SymbolTable.SymbolTableViewModel", null, "BelneVel.SymbolTable.SymbolTableComponent.Icon")
		{
		}

        /// <summary>
        /// configures the command state of the component
        /// </summary>
        /// <returns>command state</returns>
        protected override CommandStates GetOpenCommandState()
        {
            // Visible only while a solution is open and some controller is active; Checked marks
            // that this editor instance is already open.
            if (ObjectStore.Solution.IsOpen && IsActiveDeviceController)
            {
                if (IsInstanceOpen)
                {
                    return CommandStates.Visible | CommandStates.Checked;
                }
                return CommandStates.Visible;
            }
            return CommandStates.Invisible;
        }

        /// <summary>
        /// This method closes the component when there is no active device controller any more
        /// </summary>
        /// <param name="sender">object which invoke event</param>
        /// <param name="e">event arguments</param>
        private void ActiveDeviceController_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (!IsActiveDeviceController)
            {
                Close();
            }
        }

        /// <summary>
        /// Gets the active device controller.
        /// </summary>
        /// <value>The active device controller.</value>
        private IContext ActiveDeviceController
        {
            // The context is looked up once and cached, so later subscribe and unsubscribe calls
            // act on the same object.
            get { return activeDeviceController ?? (activeDeviceController = UiFramework.GetContext("BelneVel.ActiveDeviceController")); }
        }

        /// <summary>
        /// Function to open a symbol table component
        /// </summary>
        protected override void Open()
        {
            base.Open();
            // Subscribing after base.Open means the handler is only attached once the editor
            // exists; Close detaches it again.
            ActiveDeviceController.ValueChanged += ActiveDeviceController_ValueChanged;
        }

        /// <summary>
        /// Function to close a symbol table component
        /// </summary>
        protected override void Close()
        {
            // Detaching before base.Close keeps a closed editor from reacting to later controller
            // changes.
            ActiveDeviceController.ValueChanged -= ActiveDeviceController_ValueChanged;
            base.Close();
        }

        /// <summary>
        ///     Gets a value indicating whether [active device controller] is exist.
        /// </summary>
        /// <value><c>true</c> if [active device controller]; otherwise, <c>false</c>.</value>
        private bool IsActiveDeviceController
        {
            // A context value of null is what counts as no active controller.
            get { return ActiveDeviceController.Value != null; }
        }
    }
}
