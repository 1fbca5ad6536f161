/*
 * Collects versions newer than the running one from one or two update searchers and keeps track of
 * the newest. It then prepares the setup of a chosen version through the searcher that found it.
 * Changes made by a search on a worker thread reach the list through the dispatcher, and one
 * cancellation source serves both searching and preparing.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkVisualUpdaterComponent.UpdateSearchers;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

namespace BelneVel.WorkVisualUpdaterComponent
{
   /// <summary>
   /// Searches the update sources for versions newer than the running one and prepares the setup of the chosen one.
   /// </summary>
   public class UpdatePrepareViewModel : NotifyPropertyChanged
   {
      /// <summary>appSettings key of the folder holding the published setups (one folder per product below it).</summary>
      public const string UpdateSearchDirectoryKey = "UpdateSearchDirectory";

      private readonly IDialog dialog;
      private readonly Dispatcher dispatcher;
      private readonly IList<IUpdateSearcher> searchers;
      /// <summary>
      /// Once cancelled, this stays cancelled, so any later search or preparation with this model
      /// sees the cancellation.
      /// </summary>
      private readonly CancellationTokenSource cancellationSource = new CancellationTokenSource();

      private UpdateInfoViewModel bestVersion;
      private bool isSearching;
      private string progressText;

      internal UpdatePrepareViewModel(IDialog dialog, Dispatcher dispatcher)
         : this(dialog, dispatcher, CreateSearchers())
      {
      }

      internal UpdatePrepareViewModel(IDialog dialog, Dispatcher dispatcher, IEnumerable<IUpdateSearcher> searchers)
      {
         this.dialog = dialog;
         this.dispatcher = dispatcher;
         // ToList runs the CreateSearchers iterator once, so the appSettings are read only at
         // construction.
         this.searchers = searchers.ToList();
      }

      /// <summary>The version of the running product: product version, then the build number.</summary>
      public static Version CurrentVersion => new Version(_BuildInfo.ActualVersion + "." + _BuildInfo.BuildString);

      public ObservableCollection<UpdateInfoViewModel> AvailableVersions { get; } = new ObservableCollection<UpdateInfoViewModel>();

      /// <summary>The newest version found, null while none is found.</summary>
      public UpdateInfoViewModel BestVersion
      {
         get => bestVersion;
         private set
         {
            if (bestVersion == value) return;
            bestVersion = value;
            FirePropertyChanged(nameof(BestVersion));
         }
      }

      public bool IsSearching
      {
         get => isSearching;
         private set
         {
            if (isSearching == value) return;
            isSearching = value;
            FirePropertyChanged(nameof(IsSearching));
         }
      }

      public string ProgressText
      {
         get => progressText;
         private set
         {
            if (progressText == value) return;
            progressText = value;
            FirePropertyChanged(nameof(ProgressText));
         }
      }

      /// <summary>Asks every searcher for its versions; each newer version found joins <see cref="AvailableVersions"/>.</summary>
      public void LoadAvailableUpdates()
      {
         IsSearching = true;
         ProgressText = Properties.Resources.SearchingForUpdates;
         try
         {
            foreach (var searcher in searchers)
            {
               // Cancellation is checked between searchers; a searcher that is already running
               // gets the token itself.
               if (cancellationSource.IsCancellationRequested) break;

               foreach (var info in SearchSafely(searcher))
               {
                  if (info.Version <= CurrentVersionOf(searcher)) continue;

                  // Each addition goes through the dispatcher, so the collection and BestVersion
                  // change on its thread.
                  OnDispatcher(() => Add(new UpdateInfoViewModel(info)));
               }
            }
         }
         finally
         {
            // This runs even when an exception gets past SearchSafely, so the searching state is
            // reset, and the no-updates text appears when nothing was found.
            OnDispatcher(() =>
            {
               IsSearching = false;
               ProgressText = AvailableVersions.Count == 0 ? Properties.Resources.NoUpdatesAvailable : null;
            });
         }
      }

      /// <summary>Gets the setup of the version ready (downloaded and extracted where needed); answers the folder holding it.</summary>
      public string PrepareInstallation(UpdateInfoViewModel version)
      {
         // Only the text of the progress callback is used, and it is set on the dispatcher; the
         // searcher's answer is returned as it is.
         return version.Info.Searcher.PrepareNeededFiles(version.Info, (progress, text) => OnDispatcher(() => ProgressText = text), cancellationSource.Token);
      }

      public void Cancel()
      {
         cancellationSource.Cancel();
         dialog?.Close();
      }

      /// <summary>
      /// A searcher derived from UpdateSearcherBase is compared against its own BaseVersion;
      /// others, or a null BaseVersion, fall back to CurrentVersion.
      /// </summary>
      private static Version CurrentVersionOf(IUpdateSearcher searcher)
         => (searcher as UpdateSearcherBase)?.BaseVersion ?? CurrentVersion;

      private IEnumerable<UpdateInfo> SearchSafely(IUpdateSearcher searcher)
      {
         try
         {
            // ToList enumerates inside the try, so errors raised while iterating lazily are caught
            // here too.
            return searcher.GetUpdateInfos(cancellationSource.Token).ToList();
         }
         catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException || e is System.Net.WebException)
         {
            // File, access and network errors make the source count as having no versions; any
            // other exception, cancellation included, propagates.
            return Enumerable.Empty<UpdateInfo>();
         }
      }

      private void Add(UpdateInfoViewModel version)
      {
         AvailableVersions.Add(version);
         // Only a strictly newer version replaces the best one, so of two equal versions the first
         // added stays, e.g. the directory searcher's over the share's.
         if (BestVersion == null || BestVersion.Version < version.Version)
         {
            BestVersion = version;
         }
      }

      private void OnDispatcher(Action action)
      {
         // With no dispatcher, or when already on its thread, the action runs inline; otherwise
         // Invoke blocks the worker until the action has run.
         if (dispatcher == null || dispatcher.CheckAccess())
         {
            action();
         }
         else
         {
            dispatcher.Invoke((Delegate)action);
         }
      }

      private static IEnumerable<IUpdateSearcher> CreateSearchers()
      {
         var directory = ConfigurationManager.AppSettings[UpdateSearchDirectoryKey];
         // The directory searcher exists only when the appSettings key is set and not empty; the
         // share searcher is always added, and always last.
         if (!string.IsNullOrEmpty(directory))
         {
            yield return new DirectoryUpdateSearcher(directory, _BuildInfo.ProductName, CurrentVersion, _BuildInfo.ProductName) { BuildPrefix = _BuildInfo.BuildPrefix };
         }

         yield return new ShareFileUpdateSearcher(_BuildInfo.ProductName, CurrentVersion);
      }
   }
}
