/*
 * Backs the dialog that creates a new trace configuration. The constructor gives it a fresh
 * ConfigurationContainer, preset with the built-in "New" template and the controller version of
 * the currently loaded configuration, and then wires the cancel, save and version-reload commands.
 * Available controller versions are a clone of the common page's list, and grouping and sorting
 * are attached to that clone's view. Save stays disabled while the edited version or controller
 * type differs from LoadedVersion, and also while validation errors or an unconfirmed overwrite
 * remain.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.CreateFileDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog
{
  public class CreateFileDialogViewModel : DialogViewModelBase
  {
    public CreateFileDialogViewModel([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull] IEnumerable<string> existingDisplayNames, [NotNull] ITraceConfigurationServiceProvider serviceProvider)
      : base(existingDisplayNames, serviceProvider, false)
    {
      this.ConfigurationContainer = new ConfigurationContainer();
      // Both initializers write into ConfigurationContainer (templates set ConfigInfo, versions
      // set Version and EditableVersion), so they must run after the container is created on the
      // line above.
      this.InitializeAvailableTemplatesProperty(traceConfigurationViewModel);
      this.InitializeAvailableControllerVersions(traceConfigurationViewModel, serviceProvider);
      this.IsOnlineSource = traceConfigurationViewModel.LoadedConfigurationContainer.Source.IsOnlineSource;
      this.CancelButtonCommand = new RelayCommand(this.CancelButtonClick);
      this.SaveButtonCommand = new RelayCommand(this.SaveButtonClick, this.CanSaveButtonClick);
      this.LoadConfigurationsForSelectedVersionCommand = new LoadConfigurationsForSelectedVersionCommand(traceConfigurationViewModel, this, serviceProvider);
    }

    public ObservableCollection<ControllerVersionAdapter> AvailableControllerVersions { get; private set; }

    public ObservableCollection<TraceConfigurationFileInformation> AvailableTemplates { get; private set; }

    public ICommand LoadConfigurationsForSelectedVersionCommand { get; set; }

    public RelayCommand CancelButtonCommand { get; set; }

    public RelayCommand SaveButtonCommand { get; set; }

    public bool IsOnlineSource { get; private set; }

    private void InitializeAvailableControllerVersions(ITraceConfigurationViewModel traceConfigurationViewModel, ITraceConfigurationServiceProvider serviceProvider)
    {
      var cloner = serviceProvider.GetService<ICloner>();
      // The grouping and sorting below act on this cloned collection's default view, not on the
      // common page's collection.
      this.AvailableControllerVersions = cloner.Clone(traceConfigurationViewModel.CommonPageVM.AvailableControllerVersions);

      ControllerVersionAdapter formerlyLoadedVersion = traceConfigurationViewModel.LoadedConfigurationContainer.Version;
      // The selection is looked up in the cloned list by display version and controller type; if
      // this yields null, CanSaveButtonClick keeps Save disabled.
      this.ConfigurationContainer.Version = this.AvailableControllerVersions.FirstOrDefaultEquivalentVersion(formerlyLoadedVersion.DisplayVersion, formerlyLoadedVersion.ControllerType);
      this.ConfigurationContainer.EditableVersion = formerlyLoadedVersion.DisplayVersion;
     
      // A separate adapter is built from just the type and display version, so changes to
      // ConfigurationContainer.Version do not move this reference point for the version-difference
      // check.
      this.LoadedVersion = new ControllerVersionAdapter(formerlyLoadedVersion.ControllerType, formerlyLoadedVersion.DisplayVersion);

      List<string> groupDescriptions = CollectionViewHelper.CreateControllerTypeGroupDescriptions();
      CollectionViewHelper.AddGroupingToCollectionView(this.AvailableControllerVersions, groupDescriptions);

      Dictionary<string, ListSortDirection> sortDescriptions = CollectionViewHelper.CreateControllerVersionAdaptersSortDescriptions();
      CollectionViewHelper.AddSortingToCollectionView(this.AvailableControllerVersions, sortDescriptions);
    }

    public ControllerVersionAdapter LoadedVersion { get; set; }

    private void InitializeAvailableTemplatesProperty(ITraceConfigurationViewModel traceConfigurationViewModel)
    {
      // The "New" entry is added first and becomes the default ConfigInfo; the page's
      // configurations are appended only after grouping and sorting are attached, so the sorted
      // view decides where they appear.
      this.AvailableTemplates = new ObservableCollection<TraceConfigurationFileInformation>
      {
        new TraceConfigurationFileInformation(Properties.Resources.New, Properties.Resources.New, TraceConfigurationType.New)
      };

      this.ConfigurationContainer.ConfigInfo = this.AvailableTemplates.First();

      List<string> groupDescriptions = CollectionViewHelper.CreateGroupingIdentifierGroupDescriptions();
      CollectionViewHelper.AddGroupingToCollectionView(this.AvailableTemplates, groupDescriptions);

      Dictionary<string, ListSortDirection> sortDescriptions = CollectionViewHelper.CreateTraceConfigurationSortDescriptions();
      CollectionViewHelper.AddSortingToCollectionView(this.AvailableTemplates, sortDescriptions);

      // Templates und vordefinierte Konfigurationen in eine Liste zusammenfassen
      traceConfigurationViewModel.CommonPageVM.TraceConfigurations.ForEach(config => this.AvailableTemplates.Add(config));
    }

    private void CancelButtonClick(object obj)
    {
      this.DialogResult = DialogResult.Cancel;
    }

    private bool CanSaveButtonClick(object obj)
    {
      if (this.ConfigurationContainer.Version == null)
      {
        return false; // No version selected (should never occur)
      }

      // The comparison is exact string equality on EditableVersion plus the controller type.
      // Example: loaded "8.6.7" and edited "8.6.8" gives true, so this returns false until the
      // edit and the type match LoadedVersion again.
      if (VersionHandlingHelper.DoesLoadedVersionDifferFromSelectedVersion(this.LoadedVersion, ConfigurationContainer.EditableVersion, ConfigurationContainer.Version.ControllerType))
      {
        return false; // Warning message box is shown until user selects a new version => SaveButton disabled
      }

      // When an existing file would be overwritten, the user must also confirm through
      // ShouldFileBeOverridden.
      if (this.IsOverrideWarningVisible)
      {
        return this.HasValidationErrors == false && this.ShouldFileBeOverridden;
      }

      return this.HasValidationErrors == false;
    }

    private void SaveButtonClick(object obj)
    {
      DialogResult = DialogResult.Save;
    }
  }
}
