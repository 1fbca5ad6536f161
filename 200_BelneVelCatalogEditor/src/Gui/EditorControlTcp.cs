/*
 * Connects a VMTcp view model to a display-name editor and a six-field frame editor (X, Y, Z, A,
 * B, C), copying values in both directions. Setting Object subscribes to the model's
 * PropertyChanged and fills every field. Later model changes refresh the fields, and each field's
 * TextChanged handler writes the value from GuiHelper.GetDouble back into the model. The update
 * flag marks writes made by this control itself, so the handlers ignore the TextChanged events
 * those writes raise and do not echo them back into the model.
 */
using BelneVel.CatalogEditor.ViewModel;
using System;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui
{
    public partial class EditorControlTcp : UserControl
    {
        private VMTcp obj;
        /// <summary>
        /// True only while UpdatePropertiesInControl is writing into the child controls; the
        /// finally block clears it even if a write throws.
        /// </summary>
        private bool update;

        public EditorControlTcp()
        {
            InitializeComponent();
        }

        public VMTcp Object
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
        /// Detaches from the previous model first, so a replaced model no longer refreshes this
        /// control. A null value only detaches and leaves the fields showing their last values.
        /// </summary>
        private void SetObject(VMTcp value)
        {
            if (obj != null)
            {
                obj.PropertyChanged -= OnObj_PropertyChanged;
            }

            obj = value;

            if (obj != null)
            {
                obj.PropertyChanged += OnObj_PropertyChanged;
                // Passes true so that every field is rewritten from the new model, whatever text
                // it held before.
                UpdatePropertiesInControl(true);
            }
        }

        private void OnObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdatePropertiesInControl(false);
        }

        private void UpdatePropertiesInControl(bool initial)
        {
            update = true;
            try
            {
                this.controlEditDisplayName1.Text2 = obj.DisplayName;

                // On a refresh a field is rewritten only when GuiHelper.GetDouble of its text
                // differs from the model value. For example, if GetDouble yields 1.5 for "1.50"
                // and Tcp.X is 1.5, the text stays "1.50" and is not replaced by "1.5".
                if (initial || GuiHelper.GetDouble(this.controlEditFrame1.TextX) != this.obj.Tcp.X)
                {
                    this.controlEditFrame1.TextX = this.obj.Tcp.X.ToString();
                }
                if (initial || GuiHelper.GetDouble(this.controlEditFrame1.TextY) != this.obj.Tcp.Y)
                {
                    this.controlEditFrame1.TextY = this.obj.Tcp.Y.ToString();
                }
                if (initial || GuiHelper.GetDouble(this.controlEditFrame1.TextZ) != this.obj.Tcp.Z)
                {
                    this.controlEditFrame1.TextZ = this.obj.Tcp.Z.ToString();
                }
                if (initial || GuiHelper.GetDouble(this.controlEditFrame1.TextA) != this.obj.Tcp.A)
                {
                    this.controlEditFrame1.TextA = this.obj.Tcp.A.ToString();
                }
                if (initial || GuiHelper.GetDouble(this.controlEditFrame1.TextB) != this.obj.Tcp.B)
                {
                    this.controlEditFrame1.TextB = this.obj.Tcp.B.ToString();
                }
                if (initial || GuiHelper.GetDouble(this.controlEditFrame1.TextC) != this.obj.Tcp.C)
                {
                    this.controlEditFrame1.TextC = this.obj.Tcp.C.ToString();
                }
            }
            finally
            {
                update = false;
            }
        }

        /// <summary>
        /// Copies the X field into the model unless the change came from UpdatePropertiesInControl.
        /// The Y, Z, A, B and C handlers below follow the same pattern.
        /// </summary>
        private void controlEditFrame1_TextChangedX(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.Tcp.X = GuiHelper.GetDouble(this.controlEditFrame1.TextX);
        }

        private void controlEditFrame1_TextChangedY(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.Tcp.Y = GuiHelper.GetDouble(this.controlEditFrame1.TextY);
        }

        private void controlEditFrame1_TextChangedZ(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.Tcp.Z = GuiHelper.GetDouble(this.controlEditFrame1.TextZ);
        }

        private void controlEditFrame1_TextChangedA(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.Tcp.A = GuiHelper.GetDouble(this.controlEditFrame1.TextA);
        }

        private void controlEditFrame1_TextChangedB(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.Tcp.B = GuiHelper.GetDouble(this.controlEditFrame1.TextB);
        }

        private void controlEditFrame1_TextChangedC(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.Tcp.C = GuiHelper.GetDouble(this.controlEditFrame1.TextC);
        }

        /// <summary>
        /// The designer connects this handler to TextChanged2, which forwards the TextChanged event
        /// of the inner text box.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (update)
            {
                return;
            }

            this.obj.DisplayName = this.controlEditDisplayName1.Text2;
        }
    }
}
