/*
 * Connects the debugging settings to the host's options dialog. The configuration service and the
 * DebuggingConfiguration are each looked up once and then cached. The page's WPF control is built
 * around a view model that wraps that same cached configuration object, and Apply writes that
 * object back under its section name. Because the view model edits the cached instance in place,
 * Apply stores whatever the user changed on the page.
 */
using Syritia.Components;
using Syritia.UIFramework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Ink;
using opf = BelneVel.Debugging.Properties.Resources;

namespace BelneVel.Debugging.OptionPage {
  /// <summary>
  /// <see cref="OptionsPageBase"/> for <see cref="DebuggingConfiguration"/> related stuff.
  /// </summary>
  public class DebuggingOptionsPage : OptionsPageBase {
    #region Private member
    private ISyritiaConfigurationService configurationService;
    private DebuggingConfiguration currentConfiguration;
    #endregion

    #region Public Properties
    public ISyritiaConfigurationService ConfigurationService {
      get {
        // Resolved on first access and cached; if the lookup yields nothing of this type, the
        // field stays null and the lookup is tried again on the next access.
        return configurationService ?? (configurationService = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService);
      }
    }

    /// <summary>
    /// Gets the current configuration.
    /// </summary>
    public DebuggingConfiguration CurrentConfiguration {
      get {
        // When nothing is stored for the section, or the stored value is not a
        // DebuggingConfiguration, defaults are used; either way the result is cached so Apply and
        // the view model share one instance.
        return currentConfiguration ?? (currentConfiguration = this.ConfigurationService.ReadConfiguration(DebuggingConfiguration.SectionName) as DebuggingConfiguration ?? DebuggingConfiguration.GetDefault());
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Saves the settings.
    /// </summary>
    public override void Apply() {
      this.ConfigurationService.WriteConfiguration(DebuggingConfiguration.SectionName, this.CurrentConfiguration);
    }
    #endregion

    #region non public methods
    /// <summary>
    /// Creates the UI control.
    /// </summary>
    /// <returns></returns>
    protected override UIElement CreateOptionsControl() {
      var control = new DebuggingOptionsPageControl(new DebuggingOptionsPageViewModel(this.CurrentConfiguration));

      return control;
    }
    #endregion
  }
}
