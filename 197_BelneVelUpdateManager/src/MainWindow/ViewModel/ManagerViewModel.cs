/*
 * Base view model for a list of update targets. It owns the target collection, exposes a filtered
 * CollectionView over it, and offers add, remove and credential commands. Changes to the
 * collection are routed to the dispatcher thread through a CheckAccess/Invoke pattern, and
 * subclasses supply the connection-specific add logic and the hooks. Filtering combines a
 * free-text match on address or server name with the rules held by a FilteringViewModel, and
 * FilteredListCount reports how many items pass both. Removal and credential assignment run as
 * progress-dialog activities over the current selection.
 */
namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
  using System;
  using System.Collections.ObjectModel;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Windows.Data;
  using System.Windows.Input;

  using JetBrains.Annotations;

  using AFApplicationCore.Contracts;

  using Syritia.UIFramework.Dialogs;

  using CoreUtil.Windows;
  using CoreUtil.Windows.Input;
  using Update.Client;
  using Update.ClientUtils.RolloutManagement;
  using Update.Core;
  using Update.UiBase;
  using Filtering;
  using Filtering.View;
  using Filtering.ViewModel;
  using MainWindow.Model;
  using CommonResources = BelneVel.UpdateManager.CommonResources;
  using RelayCommand = CoreUtil.Windows.Input.RelayCommand;
  using IDispatcher = Update.UiBase.IDispatcher;
  using UpdateManager.CredentialDialog.View;
  using UpdateManager.CredentialDialog.ViewModel;
  using UpdateManager.Utils;
  using UpdateManager.Contracts;
  using WorkVisualCommonUI.Progress;

  public abstract class ManagerViewModel : NotifyPropertyChanged, IDisposable
  {
    protected readonly IProgressDialogFactory ProgressDialogFactory;

    /// <summary>
    /// Holds the extra filter rules. It is built once in the constructor over Targets and
    /// CollectionView, and both MainFilterFunction and OpenFilterDialog use it.
    /// </summary>
    private readonly FilteringViewModel filterer;

    /// <summary>
    /// Backing store for Targets. AddTarget, RemoveTarget, ClearTargets and DisposeTargets change
    /// it, and the first three move that work to the dispatcher thread when called from elsewhere.
    /// </summary>
    private readonly ObservableCollection<TargetViewModel> targets;

    [NotNull]
    private readonly ITheApplication theApplication;

    private ICommand addCommand;

    private ICommand credentialsCommand;

    private ICommand deleteCommand;

    private bool disposed;

    private string filteredListCount;

    private string filterText;

    /// <summary>
    /// Creates the command on first access and caches it, so bindings always get the same instance;
    /// CanAddTarget is virtual and returns true here.
    /// </summary>
    [UsedImplicitly]
    public ICommand AddCommand => addCommand ?? (addCommand = new RelayCommand(o => AddTarget(), o => CanAddTarget()));

    [UsedImplicitly]
    public CollectionView CollectionView { get; }

    [UsedImplicitly]
    public ICommand CredentialsCommand => credentialsCommand
      ?? (credentialsCommand = new RelayCommand(o => SetUserCredentials(), o => CanSetUserCredentials()));

    [UsedImplicitly]
    public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new RelayCommand(o => RemoveSelectedTargets(), o => CanRemoveTargets()));

    [UsedImplicitly]
    public IDialogService DialogService { get; }

    /// <summary>
    /// Text form of CollectionView.Count, set by UpdateFilteredList; the equality check skips the
    /// change notification when the count has not changed.
    /// </summary>
    public string FilteredListCount
    {
      get { return filteredListCount; }
      set
      {
        if (value == filteredListCount)
        {
          return;
        }

        filteredListCount = value;
        FirePropertyChanged("FilteredListCount");
      }
    }

    public string FilterText
    {
      get
      {
        return filterText;
      }
      set
      {
        if (value == filterText)
        {
          return;
        }

        filterText = value;
        FirePropertyChanged(() => FilterText);
        // Refresh reapplies MainFilterFunction to every item before the count is recomputed, so
        // the displayed count matches the new text.
        CollectionViewSource.GetDefaultView(Targets).Refresh();
        UpdateFilteredList();
      }
    }

    public ICommand OpenFilterCommand => new Update.UiBase.RelayCommand(x => OpenFilterDialog());

    public ObservableCollection<TargetViewModel> SelectedTargets { get; }

    [UsedImplicitly]
    public IReadOnlyCollection<TargetViewModel> Targets
    {
      get
      {
        // Reading Targets also recomputes FilteredListCount, so every read of the property
        // refreshes the count.
        UpdateFilteredList();
        return targets;
      }
    }

    [UsedImplicitly]
    public IViewModelFactory ViewModelFactory { get; }

    [UsedImplicitly]
    protected IDispatcher Dispatcher { get; }

    protected ManagerViewModel(
        [NotNull] ITheApplication theApplication,
        [NotNull] IDispatcher dispatcher,
        [NotNull] IViewModelFactory viewModelFactory,
        [NotNull] IDialogService dialogService,
        [NotNull] IProgressDialogFactory progressDialogFactory
      )
    {
      if (theApplication == null)
      {
        throw new ArgumentNullException(nameof(theApplication));
      }

      if (dispatcher == null)
      {
        throw new ArgumentNullException(nameof(dispatcher));
      }

      if (viewModelFactory == null)
      {
        throw new ArgumentNullException(nameof(viewModelFactory));
      }

      if (dialogService == null)
      {
        throw new ArgumentNullException(nameof(dialogService));
      }

      if (progressDialogFactory == null)
      {
        throw new ArgumentNullException(nameof(progressDialogFactory));
      }

      this.theApplication = theApplication;
      ProgressDialogFactory = progressDialogFactory;
      Dispatcher = dispatcher;
      ViewModelFactory = viewModelFactory;
      DialogService = dialogService;

      // Both collections must exist before the Targets getter runs below.
      targets = new ObservableCollection<TargetViewModel>();
      SelectedTargets = new ObservableCollection<TargetViewModel>();

      // The Targets getter calls UpdateFilteredList here while CollectionView is still null, which
      // is why that method uses a null-conditional access.
      CollectionView = (CollectionView)CollectionViewSource.GetDefaultView(Targets);

      filterer = viewModelFactory.CreateFilteringViewModel(Targets, CollectionView);
      // The filter is installed only after the filterer exists, because MainFilterFunction calls
      // it for every item.
      CollectionView.Filter = MainFilterFunction;

      UpdateFilteredList();
    }

    public abstract bool AddTarget(TargetConnectionInfo connectionInfo);

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public bool RemoveTarget(TargetConnectionInfo connectionInfo)
    {
      // Forwards to the address overload; a null connectionInfo gives a null address and so
      // returns false.
      return RemoveTarget(connectionInfo?.Address);
    }

    [UsedImplicitly]
    public bool RemoveTarget([CanBeNull] string address)
    {
      if (string.IsNullOrWhiteSpace(address))
      {
        return false;
      }

      // Only the first target whose address matches exactly is removed; an InvariantCulture
      // comparison is case-sensitive.
      TargetViewModel vm = Targets.FirstOrDefault(s => string.Equals(s.TargetInfo.Address, address, StringComparison.InvariantCulture));
      return vm != null && RemoveTarget(vm);
    }

    [UsedImplicitly]
    public virtual bool RemoveTarget([CanBeNull] TargetViewModel targetToRemove)
    {
      // Called from another thread, the method re-enters itself through Dispatcher.Invoke and
      // returns that result, so the list change and the hooks run on the dispatcher thread.
      if (Dispatcher.CheckAccess())
      {
        if (targetToRemove == null)
        {
          return false;
        }

        // The view model is disposed and OnTargetRemoved is raised only if it was in the list; a
        // target that is not held returns false and is left alone.
        bool removed = targets.Remove(targetToRemove);
        if (removed)
        {
          targetToRemove.Dispose();
          OnTargetRemoved(targetToRemove);
        }

        return removed;
      }

      return Dispatcher.Invoke(() => RemoveTarget(targetToRemove));
    }

    public bool SetUserCredentials()
    {
      // Credentials are written to the TargetConnectionInfo objects captured here from the
      // selection, before the dialog opens.
      var selectedTargets = SelectedTargets.Select(t => t.TargetInfo).ToList();
      var users = selectedTargets.Select(i => i.Username).Where(name => !string.IsNullOrWhiteSpace(name)).Distinct().ToList();

      // The dialog receives the distinct non-blank usernames of all targets, then those of the
      // selected targets; for example, selected users "a", "a" and "" collapse to ["a"].
      var credentialDialogViewModel = new CredentialDialogViewModel(Targets.Select(t => t.TargetInfo).Select(i => i.Username).Where(name => !string.IsNullOrWhiteSpace(name)).Distinct().ToList(), users);
      var credentialDialog = new CredentialDialog(credentialDialogViewModel);

      // Only an explicit true from the dialog continues; false or null leaves the credentials
      // unchanged, but the method still returns true.
      if (theApplication.ShowDialog(credentialDialog) == true)
      {
        var progress = ProgressDialogFactory.Create(CommonResources.ManagerViewModel_SetUserCredentials, new ProgressDialogSettings { ShowCancelButton = false });

        Func<IProgressReporter, ProgressResult> progressActivity = GetAddCredentials(progress, selectedTargets, credentialDialogViewModel);

        progress.Execute(progressActivity);
      }

      return true;
    }

    protected bool AddTarget([NotNull] TargetViewModel viewModel)
    {
      if (Dispatcher.CheckAccess())
      {
        // Duplicates are found by comparing TargetInfo with ==; a match returns false and skips
        // the add and the OnTargetAdded hook.
        if (targets.Any(x => x.TargetInfo == viewModel.TargetInfo))
        {
          return false; // nothing to change
        }

        targets.Add(viewModel);
        OnTargetAdded(viewModel);
        return true;
      }

      return Dispatcher.Invoke(() => AddTarget(viewModel));
    }

    [SuppressMessage("BDD", "BDD15", Justification = "User interaction")]
    protected virtual void AddTarget()
    {
      // Nothing happens if the dialog gives no connection info. A false result from the abstract
      // overload shows a not-added warning, and a UriFormatException thrown while adding shows a
      // format warning instead.
      if (DialogService.AddTargetDialog.TryGetConnectionInfo(out TargetConnectionInfo cInfo))
      {
        try
        {
          if (!AddTarget(cInfo))
          {
            DialogService.MessageBox.Show(
              string.Format(CommonResources.SingleTargetNotAddedWarning, cInfo.Address)
              , CommonResources.TargetsNotAddedHeader
              , MessageBoxButton.OK
              , MessageBoxImage.Warning);
          }
        }
        catch (UriFormatException)
        {
          DialogService.MessageBox.Show(
            string.Format(CommonResources.SingleTargetNotAddedFormatException, cInfo.Address)
            , CommonResources.TargetsNotAddedHeader
            , MessageBoxButton.OK
            , MessageBoxImage.Warning);
        }
      }
    }

    protected virtual bool CanAddTarget()
    {
      return true;
    }

    protected virtual bool CanRemoveTargets()
    {
      return SelectedTargets.Any();
    }

    protected virtual bool CanSetUserCredentials()
    {
      return SelectedTargets.Count > 0;
    }

    protected void ClearTargets()
    {
      if (Dispatcher.CheckAccess())
      {
        targets.Clear();
        return;
      }

      // Moves to the dispatcher thread like the add and remove paths, but it neither disposes the
      // targets nor raises OnTargetRemoved.
      Dispatcher.Invoke(new Action(ClearTargets));
    }

    protected virtual void Dispose(bool disposing)
    {
      // The flag is set before cleanup, so a second call, including one made during cleanup, does
      // nothing; with disposing false no managed state is touched.
      if (!disposed)
      {
        disposed = true;
        //// ReSharper disable once InvertIf
        if (disposing)
        {
          // Targets are disposed and cleared before the subclass cleans up in DisposeOverride.
          DisposeTargets();
          DisposeOverride();
        }
      }
    }

    protected virtual void DisposeOverride()
    {
    }

    protected virtual void OnTargetAdded([NotNull] TargetViewModel viewModel)
    {
    }

    protected virtual void OnTargetRemoved([NotNull] TargetViewModel removedTarget)
    {
    }

    [SuppressMessage("BDD", "BDD15", Justification = "User interaction")]
    protected virtual void OpenFilterDialog()
    {
      var filteringView = new FilteringMainView { DataContext = filterer };
      // The count is recalculated so the dialog opens with the current number; once the modal
      // dialog closes, FilteredListCount is refreshed from the view.
      filterer.ReCalculateFilteredCount();
      theApplication.ShowDialog(filteringView);

      UpdateFilteredList();
    }

    protected virtual void RemoveSelectedTargets()
    {
      // The live SelectedTargets collection is passed on, not a copy; GetRemoveTargets reads it
      // through Reverse.
      var targetsToRemove = SelectedTargets;

      var progress = ProgressDialogFactory.Create(CommonResources.ManagerViewModel_RemoveSelectedTargets, new ProgressDialogSettings { ShowCancelButton = false });

      Func<IProgressReporter, ProgressResult> progressActivity = GetRemoveTargets(progress, targetsToRemove);

      progress.Execute(progressActivity);
    }

    private void DisposeTargets()
    {
      foreach (TargetViewModel targetViewModel in Targets)
      {
        targetViewModel.Dispose();
      }

      targets.Clear();
    }

    private bool Filter(object item)
    {
      if (string.IsNullOrWhiteSpace(FilterText))
      {
        return true;
      }

      if (!(item is TargetViewModel viewModel))
      {
        return true;
      }

      if (string.IsNullOrWhiteSpace(viewModel.TargetInfo.ServerName))
      {
        return viewModel.TargetInfo.Address.ToUpperInvariant().Contains(FilterText.ToUpperInvariant());
      }

      return
      viewModel.TargetInfo.Address.ToUpperInvariant().Contains(FilterText.ToUpperInvariant()) ||
        viewModel.TargetInfo.ServerName.ToUpperInvariant().Contains(FilterText.ToUpperInvariant());
    }

    private Func<IProgressReporter, ProgressResult> GetAddCredentials(IProgressReporter reporter, ICollection<TargetConnectionInfo> selectedTargets, CredentialDialogViewModel credentialsDialogViewModel)
    {
      return r =>
      {
        var index = 1;
        // With 4 targets each step is 25, so the reports are 25 "1 of 4", 50 "2 of 4", up to 100
        // "4 of 4". The progress value uses index before the increment, and the message then reads
        // index - 1. With zero targets the double division gives infinity and the loop does not
        // run.
        var oneTargetUpdateStateProgress = (double)100 / selectedTargets.Count;

        foreach (TargetConnectionInfo target in selectedTargets)
        {
          reporter.Progress(index++ * oneTargetUpdateStateProgress, $"{index - 1} of {selectedTargets.Count}");
          target.Username = credentialsDialogViewModel.UserName;
          target.Password = credentialsDialogViewModel.Password;
        }

        return new ProgressResult { Result = true };
      };
    }

    private Func<IProgressReporter, ProgressResult> GetRemoveTargets(IProgressReporter reporter, ICollection<TargetViewModel> targetsToRemove)
    {
      return r =>
      {
        var removeStep = 1;
        var targetCountOneRemoveStep = 100 / (double)targetsToRemove.Count;
        var targetCount = targetsToRemove.Count;

        // Enumerable.Reverse copies the sequence into a buffer before yielding, so removals made
        // during the loop do not disturb it; the base RemoveTarget moves each removal to the
        // dispatcher thread.
        foreach (var target in targetsToRemove.Reverse())
        {
          reporter.Progress(removeStep++ * targetCountOneRemoveStep, string.Format("{0} of {1}", removeStep - 1, targetCount));
          System.Threading.Thread.Sleep(1); // to refresh the progress dialog
          RemoveTarget(target);
        }

        return new ProgressResult { Result = true };
      };
    }

    private bool MainFilterFunction(object viewModel)
    {
      // Because && short-circuits, the filterer's rules run only for items that pass the text
      // filter.
      return Filter(viewModel) && filterer.ApplyFilters(viewModel);
    }
    private void UpdateFilteredList()
    {
      // The null check covers the constructor, which reads Targets before CollectionView is
      // assigned; the count is null then.
      FilteredListCount = CollectionView?.Count.ToString();
    }
  }
}
