using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Atom;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Edit control for baseframes and tools upper part
    /// </summary>
    public partial class EditorControlBase : UserControl
    {
        /// <summary>
        /// The edited <see cref="VMBaseFrame"/> or <see cref="VMTool"/>
        /// </summary>
        private VMBaseFrame obj;

        /// <summary>
        /// True if the control is currently updated
        /// </summary>
        private bool update;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorControlBase"/> class.
        /// </summary>
        public EditorControlBase()
        {
            // Hosts a display name box and a six-value frame box (X, Y, Z, A, B, C) that stay in
            // sync with the edited object in both directions.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the edited object
        /// </summary>
        public VMBaseFrame Object
        {
            get
            {
                return obj;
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
        private void SetObject(VMBaseFrame value)
        {
            // Unsubscribe from the previous object first so its later changes no longer rewrite
            // these controls.
            if (obj != null)
            {
                obj.PropertyChanged -= OnObj_PropertyChanged;
            }

            obj = value;

            // A null value leaves the controls showing whatever they showed before.
            if (obj != null)
            {
                obj.PropertyChanged += OnObj_PropertyChanged;
                UpdatePropertiesInControl(true);
            }
        }

        /// <summary>
        /// Called when the <see cref="Object"/> changed.
        /// </summary>
        private void OnObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdatePropertiesInControl(false);
        }

        /// <summary>
        /// Updates all controls
        /// </summary>
        private void UpdatePropertiesInControl(bool initial)
        {
            // Setting the texts below raises the TextChanged handlers; the flag makes them return,
            // so the model is not written back and PropertyChanged does not loop.
            update = true;

            try
            {
                // The name is always rewritten, with no comparison against the current text.
                controlEditDisplayName1.Text2 = obj.DisplayName;

                // After the first load, a field is only rewritten when its parsed value differs
                // from the model. Text the user is typing, such as "2.50", parses to 2.5, equals
                // the model and is left untouched. Unparseable text parses to 0, so with a model
                // value of 0 it also stays.
                if (initial || GuiHelper.GetDouble(controlEditFrame1.TextX) != obj.Frame.X)
                {
                    controlEditFrame1.TextX = obj.Frame.X.ToString();
                }

                if (initial || GuiHelper.GetDouble(controlEditFrame1.TextY) != obj.Frame.Y)
                {
                    controlEditFrame1.TextY = obj.Frame.Y.ToString();
                }

                if (initial || GuiHelper.GetDouble(controlEditFrame1.TextZ) != obj.Frame.Z)
                {
                    controlEditFrame1.TextZ = obj.Frame.Z.ToString();
                }

                if (initial || GuiHelper.GetDouble(controlEditFrame1.TextA) != obj.Frame.A)
                {
                    controlEditFrame1.TextA = obj.Frame.A.ToString();
                }

                if (initial || GuiHelper.GetDouble(controlEditFrame1.TextB) != obj.Frame.B)
                {
                    controlEditFrame1.TextB = obj.Frame.B.ToString();
                }

                if (initial || GuiHelper.GetDouble(controlEditFrame1.TextC) != obj.Frame.C)
                {
                    controlEditFrame1.TextC = obj.Frame.C.ToString();
                }
            }
            finally
            {
                // Reset in finally so one failed update cannot leave every handler muted.
                update = false;
            }
        }

        /// <summary>
        /// Called when the frame changed in the control.
        /// </summary>
        private void controlEditFrame1_TextChangedX(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            // Text that does not parse sets the coordinate to 0.
            obj.Frame.X = GuiHelper.GetDouble(controlEditFrame1.TextX);
        }

        /// <summary>
        /// Called when the frame changed in the control.
        /// </summary>
        private void controlEditFrame1_TextChangedY(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            obj.Frame.Y = GuiHelper.GetDouble(controlEditFrame1.TextY);
        }

        /// <summary>
        /// Called when the frame changed in the control.
        /// </summary>
        private void controlEditFrame1_TextChangedZ(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            obj.Frame.Z = GuiHelper.GetDouble(controlEditFrame1.TextZ);
        }

        /// <summary>
        /// Called when the frame changed in the control.
        /// </summary>
        private void controlEditFrame1_TextChangedA(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            obj.Frame.A = GuiHelper.GetDouble(controlEditFrame1.TextA);
        }

        /// <summary>
        /// Called when the frame changed in the control.
        /// </summary>
        private void controlEditFrame1_TextChangedB(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            obj.Frame.B = GuiHelper.GetDouble(controlEditFrame1.TextB);
        }

        /// <summary>
        /// Called when the frame changed in the control.
        /// </summary>
        private void controlEditFrame1_TextChangedC(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            obj.Frame.C = GuiHelper.GetDouble(controlEditFrame1.TextC);
        }

        /// <summary>
        /// The display name has changed in the control.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (update || obj == null)
            {
                // Do not inform
                return;
            }

            // Raises PropertyChanged on the model, which calls back into
            // UpdatePropertiesInControl.
            obj.DisplayName = controlEditDisplayName1.Text2;
        }
    }
}
