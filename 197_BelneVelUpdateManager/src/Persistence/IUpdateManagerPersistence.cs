/*
 * Loads and saves update targets and update bundles, lists and imports bundles described by
 * BundleInfo, and sets the bundle directory from the application path service. Target loading and
 * saving take LoadingOptions and SavingOptions, and TargetsFileExists reports whether given
 * targets already have a file.
 */
using System.Collections.Generic;
using Syritia.Components;
using BelneVel.UpdateManager.Persistence.Data;
using BelneVel.UpdateManager.SessionManagement;

namespace BelneVel.UpdateManager.Persistence
{
    public partial interface IUpdateManagerPersistence
    {
        IUpdateTargets LoadTargets(string name, LoadingOptions options);

        IUpdateBundle LoadUpdateBundle(BundleInfo selectedBundle);

        IEnumerable<BundleInfo> GetBundleInfos();

        bool TargetsFileExists(IUpdateTargets targets);

        void SetBundleDirectory(ISyritiaApplicationPathService pathService);

        void SaveTargets(IUpdateTargets targets, SavingOptions options);

        void SaveUpdateBundle(IUpdateBundle updateBundle);

        BundleInfo ImportBundle(string path);

        IEnumerable<IUpdateTargets> GetTargets();
    }
}
