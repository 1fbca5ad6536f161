using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Atom;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for DI
    /// </summary>
    public partial class EditorControlDeviceInterface : UserControl
    {
        /// <summary>
        /// The edited <see cref="VMDeviceInterface"/>
        /// </summary>
        private VMDeviceInterface deviceInterface;

        /// <summary>
        /// True if the control is currently updated
        /// </summary>
        private bool update;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorControlDeviceInterface"/> class.
        /// </summary>
        public EditorControlDeviceInterface()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the edited object
        /// </summary>
        public VMDeviceInterface Object
        {
            get
            {
                return deviceInterface;
            }

            set
            {
                SetObject(value);
            }
        }

        /// <summary>
        /// Sets the edited object
        /// </summary>
        /// <param name="value">The new value</param>
        private void SetObject(VMDeviceInterface value)
        {
            // Unsubscribe from the previous object before replacing it so only the current one
            // drives the controls.
            if (deviceInterface != null)
            {
                deviceInterface.PropertyChanged -= OnDeviceInterface_PropertyChanged;
            }

            deviceInterface = value;

            if (deviceInterface != null)
            {
                deviceInterface.PropertyChanged += OnDeviceInterface_PropertyChanged;
                UpdatePropertiesInControl();
            }
        }

        /// <summary>
        /// Updates all controls
        /// </summary>
        private void UpdatePropertiesInControl()
        {
            // Blocks the name and PLC handlers while the texts are assigned, so the loaded values
            // are not written straight back.
            update = true;

            try
            {
                // Every property change reloads all four fields, including both program texts.
                controlEditDisplayName1.Text2 = deviceInterface.DisplayName;
                textBoxPLC.Text = deviceInterface.PLCProjectName;
                richTextBoxSrc.Text = deviceInterface.AdditionalFunctionsKrl;
                richTextBoxDat.Text = deviceInterface.AdditionalVariablesKrl;
            }
            finally
            {
                update = false;
            }
        }

        /// <summary>
        /// Called when the <see cref="Object"/> changed.
        /// </summary>
        private void OnDeviceInterface_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdatePropertiesInControl();
        }

        /// <summary>
        /// The display name has changed in the control.
        /// </summary>
        private void controlEditDisplayName1_TextChanged2(object sender, EventArgs e)
        {
            if (update)
            {
                // Do not inform
                return;
            }

            deviceInterface.DisplayName = controlEditDisplayName1.Text2;
        }

        /// <summary>
        /// The PLC program name has changed in the control.
        /// </summary>
        private void textBoxPLC_TextChanged(object sender, EventArgs e)
        {
            if (update)
            {
                // Do not inform
                return;
            }

            // The PLC name is written on every keystroke, unlike the program texts, which are
            // written on focus loss.
            deviceInterface.PLCProjectName = textBoxPLC.Text;
        }

        /// <summary>
        /// The SRC program has changed
        /// </summary>
        private void OnSrcLostFocus(object sender, EventArgs e)
        {
            textChangedTimerSrc.Stop();

            // The SRC text reaches the model only when the box loses focus, not per keystroke.
            Object.AdditionalFunctionsKrl = richTextBoxSrc.Text;
        }

        /// <summary>
        /// The DAT program has changed
        /// </summary>
        private void OnDatLostFocus(object sender, EventArgs e)
        {
            textChangedTimerDat.Stop();

            // Same rule as the SRC box: the DAT text is committed on focus loss.
            Object.AdditionalVariablesKrl = richTextBoxDat.Text;
        }
    }
}
