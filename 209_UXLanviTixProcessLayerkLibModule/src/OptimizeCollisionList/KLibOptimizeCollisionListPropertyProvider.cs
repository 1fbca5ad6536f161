/*
 * Builds a property panel for picking a collision detector whose two node lists are both
 * non-empty, setting a check budget with optional time and percentage limits, and launching a run
 * that recomputes that detector's node lists. All settings live in one static list shared by every
 * instance, so values survive panel rebuilds, and each value is read back by name with First.
 * GetProperties yields its editors lazily and refreshes the detector choices as it goes.
 * RunOptimization snapshots the settings into a termination object that a worker thread and a
 * polling task both use while a busy dialog is shown.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;
  using System.Threading;
  using Caliburn.Micro;
  using TelveVo.Create3D;
  using TelveVo.UX.Shared;
  using TelveVo.UX.Shared.MenuCommands.CollisionDetection;
  using Extensions;
  using LANDALIA.klib.kcollisionutils;
  using global::LanviTix.Properties;
  using global::LanviTix.Properties.Editors.HowTo.Data;
  using global::LanviTix.Properties.Editors.HowTo.Extensions;
  using System.Threading.Tasks;
  using Scene;
  using global::LanviTix.Utils.Utilities;
  /// <summary>
  /// Optimize Collision List Property Provider.
  /// </summary>
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class KLibOptimizeCollisionListPropertyProvider : IPropertyBox, IKLibOptimizeCollisionListPropertyProvider
  {
    /// <summary>
    /// Properties used for the UI
    /// </summary>
    private static IList<IProperty> _properties = new List<IProperty>
      {
        new UxProperty<string>
        {
          // These names are lookup keys for every First call in this class, so renaming one here
          // without changing each lookup makes First throw. The defaults are 4000 checks, a 30
          // percent limit and a 60 second limit, with both cancel conditions off.
          Name = "CollisionDetectorName",
          Value = "",
          NotifyOnChanges = true
        },
        new UxProperty<int>
        {
          Name = "NumCollisionChecks",
          Value = 4000,
          NotifyOnChanges = true
        },
        new UxProperty<bool>
        {
          Name = "ActivatePercentageCancel",
          Value = false,
          NotifyOnChanges = true
        },
        new UxProperty<double>
        {
          Name = "PercentageCancel",
          Value = 30.0,
          NotifyOnChanges = true
        },
        new UxProperty<bool>
        {
          Name = "ActivateTimeCancel",
          Value = false,
          NotifyOnChanges = true
        },
        new UxProperty<double>
        {
          Name = "TimeCancel",
          Value = 60.0,
          NotifyOnChanges = true
        },
        new UxProperty<bool>
        {
          Name = "ShowDisplay",
          Value = true,
          NotifyOnChanges = true
        }
      };

    /// <summary>
    /// Gets the selected detector.
    /// </summary>
    /// <value>
    /// The selected detector.
    /// </value>
    private ICollisionDetector SelectedDetector
    {
      // Each access repeats the lookup by the stored name. First throws if no detector has that
      // name, for example when the name is the empty string set while no eligible detector exists.
      get { return IoC.Get<IDetectorManager>().AllDetectors.First(x => x.Name == (string)_properties.First(y => y.Name == "CollisionDetectorName").Value); }
    }

    /// <summary>
    /// Gets all collision detector names.
    /// </summary>
    /// <returns>all Collision detector names</returns>
    private static IEnumerable<AllowedValue> AllCollisionDetectorNames()
    {
      var values = new List<AllowedValue>();
      // Only detectors with at least one node in both list A and list B are offered, since the run
      // recomputes both lists.
      IoC.Get<IDetectorManager>().AllDetectors.Where(x => x.NodeListA.Count > 0 && x.NodeListB.Count > 0).ForEach(x => { values.Add(new AllowedValue(x.Name, x.Name)); });
      // The joined names act as a signature, so the selection is reset only when the eligible set
      // or its order changes, and a user's choice survives repeated calls. Example: the previous
      // value "D1;D2" and the current value "D1;D2;D3" differ, so the selection jumps to D1. On
      // the first call with no eligible detectors, "" differs from the null field, so the value is
      // set to "".
      if (string.Join(";", values.Select(x => x.DisplayName)) != _previousNames)
      {
        _previousNames = string.Join(";", values.Select(x => x.DisplayName));
        if (!values.IsNullOrEmpty())
        {
          // This falls back to the first eligible detector, because the earlier selection may no
          // longer be in the list.
          _properties.First(x => x.Name == "CollisionDetectorName").Value = values.First().Value;
        }
        else
        {
          // An empty name makes the Execute button below read-only.
          _properties.First(x => x.Name == "CollisionDetectorName").Value = "";          
        }
      }
      return values;
    }

    /// <summary>
    /// The static variable for all collison detector
    /// </summary>
    private static string _previousNames;
    

    #region IDisposable
    /// <summary>
    /// Called when [property collection changed].
    /// </summary>
    public event EventHandler PropertyCollectionChanged;
    /// <summary>
    /// Updates the UI.
    /// </summary>
    public void UpdateUi()
    {
      // The event is raised through Caliburn's Execute.OnUIThread, so handlers run on the UI
      // thread even when this is called from elsewhere. The checkbox handlers call this because
      // the read-only flags below are computed only while GetProperties enumerates.
      Execute.OnUIThread((Action)(() => PropertyCollectionChanged?.Invoke(this, EventArgs.Empty)));
    }

    /// <summary>
    /// To detect redundant Dispose calls
    /// </summary>
    private bool disposedValue = false;

    /// <summary>
    /// Dispose this instance.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the specified disposing.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected virtual void Dispose(bool disposing)
    {
      // No resources are held, so disposal only records the flag, and repeated calls do nothing
      // further.
      if (!disposedValue)
      {
        disposedValue = true;
      }
    }
    #endregion
    
    
    /// <summary>
    /// Gets the properties.
    /// </summary>
    /// <returns>all properties for display</returns>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      // This help content is rebuilt on every enumeration and is not stored in the shared property
      // list.
      var howToData = new HowToData
      {
        HowToDescription = LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToDescription,
        HowToAdditionalInformation = new List<string>
        {
          LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToAdditionalInformation1,
          LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToAdditionalInformation2,
          LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToAdditionalInformation3,
          LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToAdditionalInformation4,
          LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToAdditionalInformation5
        }.ToObservableCollection(),
        HowToImagePath = PathHelper.GetIconPathAbsolute(typeof(KLibOptimizeCollisionListPropertyProvider), "OptimizeCollisionList/HowToOptimizeCollisionList.png")
      };

      yield return PropertySetup.For(new UxProperty<IHowToData>
      {
        Name = "HowToUse",
        Value = howToData
      })
      .UseHowTo()
      .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListHowToUse);

      // AllCollisionDetectorNames runs here, during enumeration, and may reset the selected name.
      // This is why this editor comes before the Execute button: its read-only test then sees the
      // updated value.
      yield return PropertySetup
        .For(_properties.First(x => x.Name == "CollisionDetectorName"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListSelectedDetector)
        .SetAllowedValues(AllCollisionDetectorNames())
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListControls);

      yield return PropertySetup
        .For(_properties.First(x => x.Name == "NumCollisionChecks"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListMaxNumberChecks)
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListControls);

      // The button's read-only state is fixed when this item is yielded. It blocks a run with no
      // detector, which would make SelectedDetector throw.
      yield return PropertySetup
        .Button("Execute", LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListButton, RunOptimization)
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListControls)
        .SetIsReadOnly((string)_properties.First(x => x.Name == "CollisionDetectorName").Value == "");

      yield return PropertySetup
        .For(_properties.First(x => x.Name == "ShowDisplay"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListShowDisplay)
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListVisualization);

      yield return PropertySetup
        .For(_properties.First(x => x.Name == "ActivateTimeCancel"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListActivateTimeLimit)
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListCancelConditions)
        .OnPropertyValueChanged(() => UpdateUi());
      // Editable only while the time cancel checkbox is set. The flag is read at enumeration time,
      // and the checkbox handler calls UpdateUi so it can be re-evaluated.
      yield return PropertySetup
        .For(_properties.First(x => x.Name == "TimeCancel"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListTimeLimit)
        .SetUnit("s")
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListCancelConditions)
        .SetIsReadOnly(!(bool)_properties.First(x => x.Name == "ActivateTimeCancel").Value);

      yield return PropertySetup
        .For(_properties.First(x => x.Name == "ActivatePercentageCancel"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListActivateCheckLimit)
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListCancelConditions)
        .OnPropertyValueChanged(() => UpdateUi());
      // The percentage cancel value follows the same pattern as the time limit, gated by its own
      // checkbox.
      yield return PropertySetup
        .For(_properties.First(x => x.Name == "PercentageCancel"))
        .WithDisplayName(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListCollisionCheckLimit)
        .SetUnit("%")
        .WithCategory(LanviTix.ProcessLayer.kLibModules.Properties.Resources.KLibOptimizeCollisionListCancelConditions)
        .SetIsReadOnly(!(bool)_properties.First(x => x.Name == "ActivatePercentageCancel").Value);
    }


    /// <summary>
    /// Runs the collision list optimization for the selected detector.
    /// </summary>
    private void RunOptimization()
    {
      BusyScope busyScope = new BusyScope(true, "Collision list is recalculated...", IoC.Get<IApplication>());
      busyScope.UpdateProgress("...create distance calculator", 0);

      // The values are copied once, before the worker starts, so edits made during a run do not
      // affect it. Each cast must match the generic type declared for that property, or it throws.
      var numCollisionChecks = (int)_properties.First(x => x.Name == "NumCollisionChecks").Value;
      var showDisplay = (bool)_properties.First(x => x.Name == "ShowDisplay").Value;
      var activateTimeCancel = (bool)_properties.First(x => x.Name == "ActivateTimeCancel").Value;
      var activatePercentageCancel = (bool)_properties.First(x => x.Name == "ActivatePercentageCancel").Value;
      var timeCancel = (double)_properties.First(x => x.Name == "TimeCancel").Value;
      var percentageCancel = (double)_properties.First(x => x.Name == "PercentageCancel").Value;
      

      // One termination object is shared by the worker thread, the polling task and the cancel
      // task. It carries the limits, the display flag and the scene root.
      var termination = CollisionCheckTermination.createRef
        (numCollisionChecks,
        activateTimeCancel,
        activatePercentageCancel,
        timeCancel,
        percentageCancel,
        showDisplay,
        IoC.Get<IKLibScene>().Scene.getRoot()); 

      Thread optimizeCollisionListThread = new Thread(() =>
      {
        // SelectedDetector is resolved again inside the thread, by the name that is current at
        // that moment.
        var (listA, listB) = IoC.Get<IKLibOptimizeCollisionListService>().CalculateNodes(SelectedDetector, numCollisionChecks, termination);

        // Both lists are replaced only when each is non-empty. Otherwise the detector keeps its
        // previous lists.
        if (!listA.IsNullOrEmpty() && !listB.IsNullOrEmpty())
        {
          SelectedDetector.SetNodeListA(listA);
          SelectedDetector.SetNodeListB(listB);
        }
      });
      // This task only calls terminate, which ends the run early. It is handed to ShowDialog
      // together with the polling task.
      Task optimizeCollisionListSaveTask = new Task(() =>
      {
        termination.terminate();
      });


      Task busyScopeTask = new Task(() =>
      {
        busyScope.UpdateProgress(Properties.Resources.KLibOptimizeCollisionListProgressInit, 0);
        // The worker starts inside the polling task, so it starts only when ShowDialog starts that
        // task.
        optimizeCollisionListThread.Start();
        // This loop polls until the worker thread has finished. Each pass refreshes
        // the progress text and value.
        while (optimizeCollisionListThread.IsAlive)
        {
          // Once terminated, each pass sets the editor's detector and shows the cancel text at 100
          // until the worker thread ends.
          if (termination.isTerminated())
          {
            IoC.Get<ICollisionDetectorEdit>().Detector = SelectedDetector; 
            busyScope.UpdateProgress(Properties.Resources.KLibOptimizeCollisionListProgressCancel, 100);
          }
          else{
            // Progress is the number of checks done divided by the budget. Example: 1000 of 4000
            // checks gives 25. The text also shows the seconds left, rounded to two places, and
            // the current sizes of lists A and B.
            busyScope.UpdateProgress($"{Math.Round(termination.getSecondsLeft(), 2)} s ({termination.getNumCollisionChecks()} of {numCollisionChecks} checks) (List A: {termination.getNamesA().Count} List B: {termination.getNamesB().Count})",
                                                         (double)termination.getNumCollisionChecks() / (double)numCollisionChecks * 100);
          }
        }
        optimizeCollisionListThread.Abort();
      });

      // The display is shown before the dialog opens, so it is visible for the whole run.
      if(showDisplay)
      {
        IoC.Get<IKLibScene>().ShowDisplay();
      }

      busyScope.ShowDialog(busyScopeTask, optimizeCollisionListSaveTask);
    }
  }
}
