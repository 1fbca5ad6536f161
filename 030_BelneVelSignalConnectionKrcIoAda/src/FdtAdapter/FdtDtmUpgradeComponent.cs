/*
 * Sets up DTM upgrade handling once the component framework has started. On startup it subscribes
 * to solution-open events and creates a catalog upgrader for the FDT container. When a solution
 * opens, the creation tool recorded in its WVS information becomes the project info given to a
 * project upgrader. Both services are looked up lazily and cached.
 */
using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.Dtms.Base.Base.Upgrade;
using BelneVel.Dtms.Common.Fdt;
using System.Globalization;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
  public class FdtDtmUpgradeComponent : Syritia.Components.SyritiaComponent
  {
    private IDtmCatalogUgprader dtmCatalogUpgrader;
    private IFdtProjectUpgrader fdtProjectUpgrader;
    private ISyritiaFdtContainer fdtContainer;
    private IObjectStore objectStore;

    private ISyritiaFdtContainer FdtContainer
    {
      // Resolves on first access and caches the result; a missing service throws instead of
      // yielding null.
      get { return fdtContainer ?? (fdtContainer = GetFdtContainer()); }
    }

    private IObjectStore ObjectStore
    {
      get { return objectStore ?? (objectStore = GetObjectStore()); }
    }

    public override void Initialize()
    {
      base.Initialize();
      this.ComponentFramework.StartupCompleted += ComponentFrameworkOnStartupCompleted;
    }

    private void ComponentFrameworkOnStartupCompleted(object sender, EventArgs eventArgs)
    {
      // Resolving ObjectStore can throw here, before the catalog upgrader below is created.
      ObjectStore.Solution.SolutionOpened += SolutionOnSolutionOpened;
      if (dtmCatalogUpgrader == null)
      {
        dtmCatalogUpgrader = DtmCatalogUpgrader.GetInstance(FdtContainer);
      }
    }

    private void SolutionOnSolutionOpened(object sender, EventArgs eventArgs)
    {
      WvsInformation wvsInformation = (WvsInformation)WvsInformationProvider.DoGetInformation(CultureInfo.InvariantCulture, ObjectStore, false);
      // With no recorded creation tool, a default FdtProjectInfo is used instead of parsing.
      FdtProjectInfo fdtProjectInfo = wvsInformation.CreationToolSpecified ? FdtProjectInfo.Parse(wvsInformation.CreationTool) : new FdtProjectInfo();

      // Created only once, so project info read from solutions opened later is not passed on.
      if (fdtProjectUpgrader == null)
      {
        fdtProjectUpgrader = FdtProjectUpgrader.GetInstance(FdtContainer, fdtProjectInfo);
      }
    }

    private ISyritiaFdtContainer GetFdtContainer()
    {
      ISyritiaFdtContainer result = (ISyritiaFdtContainer)GetService(typeof(ISyritiaFdtContainer));
      if (result == null)
      {
        throw new ServiceNotFoundException("ISyritiaFdtContainer");
      }
      return result;
    }

    private IObjectStore GetObjectStore()
    {
      IObjectStore result = (IObjectStore)GetService(typeof(IObjectStore));
      if (result == null)
      {
        throw new ServiceNotFoundException("IObjectStore");
      }
      return result;
    }
  }
}
