/*
 * Base WinForms control for DTM dialogs that shows a title area, a tab control of DtmTabPage
 * instances, OK/Cancel/Apply buttons and a status bar with a progress bar, hidden by default. The
 * container calls Init to bind the control to an IDtmBase owner. Init attaches the derived class,
 * requests parameter access and fills the title from the device description. PrepareToRelease
 * later asks about unsaved changes, detaches and gives access back. Validity and modification
 * flags are aggregated from the tab pages and decide which buttons are enabled, while errors
 * logged before an owner exists are buffered and forwarded at the next Init.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Jigfdt.Fdt100;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Base.UserInterface.DisplaySettings;
using BelneVel.Dtms.Base.UserInterface.Util;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMFunctionCallSchema;
using BelneVel.Dtms.Base.Resources;

namespace BelneVel.Dtms.Base.UserInterface{
    /// <summary>
    /// Abstract base for DTM screens: derived classes implement AttachToDtm, DetachFromDtm and
    /// InitializeFields and add their content through CreateTab.
    /// </summary>
    [CLSCompliant(false), ToolboxItem(false)]
    public abstract class DtmUserInterfaceBase : UserControl, IDtmActiveXControl, IDtmControl, IOwnedByDtm, IExceptionLogger
    {
        /// <summary>
        /// Gap in pixels that LayoutControls leaves between stacked footer elements and that
        /// CreateTab uses as the tab page's horizontal offset.
        /// </summary>
        public const int DefaultControlPadding = 4;

        #region Static variables and contructor

        /// <summary>
        /// Size shared by the three footer buttons; the static constructor does not rescale it for
        /// display scaling.
        /// </summary>
        public static readonly Size DefaultButtonSize = new Size(90, 24);
        /// <summary>
        /// Layout of a single field row (state icon, label, input, unit), computed in the static
        /// constructor from the private widths below.
        /// </summary>
        public static readonly Size DefaultControlSize;
        public static readonly Rectangle DefaultInputArea;
        public static readonly Rectangle DefaultLabelArea;
        public static readonly Rectangle DefaultStateIconArea;
        public static readonly Rectangle DefaultUnitArea;

        internal const string ExclamationMarkKey = "icon.exclamationMark";
        internal const string PencilKey = "icon.pencil";

        private static readonly int DefaultControlHeight = 20;
        private static readonly int DefaultIconSize = 16;
        private static readonly int DefaultInputWidth = 320;
        private static readonly int DefaultUnitWidth = 50;
        private static readonly int DefaultLabelWidth = 140;
        /// <summary>
        /// Bitmap cache keyed by icon key, shared by all instances and filled lazily by GetImage.
        /// </summary>
        private static readonly IDictionary<string, Image> Images = new Dictionary<string, Image>();
        private static ImageList imageList;
        private static readonly IWindowsDisplaySettings windowsDisplaySettings = new WindowsDisplaySettings();

        /// <summary>
        /// Field initializers run before this body, so the base widths are already set when it
        /// rescales them. On Medium or Large screen scaling the icon, label, input and unit widths
        /// are rescaled, but the row height of 20 is not. At unscaled widths a row is
        /// 20+16+140+320+50 = 546 wide and 28 high. The label starts at x 24, the input at x 168
        /// and the unit at x 492, and the 16-pixel icon sits at y (20-16)/2 = 2.
        /// </summary>
        static DtmUserInterfaceBase()
        {           
            var screenSetting = windowsDisplaySettings.WindowsScreenScale;
            
            if (screenSetting == WindowsScreenSettings.Large || screenSetting == WindowsScreenSettings.Medium)
            {
                // for Large and Medium display we have to 
                // explicitly set the sizes:
                DefaultLabelWidth = windowsDisplaySettings.AutoRescaleToWidthDpi(DefaultLabelWidth);
                DefaultIconSize = windowsDisplaySettings.AutoRescaleToWidthDpi(DefaultIconSize);
                DefaultInputWidth = windowsDisplaySettings.AutoRescaleToWidthDpi(DefaultInputWidth);
                DefaultUnitWidth = windowsDisplaySettings.AutoRescaleToWidthDpi(DefaultUnitWidth);
            }

            DefaultControlSize = new Size(20 + DefaultIconSize + DefaultLabelWidth + DefaultInputWidth + DefaultUnitWidth, DefaultControlHeight + 8);            
            DefaultInputArea = new Rectangle(12 + DefaultIconSize + DefaultLabelWidth, 4, DefaultInputWidth, DefaultControlHeight);
            DefaultLabelArea = new Rectangle(8 + DefaultIconSize, 4, DefaultLabelWidth, DefaultControlHeight);
            DefaultStateIconArea = new Rectangle(4, (DefaultControlHeight - DefaultIconSize) / 2, DefaultIconSize, DefaultIconSize);
            DefaultUnitArea = new Rectangle(16 + DefaultIconSize + DefaultLabelWidth + DefaultInputWidth, 4, DefaultUnitWidth, DefaultControlHeight);
        }

        #endregion

        /// <summary>
        /// Holds exceptions and Log calls made while no owner is set; Init forwards both to the
        /// owner's message notifier and clears them.
        /// </summary>
        private readonly IList<ErrorMessage> errors = new List<ErrorMessage>();
        private readonly IList<Exception> exceptions = new List<Exception>();
        /// <summary>
        /// Every page made by CreateTab in creation order, including pages removed from view by
        /// HideTab; validity, modification and Apply all run over this list.
        /// </summary>
        private readonly IList<DtmTabPage> tabPages = new List<DtmTabPage>();
        private bool isValid = true;

        private Button buttonApply;
        private Button buttonCancel;
        private Button buttonOk;
        private bool hideDefaultButtons;
        private bool modified;
        private IDtmBase owner;
        private ProgressBar progressBar;
        private StatusBar statusBar;
        private DtmTabControl tabControl1;
        private TitleControl titleControl;

        public event EventHandler OnChanged;
        public event EventHandler OnIsValidChanged;
        public event EventHandler OnModifiedChanged;

        /// <summary>
        /// A deferred Log call: the resource name and its format parameters, kept until an owner
        /// can report it.
        /// </summary>
        private struct ErrorMessage
        {
            public readonly object[] Parameters;
            public readonly string ResourceName;

            public ErrorMessage(string resourceName, object[] parameters)
            {
                ResourceName = resourceName;
                Parameters = parameters;
            }
        }

        /// <summary>
        /// Runs Initialize through the Invoke helper during base construction, so the abstract
        /// InitializeFields executes before any derived constructor body and cannot rely on state
        /// set there.
        /// </summary>
        protected DtmUserInterfaceBase()
        {
            this.Invoke(Initialize);
        }

        #region Abstract methods

        /// <summary>
        /// Called from Init only on the first binding to an owner with a new invoke id, before
        /// parameter access is requested.
        /// </summary>
        protected abstract void AttachToDtm(IDtmBase dtm);
        /// <summary>
        /// Called first in PrepareToRelease, while the owner is still set and its events are still
        /// subscribed.
        /// </summary>
        protected abstract void DetachFromDtm();
        /// <summary>
        /// Called once from Initialize after the designer controls exist and before the button
        /// states are first computed.
        /// </summary>
        protected abstract void InitializeFields();

        #endregion

        #region Public and protected properties

        public static Icon IconInvalid { get { return Resources.Resources.icon_exclamationMark; } }
        public static Icon IconValidChanged { get { return Resources.Resources.icon_pencil; } }

        public string DtmName
        {
            // Assigning a name is not supported; any set throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public string DtmToolTip { get; set; }
        public string DtmUnit { get; set; }

        /// <summary>
        /// Raises OnIsValidChanged only on an actual change; that event is wired to
        /// UpdateButtonStates in Initialize.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (isValid == value)
                {
                    return;
                }

                isValid = value;

                ((IExceptionLogger)this).Fire(OnIsValidChanged);
            }
        }

        public int MaxProgress
        {
            get
            {
                return progressBar.Maximum;
            }
            set
            {
                progressBar.Maximum = value;
            }
        }

        /// <summary>
        /// Writable only from this class and derived ones; it fires OnModifiedChanged only on a
        /// change, which refreshes the button states.
        /// </summary>
        public bool Modified
        {
            get
            {
                return modified;
            }
            protected set
            {
                if (modified == value) return;
                modified = value;
                ((IExceptionLogger)this).Fire(OnModifiedChanged);
            }
        }

        /// <summary>
        /// Setting the owner also pushes it to every created tab page, so the null assignment in
        /// PrepareToRelease clears it on all pages as well.
        /// </summary>
        public IDtmBase Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
                foreach (var tp in TabPages)
                {
                    tp.Owner = value;            
                }
            }
        }

        /// <summary>
        /// An unchanged value returns before the thread check; otherwise the setter re-enters
        /// itself on the UI thread. Reaching Maximum hides the bar until ResetProgressBar shows it
        /// again.
        /// </summary>
        public int Progress
        {
            get
            {
                return progressBar.Value;
            }
            set
            {
               if (progressBar.Value == value)
                {
                    return;
                }

                if (InvokeRequired)
                {
                    Invoke(new Action<int>(newValue => Progress = newValue), value);
                    return;
                }
                
                progressBar.Value = value;

                if (value == progressBar.Maximum)
                {

                    progressBar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Changing visibility re-stacks the footer through LayoutControls so the tab control grows
        /// or shrinks accordingly.
        /// </summary>
        public bool ShowStatusBar
        {
            get
            {
                return statusBar.Visible;
            }
            set
            {
                if (statusBar.Visible != value)
                {
                    statusBar.Visible = value;
                    LayoutControls();
                }
            }
        }

        /// <summary>
        /// Created on first access with the pencil and exclamation-mark icons under the same keys
        /// GetIconKey returns; the tab control uses it for its tab images.
        /// </summary>
        internal static ImageList ImageList
        {
            get
            {
                if (imageList == null)
                {
                    imageList = new ImageList();
                    imageList.Images.Add(PencilKey, Resources.Resources.icon_pencil);
                    imageList.Images.Add(ExclamationMarkKey, Resources.Resources.icon_exclamationMark);
                }

                return imageList;
            }
        }

        /// <summary>
        /// An unmodified UI closes without a prompt. Otherwise the owner shows a question box. With
        /// valid data, Yes applies and closes and No discards and closes. With invalid data only
        /// OK, which closes without applying, or Cancel is offered. Cancel returns false and keeps
        /// the control open. The single message parameter is the product name shown in the title,
        /// or an empty string when none is known.
        /// </summary>
        protected virtual bool CanClose
        {
            get
            {
                if (!Modified)
                {
                    return true;
                }

                MessageBoxButtons buttons;
                // GetPropertyName turns the lambda into the plain string
                // "UI_CloseDialogAdoptChanges", which is passed to Owner.MessageBox as a resource
                // name.
                string title = GetPropertyName(() => Resources.Resources.UI_CloseDialogAdoptChanges);
                string resource;
                object[] parameter = { string.Empty };

                if (IsValid)
                {
                    buttons = MessageBoxButtons.YesNoCancel;
                    resource = GetPropertyName(() => Resources.Resources.UI_CloseDialogYesNoCancel);
                }
                else
                {
                    buttons = MessageBoxButtons.OKCancel;
                    resource = GetPropertyName(() => Resources.Resources.UI_CloseDialogOkCancel);
                }

                if (!string.IsNullOrEmpty(titleControl.Product))
                {
                    parameter = new object[] { titleControl.Product };
                }

                switch (Owner.MessageBox(resource, title, MessageBoxIcon.Question, buttons, MessageBoxDefaultButton.Button1, parameter))
                {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.Yes:
                        Apply();
                        return true;
                    case DialogResult.OK:
                    case DialogResult.No:
                        return true;
                }

                // Any other dialog result also allows closing.
                return true;
            }
        }

        /// <summary>
        /// Shows or hides all three footer buttons together and reflows the layout so the tab
        /// control takes over or gives back their space.
        /// </summary>
        protected bool HideDefaultButtons
        {
            get
            {
                return hideDefaultButtons;
            }
            set
            {
                if (hideDefaultButtons != value)
                {
                    hideDefaultButtons = value;
                    buttonApply.Visible = !value;
                    buttonCancel.Visible = !value;
                    buttonOk.Visible = !value;
                    LayoutControls();
                }
            }
        }

        /// <summary>
        /// Set by the first Init that carries a non-empty invoke id and cleared in
        /// PrepareToRelease; Close passes it to the container to identify this control.
        /// </summary>
        protected string InvokeId { get; private set; }
        /// <summary>
        /// Whether the last Init obtained parameter access; Init also copies it to Enabled.
        /// </summary>
        protected bool ParameterAccess { get; private set; }

        /// <summary>
        /// Wraps the live list in a new read-only view on every call; it reflects later CreateTab
        /// calls.
        /// </summary>
        protected ReadOnlyCollection<DtmTabPage> TabPages
        {
            get
            {
                return new ReadOnlyCollection<DtmTabPage>(tabPages);
            }
        }

        protected IDtmTabControl TabControl
        {
            get
            {
                return tabControl1;
            }
        }

        #endregion

        #region Events Handler

        #region Dtm-Events

        private void DtmUserInterface_OnChanged(object sender, System.EventArgs e)
        {
            UpdateButtonStates();
        }

        private void DtmUserInterface_OnIsValidChanged(object sender, System.EventArgs e)
        {
            UpdateButtonStates();
        }

        #endregion Dtm-Events

        #region UI-Events

        /// <summary>
        /// The button handlers run the real work through Owner.Invoke, so they require a bound
        /// owner.
        /// </summary>
        private void ButtonApplyClick(object sender, System.EventArgs e)
        {
            Owner.Invoke(ApplyClicked);
        }

        private void ButtonCancelClick(object sender, System.EventArgs e)
        {
            Owner.Invoke(CancelClicked);
        }

        private void ButtonOkClick(object sender, System.EventArgs e)
        {
            Owner.Invoke(OkClicked);
        }

        /// <summary>
        /// Clearing Modified first means a later CanClose check sees no unsaved changes and does
        /// not prompt about the discarded edits.
        /// </summary>
        private void CancelClicked()
        {
            Modified = false;
            Close();
        }

        /// <summary>
        /// Applies only if something was modified, then asks the container to close.
        /// </summary>
        private void OkClicked()
        {
            ApplyClicked();
            Close();
        }

        #endregion

        private void DtmCultureChanged(object sender, CultureInfoEventArgs e)
        {
            UpdateLocalizedStrings();
        }

        #endregion Events Handler

        private int FunctionId { get; set; }

        /// <summary>
        /// Reads the FunctionAttribute instances on the concrete type by reflection on each access
        /// and is true when any has States equal to DTMOnline.
        /// </summary>
        private bool IsDtmOnlineUserInterface
        {
            get
            {
                var attributes = Attribute.GetCustomAttributes(this.GetType(), typeof(FunctionAttribute));
                foreach (var attribute in attributes)
                {
                    if (((FunctionAttribute)attribute).States == DtmStates.DTMOnline)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Passed to ReleaseParameterAccess; ApplyClicked sets it, Init and Apply reset it.
        /// </summary>
        private bool ParametersHaveChanged { get; set; }

        #region IDtmActiveXControl Members

        /// <summary>
        /// Enters the busy state through UIServices, then runs the private Init through the
        /// IExceptionLogger Invoke helper and returns its result.
        /// </summary>
        bool IDtmActiveXControl.Init(string invokeId, string functionCall, IDtm dtm)
        {
            UIServices.SetBusyState();

            return ((IExceptionLogger)this).Invoke(Init, invokeId, functionCall, dtm);
        }

        bool IDtmActiveXControl.PrepareToRelease()
        {
            return ((IExceptionLogger)this).Invoke(PrepareToRelease);
        }

        #endregion

        #region IDtmControl Members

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

        #region IExceptionLogger Members
        /// <summary>
        /// Without an owner the exception is queued and reported at the next Init.
        /// </summary>
        public void NotifyError(Exception exception)
        {
            if (Owner == null)
            {
                exceptions.Add(exception);
                return;
            }

            Owner.DtmMessageNotifier.NotifyError(exception);
        }
        #endregion

        #region IPropertyExchange Members

        /// <summary>
        /// Property references are not supported by this control; the call always throws.
        /// </summary>
        public void SetReference(object instance, PropertyInfo property)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IUserInterface Members

        /// <summary>
        /// Does nothing before an owner is set. Otherwise it fetches button and title captions from
        /// the owner by resource key and lets every created tab page, hidden ones included,
        /// relocalize. Init calls it, and so does every culture change of the owner.
        /// </summary>
        public virtual void UpdateLocalizedStrings()
        {
            var api = Owner;

            if (api == null)
            {
                return;
            }

            buttonOk.Text = api.GetLocalizedString("UI_OK");
            buttonApply.Text = api.GetLocalizedString("UI_Apply");
            buttonCancel.Text = api.GetLocalizedString("UI_Cancel");
            titleControl.RevisionTitle = api.GetLocalizedString("UI_Revision");
            titleControl.ProductTitle = api.GetLocalizedString("UI_Product");
            titleControl.VendorTitle = api.GetLocalizedString("UI_Vendor");
            titleControl.DeviceDescriptionFileNameTitle = api.GetLocalizedString("UI_DeviceDescriptionFileNameTitle");

            foreach (var tabPage in TabPages)
            {
                tabPage.UpdateLocalizedStrings();
            }
        }

        #endregion

        /// <summary>
        /// Runs with the owner's notifications suspended. Each tab page applies its edits in
        /// creation order, then the OnApply hook runs, then parameter access is released with the
        /// changed flag, the flag is reset and access is requested again. Requires an owner.
        /// </summary>
        public void Apply()
        {
            Owner.SuspendNotifications();
            
            foreach (var tp in tabPages)
            {
                tp.Apply();
            }

            OnApply();
            Owner.ReleaseParameterAccess(ParametersHaveChanged);
            ParametersHaveChanged = false;
            Owner.RequestParameterAccess();

            Owner.ResumeNotifications();
        }

        /// <summary>
        /// Marshals to the UI thread when needed, then rewinds the bar to Minimum and shows it
        /// again after Progress hid it at Maximum.
        /// </summary>
        public void ResetProgressBar()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ResetProgressBar));
                return;
            }
            progressBar.Value = progressBar.Minimum;
            progressBar.Visible = true;
        }

        /// <summary>
        /// Invalid takes precedence over modified; a valid, unmodified control gets no icon, so
        /// null is returned.
        /// </summary>
        internal static Icon GetIcon(IDtmControl target)
        {
            if (!target.IsValid)
            {
                return Resources.Resources.icon_exclamationMark;
            }

            return target.Modified ? Resources.Resources.icon_pencil : null;
        }

        internal static string GetIconKey(IDtmControl target)
        {
            if (!target.IsValid)
            {
                return ExclamationMarkKey;
            }

            return target.Modified ? PencilKey : null;
        }

        /// <summary>
        /// Converts the icon for the target's state to a bitmap once per key and serves later calls
        /// from the shared cache. For an invalid control the key is the exclamation-mark key, and a
        /// valid, unmodified one returns null.
        /// </summary>
        internal static Image GetImage(IDtmControl target)
        {
            string key = GetIconKey(target);

            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            if (Images.ContainsKey(key))
            {
                return Images[key];
            }

            Image image = GetIcon(target).ToBitmap();

            Images.Add(key, image);

            return image;
        }

        /// <summary>
        /// Looks up the object store service along the DTM proxy chain; if any link is null nothing
        /// is registered. Once registered, saving the solution runs Apply on this UI.
        /// DeRegisterFromSolutionSaving needs a dtm that resolves to the same store to remove the
        /// handler.
        /// </summary>
        protected void RegisterToSolutionSaving(ICommunicationDtmBase dtm)
        {
            var objectStore = dtm.DtmProxy?.SyritiaFdtContainer?.Site?.GetService<IObjectStore>();

            if (objectStore != null)
            {
                objectStore.Solution.SolutionSaving += Solution_OnSolutionSaving;
            }
        }

        protected void DeRegisterFromSolutionSaving(ICommunicationDtmBase dtm)
        {
            var objectStore = dtm.DtmProxy?.SyritiaFdtContainer?.Site?.GetService<IObjectStore>();

            if (objectStore != null)
            {
                objectStore.Solution.SolutionSaving -= Solution_OnSolutionSaving;
            }
        }

        private void Solution_OnSolutionSaving(object sender, SolutionCancelEventArgs e)
        {
            Apply();
        }

        /// <summary>
        /// Keeps the Modified flag, so a later CanClose check can still prompt about unsaved edits.
        /// </summary>
        protected void Close()
        {
            Close(false);
        }

        /// <summary>
        /// With ignoreModified the pending edits are dropped from the flag first. Either way the
        /// container is told to close the control identified by InvokeId, and nothing is sent if
        /// the owner has no close notifier.
        /// </summary>
        protected void Close(bool ignoreModified)
        {
            if (ignoreModified)
            {
                Modified = false;
            }

            Owner.CloseActiveXControlNotifier?.Notify(InvokeId);
        }

        /// <summary>
        /// The page is placed 4 pixels in and 22 down and sized to the tab control's current width
        /// minus 4 and height minus 30. Its events feed the aggregation handlers at the end of the
        /// class. Its initial state is folded in at once: a modified page marks the UI modified and
        /// an invalid page marks it invalid.
        /// </summary>
        protected DtmTabPage CreateTab(string labelResource)
        {
            var tabPage = new DtmTabPage(labelResource, DefaultControlPadding, 22, tabControl1.Width - DefaultControlPadding, tabControl1.Height - 30, 3);

            tabPage.OnModifiedChanged += TabPageOnModifiedChanged;
            tabPage.OnIsValidChanged += TabPageOnIsValidChanged;
            tabPage.OnChanged += TabPageOnChanged;
            tabPage.AutoScroll = true;
 
            SuspendLayout();
            tabControl1.SuspendLayout();
            tabControl1.ResumeLayout();
            tabControl1.Controls.Add(tabPage);
            ResumeLayout(false);
            PerformLayout();
            tabPages.Add(tabPage);
            Modified |= tabPage.Modified;
            IsValid &= tabPage.IsValid;

            return tabPage;
        }

        /// <summary>
        /// Removes the page from view only; it stays in the tab page list, so it still counts for
        /// validity and modification and still receives Apply.
        /// </summary>
        protected void HideTab(IDtmTabPage tabPage)
        {
            if (tabControl1.Controls.Contains(tabPage as DtmTabPage))
            {
                tabControl1.Controls.Remove(tabPage as DtmTabPage);
            }
        }

        /// <summary>
        /// Like NotifyError: without an owner the resource name and parameters are queued and
        /// reported at the next Init.
        /// </summary>
        protected void Log(string resourceName, params object[] parameters)
        {
            if (Owner == null)
            {
                errors.Add(new ErrorMessage(resourceName, parameters));
                return;
            }

            Owner.DtmMessageNotifier.NotifyError(resourceName, parameters);
        }

        /// <summary>
        /// Hook for derived classes, called by Apply after all tab pages applied and before
        /// parameter access is released.
        /// </summary>
        protected virtual void OnApply()
        {
        }

        /// <summary>
        /// Reinserts a hidden page at its creation-order position among the pages currently shown.
        /// Example: with pages A, B, C created in that order and B hidden, the loop counts A as
        /// shown (index 1) and stops at B, so B gets child index 1 and the order becomes A, B, C. A
        /// null page throws ArgumentNullException.
        /// </summary>
        protected void ShowTab(IDtmTabPage tabPage)
        {
            if (tabPage == null)
            {
                throw new ArgumentNullException("tabPage");
            }

            if (tabControl1.Controls.Contains(tabPage as DtmTabPage))
            {
                return;
            }

            this.SuspendLayout();
            
            var index = 0;
            tabControl1.Controls.Add((DtmTabPage)tabPage);

            foreach(var currPage in TabPages)
            {
                if (currPage == tabPage)
                {
                    tabControl1.Controls.SetChildIndex((DtmTabPage)tabPage, index);
                    break;
                }
                if (tabControl1.Controls.Contains(currPage))
                {
                    index ++;
                }
            }
            this.ResumeLayout(true);
        }

        #region Private methods

        /// <summary>
        /// Builds a dotted name by walking the member chain from the outermost access inward,
        /// putting each name in front followed by a dot, then drops the trailing dot. For () =&gt;
        /// Resources.Resources.UI_CloseDialogOkCancel the static property has no inner expression,
        /// so the loop runs once and "UI_CloseDialogOkCancel." becomes "UI_CloseDialogOkCancel". A
        /// lambda whose body is not a member access throws ArgumentException.
        /// </summary>
        private static string GetPropertyName<T>(Expression<Func<T>> propertyLambda)
        {
            var me = propertyLambda.Body as MemberExpression;

            if (me == null)
            {
                throw new ArgumentException("Use lambda: '() => Class.Property'");
            }

            string propertyName = string.Empty;

            do
            {
                propertyName = me.Member.Name + "." + propertyName;
                me = me.Expression as MemberExpression;
            }
            while (me != null);

            propertyName = propertyName.Remove(propertyName.Length - 1);

            return propertyName;
        }

        /// <summary>
        /// Does nothing when unmodified; otherwise it marks the parameters as changed so the
        /// release of parameter access inside Apply reports it.
        /// </summary>
        private void ApplyClicked()
        {
            if (Modified)
            {
                ParametersHaveChanged = true;
                Apply();
            }
        }

        /// <summary>
        /// Only UIs whose FunctionAttribute requires the online state close, and only when the
        /// owner's new state is DTMOffline.
        /// </summary>
        private void CloseUiOnGoingOffline(DtmStates currentState)
        {
            if (IsDtmOnlineUserInterface && currentState == DtmStates.DTMOffline)
            {
                Close();
            }
        }

        /// <summary>
        /// Returns false and changes nothing else when dtm is not an IDtmBase. It returns true only
        /// on the first binding, when there is no owner yet and a non-empty invoke id arrives while
        /// none is stored. Only then are AttachToDtm, RequestParameterAccess and
        /// OnUserInterfaceAttached called. Any other call records the function id, refreshes the
        /// title and leaves the control disabled, because ParameterAccess becomes false.
        /// </summary>
        private bool Init(string invokeId, string functionCall, IDtm dtm)
        {
            ParametersHaveChanged = false;
            var owner = dtm as IDtmBase;

            if (owner == null)
            {
                return false;
            }

            // StateChanged is subscribed whenever there was no owner, even if the invoke id check
            // below later clears ownerChanged.
            var ownerChanged = Owner == null;

            if (ownerChanged)
            {
                Owner = owner;
                Owner.StateChanged += OnDtmStateChanged;
            }

            foreach (var exception in exceptions)
            {
                owner.DtmMessageNotifier.NotifyError(exception);
            }

            exceptions.Clear();

            foreach (var message in errors)
            {
                owner.DtmMessageNotifier.NotifyError(message.ResourceName, message.Parameters);
            }

            errors.Clear();

            // A call without an invoke id, or one made after an id is stored, no longer counts as
            // a new binding.
            if (!string.IsNullOrEmpty(invokeId) && string.IsNullOrEmpty(InvokeId))
            {
                InvokeId = invokeId;
            }
            else
            {
                ownerChanged = false;
            }

            // The function id from the parsed function call is reported as started here and as
            // finished in PrepareToRelease.
            var rootCall = DTMFunctionCallRoot.Parse(functionCall);

            FunctionId = rootCall.FDTFunctionCall.func_functionId;
            owner.Functions.Started(FunctionId);

            if (ownerChanged)
            {
                this.Invoke(AttachToDtm, owner);
            }
            
            if (ownerChanged)
            {
                ParameterAccess = owner.RequestParameterAccess();
            }
            else
            {
                ParameterAccess = false;
            }

            // Without parameter access the whole control, buttons included, is disabled.
            Enabled = ParameterAccess;

            var deviceDescription = owner.DeviceDescription;
            
            if (deviceDescription == null)
            {
                titleControl.Vendor = string.Empty;
                titleControl.Product = string.Empty;
                titleControl.Revision = string.Empty;
                titleControl.DeviceImage = null;
                titleControl.DeviceDescriptionFileName = string.Empty;
            }
            else
            {
                titleControl.Vendor = deviceDescription.Vendor ?? string.Empty;
                titleControl.Product = deviceDescription.Name ?? string.Empty;
                titleControl.Revision = deviceDescription.Version ?? string.Empty;
                titleControl.DeviceDescriptionFileName = deviceDescription.DeviceDescriptionFile == null ? string.Empty : Path.GetFileName(deviceDescription.DeviceDescriptionFile);

                // The owner's own device image wins; the device description icon is used only when
                // the owner has none.
                var deviceImage = this.owner.DeviceImage;

                if (deviceImage == null && deviceDescription.DeviceIcon != null)
                {
                    titleControl.DeviceImage = deviceDescription.DeviceIcon.ToBitmap();
                }
                else
                {
                    titleControl.DeviceImage = deviceImage;   
                }
            }

            // special behaviour if DevicedescriptionFileName is not avaliable, default=74
            if (string.IsNullOrEmpty(titleControl.DeviceDescriptionFileName))
            {
                tabControl1.Location = new Point(0, 60);
            }
            else
            {
                tabControl1.Location = new Point(0, 74);
            }

            // The tab control runs from its top to 8 pixels above the footer buttons, and the
            // title takes the space above it minus 8, so 52 pixels without a file name and 66 with
            // one. Example: with a client height of 400 and top 74 the tab control is 400-74-24-8
            // = 294 high.
            tabControl1.Size = new Size(ClientSize.Width, ClientSize.Height - tabControl1.Top - DefaultButtonSize.Height - 8);
            titleControl.Height = tabControl1.Top - 8;
            // Subscribed on every Init call; PrepareToRelease removes one subscription.
            owner.CultureChanged += DtmCultureChanged;
            UpdateLocalizedStrings();

            if (ownerChanged)
            {
                owner.OnUserInterfaceAttached(this);
            }

            return ownerChanged;
        }

        /// <summary>
        /// The order matters. The own change events are wired to UpdateButtonStates,
        /// InitializeComponent creates the buttons, title, tab control and bars, and
        /// InitializeFields lets the derived class build on them. Only then are the buttons set
        /// from IsValid and Modified. InitializeComponent assigns Name again at its end.
        /// </summary>
        private void Initialize()
        {
            Name = GetType().FullName;
            OnModifiedChanged += DtmUserInterface_OnChanged;
            OnIsValidChanged += DtmUserInterface_OnIsValidChanged;
            InitializeComponent();
            InitializeFields();
            UpdateButtonStates();
        }

        #region Component Designer Initialization

        /// <summary>
        /// This method and its content are necessary for the designer to work. 
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl1 = new DtmTabControl();
            buttonOk = new Button();
            buttonApply = new Button();
            buttonCancel = new Button();
            tabControl1.SuspendLayout();
            SuspendLayout();
            
            // adding the footer information 
            int footerYStart = ClientSize.Height - DefaultButtonSize.Height - 4;

            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(ClientSize.Width - DefaultButtonSize.Width * 3 - 12, footerYStart);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = DefaultButtonSize;
            buttonOk.TabIndex = 3;
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += ButtonOkClick;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(ClientSize.Width - DefaultButtonSize.Width * 2 - 8, footerYStart);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = DefaultButtonSize;
            buttonCancel.TabIndex = 3;
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancelClick;
            // 
            // buttonApply
            // 
            buttonApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonApply.Location = new Point(ClientSize.Width - DefaultButtonSize.Width - 4, footerYStart);
            buttonApply.Name = "buttonApply";
            buttonApply.Size = DefaultButtonSize;
            buttonApply.TabIndex = 3;
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += ButtonApplyClick;

            // 
            // titleControl
            // 
            titleControl = new TitleControl();
            titleControl.Left = 0;
            titleControl.Width = ClientSize.Width;
            titleControl.Top = 0;
            titleControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // tabControl1            
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.TabIndex = 2;
            tabControl1.ImageList = ImageList;
            // 
            // statusBar
            // 
            statusBar = new StatusBar();
            statusBar.Height = DefaultControlSize.Height;
            statusBar.Visible = false;
            statusBar.Left = 0;
            statusBar.Width = ClientSize.Width;
            statusBar.Top = ClientSize.Height - statusBar.Height - 4;
            statusBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            progressBar = new ProgressBar();
            statusBar.Controls.Add(progressBar);
            
            Controls.Add(statusBar);
            Controls.Add(titleControl);
            Controls.Add(buttonCancel);
            Controls.Add(buttonApply);
            Controls.Add(buttonOk);
            Controls.Add(tabControl1);
            Name = "DtmUserInterfaceBase";
            tabControl1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Stacks the footer from the bottom: the status bar if shown, then the buttons unless
        /// hidden, each preceded by 4 pixels of padding. The tab control is then stretched down to
        /// 4 pixels above the topmost element. Example: with a client height of 500, a shown
        /// 28-pixel status bar and 24-pixel buttons, the status bar top is 468 and the buttons' top
        /// is 440. A tab control at top 74 then gets a height of 440-74-4 = 362.
        /// </summary>
        private void LayoutControls()
        {
            int yStart = ClientSize.Height;
      
            if (ShowStatusBar)
            {
                yStart -= statusBar.Height + DefaultControlPadding;
                statusBar.Top = yStart;
            } 
            if (!HideDefaultButtons)
            {
                yStart -= buttonApply.Height + DefaultControlPadding;
                buttonApply.Top = yStart;
                buttonCancel.Top = yStart;
                buttonOk.Top = yStart;
            }
           
            tabControl1.Height = yStart - tabControl1.Top - DefaultControlPadding;
        }

        /// <summary>
        /// Reads the owner's current state on every state change and passes it to the offline close
        /// check.
        /// </summary>
        private void OnDtmStateChanged(object sender, System.EventArgs e)
        {
            CloseUiOnGoingOffline(Owner.CurrentState);
        }

        /// <summary>
        /// Returns false and leaves everything bound when there is no owner or the user cancels in
        /// CanClose. Otherwise it tears down in this order: detach the derived class, unsubscribe
        /// the state handler, notify the container, release access with the changed flag, finish
        /// the function, unsubscribe culture changes and report the detach. Finally it clears
        /// Owner, also on all tab pages, and InvokeId, so a later Init binds afresh.
        /// </summary>
        private bool PrepareToRelease()
        {
            if (Owner == null)
            {
                return false;
            }

            if (!CanClose)
            {
                return false;
            }

            this.Invoke(DetachFromDtm);
            Owner.StateChanged -= OnDtmStateChanged;
            Owner.ApplicationClosedNotifier.Notify(InvokeId);
            Owner.ReleaseParameterAccess(ParametersHaveChanged);
            Owner.Functions.Finished(FunctionId);
            Owner.CultureChanged -= DtmCultureChanged;
            Owner.OnUserInterfaceDetached(this);
            Owner = null;
            InvokeId = null;

            return true;
        }

        // update Button status row 
        private void UpdateButtonStates()
        {
            // Apply needs data that is both valid and modified, while OK needs only valid data;
            // Cancel's state is never changed here.
            buttonApply.Enabled = IsValid && Modified;
            buttonOk.Enabled = IsValid;
        }

        /// <summary>
        /// Re-raises a tab page's OnChanged with this control as the sender.
        /// </summary>
        private void TabPageOnChanged(object sender, System.EventArgs e)
        {
            if (OnChanged != null)
            {
                OnChanged(this, e);
            }
        }

        /// <summary>
        /// Recomputes validity over every created tab page, hidden ones included; with no pages the
        /// result is true.
        /// </summary>
        private void TabPageOnIsValidChanged(object sender, System.EventArgs e)
        {
            var isValid = true;

            foreach (IDtmControl control in tabPages)
            {
                isValid &= control.IsValid;
            }

            IsValid = isValid;
        }

        /// <summary>
        /// Any modified page, shown or hidden, marks the UI modified; with no pages the result is
        /// false.
        /// </summary>
        private void TabPageOnModifiedChanged(object sender, System.EventArgs e)
        {
            var modified = false;

            foreach (var tabPage in tabPages)
            {
                modified |= tabPage.Modified;
            }

            Modified = modified;
        }

        #endregion Private methods
    }
}
