/*
 * When the on-demand profile creation view model reports that a restart is needed, closes the
 * application through ITheApplication and hands over the solution's connection string as the
 * project path. When that path is present, the open project is first closed on the UI dispatcher,
 * and saved before closing if it has unsaved changes. With no path, the application is closed with
 * null and the project is left alone. The view model is the only input that decides whether
 * anything happens.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  using System;
  using System.Threading;

  using Syritia.ObjectStore;

  using JetBrains.Annotations;

  using BelneVel.AFApplicationCore.Contracts;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

  /// <inheritdoc />
  public class OnDemandApplicationRestarter : IOnDemandApplicationRestarter
  {
    private readonly IObjectStore objectStore;

    private readonly IOnDemandProfileCreationViewModel onDemandProfileCreationViewModel;

    private readonly ITheApplication theApplication;

    private readonly IUiDispatcher uiDispatcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="OnDemandApplicationRestarter"/> class.
    /// </summary>
    /// <param name="theApplication">The the application.</param>
    /// <param name="uiDispatcher">The ui dispatcher.</param>
    /// <param name="objectStore">The object store.</param>
    public OnDemandApplicationRestarter(
      [NotNull] ITheApplication theApplication,
      [NotNull] IUiDispatcher uiDispatcher,
      [NotNull] IObjectStore objectStore,
      [NotNull] IOnDemandProfileCreationViewModel onDemandProfileCreationViewModel)
    {
      this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
      this.uiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
      this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
      this.onDemandProfileCreationViewModel = onDemandProfileCreationViewModel ??
                                              throw new ArgumentNullException(nameof(onDemandProfileCreationViewModel));
    }

    #region Public Methods

    /// <inheritdoc />
    public void RestartApplicationIfNeeded()
    {
      // The flag is read when this method runs, so the view model's state at that moment decides
      // the outcome; when it is false, nothing is closed.
      if (this.onDemandProfileCreationViewModel.RestartNeeded)
      {
        var projectPath = this.objectStore.Solution.ConnectionString;

        // A null or empty connection string means there is no project path to pass on, so project
        // closing is skipped and null is given instead.
        if (string.IsNullOrEmpty(projectPath))
        {
          this.theApplication.CloseApplicationWithoutProfiles(true, false, null);
          return;
        }

        // The project is closed on the UI dispatcher before the application close is requested
        // with the same path; the bool returned by CloseProjectIfOpen is not used here.
        this.uiDispatcher.Invoke(this.CloseProjectIfOpen);
        this.theApplication.CloseApplicationWithoutProfiles(true, false, projectPath);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Closes the project if a project is loaded
    /// </summary>
    /// <returns>Return true if project was closed </returns>
    private bool CloseProjectIfOpen()
    {
      // Stays false when no solution is open, so the method returns true only after it has
      // actually closed one.
      var closed = false;

      if (this.objectStore.Solution.IsOpen)
      {
        if (this.objectStore.Solution.IsDirty)
        {
          DebugLogger.WriteInfo(
            "General",
            "Saving project for application restart",
            51);
          this.objectStore.Solution.Save();

          // Save may still be running when it returns, so this blocks until IsSaving reports false
          // and Close never runs during a save.
          SpinWait.SpinUntil(() => !this.objectStore.Solution.IsSaving);
          DebugLogger.WriteInfo(
            "General",
            "Project saved for application restart",
            51);
        }

        this.objectStore.Solution.Close();

        DebugLogger.WriteInfo(
          "General",
          "Project closed for application restart",
          51);
        closed = true;
      }

      return closed;
    }

    #endregion
  }
}
