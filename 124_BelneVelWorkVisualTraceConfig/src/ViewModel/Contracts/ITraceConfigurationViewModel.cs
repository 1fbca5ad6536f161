using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Common.ResourceAccess;
using BelneVel.Contracts.Trace;
using BelneVel.Trace.Config.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
  /// <summary>
  /// The central ViewModel of the TraceConfiguration Editor.
  /// Its main purpose is to create and link all subordinate ViewModels
  /// </summary>
  public interface ITraceConfigurationViewModel
  {
    #region Properties
    /// <summary> The <see cref="TraceFeatureDetail"/>s of the selected <see cref="FullDeviceInfo"/> available for trace. 
    /// Ensure that the selected <see cref="FullDeviceInfo"/> is relevant </summary>
    ObservableCollection<TraceFeatureDetail> AvailableTraceFeatures { get; }

    /// <summary>
    /// The <see cref="ICommonPageViewModel"/> of the Common tab. </summary>
    ICommonPageViewModel CommonPageVM { get; set; }
    /// <summary>
    /// flags if the configuration was changed </summary>
    bool ConfigChanged { get; set; }

    /// <summary> Flags if the ExpertMode has been activated by the user. </summary>
    bool ExpertMode { get; }

    /// <summary> The Resources of the TraceConfigurationEditor </summary>
    IIndexedResourceAccessor Resources { get; }

    /// <summary>
    /// The WorkVisual-Project referenced for this TraceConfiguration Editor.
    /// </summary>
    [CanBeNull]
    ISite Site { get; set; }
    
    /// <summary> The <see cref="IIOPageViewModel"/> of the IO Tab </summary>
    IIOPageViewModel IOPageVM { get; set; }

    /// <summary> The <see cref="ConfigurationContainer"/> of the currently selected <see cref="ConfigurationSource"/> </summary>
    ConfigurationContainer LoadedConfigurationContainer { get; }
    /// <summary> The <see cref="IMessageHelper"/> relevant for this application. </summary>
    IMessageHelper MsgHelper { get; }
    /// <summary> The <see cref="PageSelectionChangedCommand"/> relevant to this application. </summary>
    PageSelectionChangedCommand PageSelectionChangedCommand { get; set; }
    /// <summary> The directory where the trace feature and trace template files are located </summary>
    string TraceFeatureAndTemplateDirectory { get; }
    /// <summary> The directory where trace configuration user files are located </summary>
    string TraceUserConfigurationDirectory { get; }
    /// <summary> The directory where the different trace option package files are located. </summary>
    string OptionPackageDirectory { get; }

    /// <summary> The <see cref="ITriggerPageViewModel"/> of the Trigger Tab </summary>
    ITriggerPageViewModel TriggerPageVM { get; set; }

    /// <summary> The <see cref="IUIFramework2"/> service </summary>
    IUIFramework2 UIService { get; }
    
    /// <summary> The <see cref="IUserPageViewModel"/> of the User Tab </summary>
    IUserPageViewModel UserViewPageVM { get; set; }

    /// <summary> The <see cref="TraceOptionConfiguration"/> of the application. </summary>
    TraceOptionConfiguration TraceOptionConfiguration { get; set; }
    #endregion
  }
}
