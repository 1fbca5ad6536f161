/*
 * Exposes six boolean debugging settings as Option<bool> values that the options page control
 * binds to. The constructor stores the configuration and then builds each option from its current
 * value and its description and info texts from the resources. Each option's change callback
 * writes the new value straight into the shared configuration and raises a change notification for
 * the matching property name. Nothing is saved here; the owning page writes the configuration on
 * Apply.
 */
using BelneVel.CoreUtil.Windows;
using opf = BelneVel.Debugging.Properties.Resources;

namespace BelneVel.Debugging.OptionPage {
  public class DebuggingOptionsPageViewModel : NotifyPropertyChanged, INotifyable {
    #region Construction / Destruction
    public DebuggingOptionsPageViewModel(DebuggingConfiguration currentConfiguration) {
      this.CurrentConfiguration = currentConfiguration;

      // InitializeParameters reads CurrentConfiguration, so it must run after the assignment
      // above.
      this.InitializeParameters();
    }
    #endregion


    #region Public Methods
    /// <summary>
    /// Public wrapper over the inherited FirePropertyChanged; the option callbacks below use it to
    /// announce changes.
    /// </summary>
    public void RaisePropertyChanged(string propertyName) {
      this.FirePropertyChanged(propertyName);
    }
    #endregion

    #region Public Properties
    public Option<bool> AllowActivateEditors { get; set; }
    public Option<bool> AllowOpenEditors { get; set; }
    public Option<bool> AllowScroll { get; set; }
    /// <summary>
    /// The same instance that was passed in; option changes are written into it, so the caller sees
    /// them without any copy-back step.
    /// </summary>
    public DebuggingConfiguration CurrentConfiguration { get; private set; }
    public Option<bool> ShowAdvanceRunPointer { get; set; }
    public Option<bool> ShowCallStack { get; set; }
    public Option<bool> ShowProgramRunPointer { get; set; }
    #endregion

    #region non public methods
    /// <summary>
    /// Initializes the option parameters with their values from <see cref="CurrentConfiguration"/>.
    /// </summary>
    private void InitializeParameters() {
      // Every option follows one pattern: initial value, description, info text, this as the
      // notification target, and a callback. When adding a setting, the string given to
      // RaisePropertyChanged must equal the property name exactly, otherwise listeners of that
      // property get no notification.
      this.AllowActivateEditors = new Option<bool>(
        this.CurrentConfiguration.AllowActivateEditors,
        opf.AllowActivateEditorsDescription, opf.AllowActivateEditorsInfo,
        this,
        (e) => {
          this.CurrentConfiguration.AllowActivateEditors = e.NewValue;
          this.RaisePropertyChanged("AllowActivateEditors");
        });
      this.AllowOpenEditors = new Option<bool>(
        this.CurrentConfiguration.AllowOpenEditors,
        opf.AllowOpenEditorsDescription, opf.AllowOpenEditorsInfo,
        this,
        (e) => {
          this.CurrentConfiguration.AllowOpenEditors = e.NewValue;
          this.RaisePropertyChanged("AllowOpenEditors");
        });
      this.AllowScroll = new Option<bool>(
        this.CurrentConfiguration.AllowScroll,
        opf.AllowScrollDescription, opf.AllowScrollInfo,
        this,
        (e) => {
          this.CurrentConfiguration.AllowScroll = e.NewValue;
          this.RaisePropertyChanged("AllowScroll");
        });
      this.ShowAdvanceRunPointer = new Option<bool>(
        this.CurrentConfiguration.ShowAdvanceRunPointer,
        opf.ShowAdvanceRunPointerDescription, opf.ShowAdvanceRunPointerInfo,
        this,
        (e) => {
          this.CurrentConfiguration.ShowAdvanceRunPointer = e.NewValue;
          this.RaisePropertyChanged("ShowAdvanceRunPointer");
        });

      this.ShowCallStack = new Option<bool>(
        this.CurrentConfiguration.ShowCallStack,
        opf.ShowCallStackDescription, opf.ShowCallStackInfo,
        this,
        (e) => {
          this.CurrentConfiguration.ShowCallStack = e.NewValue;
          this.RaisePropertyChanged("ShowCallStack");
        });
      this.ShowProgramRunPointer = new Option<bool>(
        this.CurrentConfiguration.ShowProgramRunPointer,
        opf.ShowProgramRunPointerDescription, opf.ShowProgramRunPointerInfo,
        this,
        (e) => {
          this.CurrentConfiguration.ShowProgramRunPointer = e.NewValue;
          this.RaisePropertyChanged("ShowProgramRunPointer");
        });
    }
    #endregion
  }
}
