using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using Image = System.Drawing.Image;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <exclude />
    /// <summary>
    ///     Basic implementation of a not localized check box
    /// </summary>
    /// <remarks>
    ///     Supplies all methods that are necessary.
    /// </remarks>
    [CLSCompliant(false)]
    [ToolboxItem(false)]
    public class DtmUnlocalizedCheckBox : UserControl, IDtmUnlocalizedCheckBox
    {
        #region Events

        /// <exclude />
        /// <summary>Occurs, when the check box has been changed by the user input.</summary>
        public event EventHandler OnChanged;

        /// <exclude />
        /// <summary>Occurs, when the visible state of the data has changed.</summary>
        public event EventHandler OnModifiedChanged;

        /// <exclude />
        /// <summary>Occurs, when the validity of one of the data items has changed.</summary>
        public event EventHandler OnIsValidChanged;

        #endregion

        #region Constructors

        /// <exclude />
        /// <summary>
        ///     Initializes a new instance of the <see cref="DtmUnlocalizedCheckBox" />
        /// </summary>
        public DtmUnlocalizedCheckBox()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, because checkBox1 is created there.
            checkBox1.CheckedChanged += CheckBox1CheckedChanged;
        }

        #endregion

        #region Public Properties

        /// <exclude />
        /// <summary>Gets the owning DTM.</summary>
        /// <remarks>The class is IOwnedByDtm.</remarks>
        public IDtmBase Owner { get; set; }

        /// <exclude />
        /// <summary>Gets whether the value has changed by the user input.</summary>
        public bool Modified
        {
            get { return modified; }
            private set
            {
                // Only real transitions raise OnModifiedChanged, so repeated assignments of the
                // same state stay silent.
                if (modified == value)
                {
                    return;
                }

                modified = value;
                OnModifiedChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <exclude />
        /// <summary>Gets whether all input values are valid.</summary>
        public bool IsValid => true;

        /// <exclude />
        /// <summary>Gets/Sets the value of the control.</summary>
        public bool Value
        {
            get { return checkBox1.Checked; }
            // Setting Checked raises CheckedChanged, which marks the control as modified if the
            // new value differs from OldValue.
            set
            {
                if (checkBox1.Checked == value)
                {
                    return;
                }

                checkBox1.Checked = value;
            }
        }

        /// <exclude />
        /// <summary>Gets the label text.</summary>
        public string DtmName
        {
            get { return checkBox1.Text; }
            set { checkBox1.Text = value; }
        }

        /// <exclude />
        /// <summary>Gets the unit label text.</summary>
        public string DtmUnit { get; set; }

        /// <exclude />
        /// <summary>Gets/Sets the unit tool tip text.</summary>
        public string DtmToolTip
        {
            // The tool tip is attached to the info icon, not to the check box.
            get { return toolTip.GetToolTip (infoImage); }
            set { toolTip.SetToolTip (infoImage, value); }
        }

        #endregion

        #region Public Methods

        /// <exclude />
        /// <summary>
        ///     Applies the values in the user interface to the DTM.
        /// </summary>
        public void Apply() => Apply(false);

        /// <exclude />
        /// <summary>
        ///     Applies the value in the user interface to the DTM.
        /// </summary>
        /// <param name="suppressPropertySet">Suppress setting the property</param>
        /// <remarks>Call this method explicit to ensure that the property is set</remarks>
        public void Apply(bool suppressPropertySet)
        {
            // Before SetReference has bound a property, Apply does nothing.
            if (propertyInfo == null)
            {
                return;
            }

            if (propertyInfo.PropertyType != typeof(bool))
            {
                throw new InvalidOperationException();
            }

            // Captured before Modified is reset, because the reset below already raises
            // OnModifiedChanged when this was true.
            bool old = Modified;
            if (!suppressPropertySet)
            {
                // With suppressPropertySet the bound property is left alone, but the current state
                // still becomes the new baseline.
                propertyInfo.SetValue(instanceObject, checkBox1.Checked, null);
            }

            OldValue = checkBox1.Checked;

            Modified = false;

            UpdateImage ();

            // Raised only when there were edits to apply, after the state icon has been refreshed.
            if (old)
            {
                OnModifiedChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <exclude />
        /// <summary>
        ///     Assigns display values to the telvevo.
        /// </summary>
        /// <param name="instance">
        ///     Object that was created.
        /// </param>
        /// <param name="property">property info</param>
        public void SetReference(object instance, PropertyInfo property)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            if (property.PropertyType != typeof(bool))
            {
                throw new ArgumentException();
            }

            // Read before the fields are assigned, so a getter that throws leaves the previous
            // binding in place.
            bool value = (bool)property.GetValue(instance, null);

            instanceObject = instance;
            propertyInfo = property;

            // The baseline is set before Checked, so the CheckedChanged handler compares against
            // the new value and reports no change.
            OldValue = value;
            checkBox1.Checked = value;

            // Needed when Checked already held the value and no CheckedChanged event cleared an
            // earlier Modified.
            Modified = false;
        }

        /// <exclude />
        /// <summary>Sets the control in a enabled state.</summary>
        public void SetEnabled()
        {
            checkBox1.Enabled = true;
        }

        /// <exclude />
        /// <summary>
        ///     Update all translated items.
        ///     The implementation do nothing because that localization is set in the constructor.
        /// </summary>
        public void UpdateLocalizedStrings()
        {
        }

        /// <exclude />
        /// <summary>Sets the control in a disabled state.</summary>
        /// <remarks>Value can still be changed by changing the source value!</remarks>
        public void SetDisabled()
        {
            checkBox1.Enabled = false;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The last value read from or written to the bound property; Modified compares the check
        /// box against it.
        /// </summary>
        private bool OldValue { get; set; }

        #endregion

        #region Protected Methods

        /// <exclude />
        /// <summary>Cleans up any resources being used.</summary>
        /// <param name="disposing">true if it is safe to dispose the objects.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                checkBox1.CheckedChanged -= CheckBox1CheckedChanged;
                checkBox1 = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void CheckBox1CheckedChanged(object sender, System.EventArgs e)
        {
            // Compared with the baseline, so checking and then unchecking again clears Modified.
            Modified = OldValue != checkBox1.Checked;

            UpdateImage();

            OnChanged?.Invoke(this, e);
        }

        private PictureBox CreatePicture()
        {
            // Also stored in picture1, which UpdateImage writes the state icon into.
            picture1 = new PictureBox
            {
                Location = DtmUserInterfaceBase.DefaultStateIconArea.Location,
                Size = DtmUserInterfaceBase.DefaultStateIconArea.Size,
                SizeMode = PictureBoxSizeMode.StretchImage
            };

            return picture1;
        }

        private void InitializeComponent()
        {
            Size = DtmUserInterfaceBase.DefaultControlSize;

            Controls.Add(CreatePicture());

            checkBox1 = new CheckBox {Location = DtmUserInterfaceBase.DefaultInputArea.Location, Size = DtmUserInterfaceBase.DefaultInputArea.Size};
            Controls.Add(checkBox1);

            toolTip = new ToolTip { ShowAlways = true };

            infoImage = new PictureBox {Size = new System.Drawing.Size(16, 16), Location = DtmUserInterfaceBase.DefaultUnitArea.Location};
            infoImage.MouseEnter += (sender, args) => toolTip.Show(DtmToolTip, infoImage);
            infoImage.MouseLeave += (sender, args) => toolTip.Hide(infoImage);

            var resource = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/BelneVel.Controls;component/Resources/Information.ico", UriKind.RelativeOrAbsolute));
            if (resource?.Stream == null)
            {
                return;
            }

            var image = new Bitmap(Image.FromStream(resource.Stream), 16, 16);
            infoImage.Image = image;
            Controls.Add(infoImage);
        }

        private void UpdateImage()
        {
            // While the control is disabled, the state icon keeps its previous image.
            if (!Enabled)
            {
                return;
            }

            picture1.Image = DtmUserInterfaceBase.GetImage(this);
        }

        #endregion

        #region IDtmControl members

        /// <summary>
        /// Explicit interface member that forwards to Control.Visible.
        /// </summary>
        bool IDtmControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        #endregion

        #region Data members

        private CheckBox checkBox1;
        private PictureBox infoImage;
        private object instanceObject;
        private bool modified;
        private PictureBox picture1;
        private PropertyInfo propertyInfo;
        private ToolTip toolTip;

        #endregion
    }
}
