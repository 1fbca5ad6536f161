using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using BelneVel.Controls.ComboBox;
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging.Watch;

namespace BelneVel.Debugging
{
  /// <summary>
  /// View model class for the variable view component.
  /// </summary>
  public class VariableServiceViewModel : NotifyPropertyChanged
  {
    private readonly string debuggerName;
    private readonly IDispatcher dispatcher;

    private readonly ObservableCollection<VariableViewModel> variables;
    private readonly Dictionary<VariableReference, VariableViewModel> variablesViewModelMapping;

    private ObservableCheckedItemCollection groupFilter;
    private string lastUsedGroupName;
    private IVariableService variableService;
    private ICollectionView variablesCollectionView;

    /// <summary>
    /// Constructor of class <see cref="VariableServiceViewModel"/>.
    /// </summary>
    /// <param name="debuggerName">Specifies the name of the underlying interpreter instance.</param>
    /// <param name="variableService">Specifies the variable service, that provides the provided variables.</param>
    /// <param name="dispatcher">Specifies a dispatcher for thread safe updates of the variable.</param>
    public VariableServiceViewModel(string debuggerName, IVariableService variableService, IDispatcher dispatcher)
    {
      this.debuggerName = debuggerName;
      this.dispatcher = dispatcher;

      this.variableService = variableService;
      // These handlers are never removed here, so the service keeps this view model alive for as
      // long as the service lives.
      this.variableService.VariablesAdded += OnVariablesAdded;
      this.variableService.VariablesChanged += OnVariablesChanged;
      this.variableService.VariablesRemoved += OnVariablesRemoved;

      variables = new ObservableCollection<VariableViewModel>();
      variablesViewModelMapping =
        new Dictionary<VariableReference, VariableViewModel>();

      // Existing variables are loaded before the filter is built, so UpdateGroupFilter can create
      // one entry per group they already use.
      foreach (var newVariable in variableService.Variables)
      {
        AddVariableViewModel(newVariable);
      }

      groupFilter = new ObservableCheckedItemCollection();
      // Ticking a group reruns the view filter and refreshes the summary text.
      groupFilter.SelectionChanged += ApplyFilter;
      UpdateGroupFilter();
      // This drops any cached view and raises the change, so bindings rebuild the view on the next
      // get.
      UpdateVariablesCollectionView();
    }

    /// <summary>
    /// Gets the name of the underlying interpreter instance.
    /// </summary>
    public string DebuggerName
    {
      get { return debuggerName; }
    }

    /// <summary>
    /// Gets the dispatcher for thread safe updates of the model.
    /// </summary>
    public IDispatcher Dispatcher
    {
      get { return dispatcher; }
    }

    /// <summary>
    /// Gets or sets the variable group filter.
    /// </summary>
    public ObservableCheckedItemCollection GroupFilter
    {
      get
      {
        return groupFilter;
      }

      set
      {
        if (object.Equals(groupFilter, value))
        {
          return;
        }

        groupFilter = value;
        FirePropertyChanged(() => GroupFilter);
        FirePropertyChanged(() => GroupFilterText);
      }
    }

    /// <summary>
    /// Gets or sets the variable filter text.
    /// </summary>
    public string GroupFilterText
    {
      get
      {
        // Materialized once so the two Count calls do not enumerate the filter again.
        IEnumerable<CheckedComboBoxItem> selectedGroups =
          GroupFilter.Where(g => g.IsSelected).ToList();
        if (selectedGroups.Count() == 0)
        {
          return Properties.Resources.FilterNoGroup;
        }
        else
        {
          if (selectedGroups.Count() == GroupFilter.Count)
          {
            return Properties.Resources.FilterAllGroups;
          }
          else
          {
            return string.Join(", ", selectedGroups.Select(s => s.DisplayName).ToArray());
          }
        }
      }

      // The setter does nothing; it exists so a two-way binding can write to it without failing.
      set
      {
      }
    }

    /// <summary>
    /// Gets or sets the last used variable group.
    /// </summary>
    public string LastUsedGroupName
    {
      // Null or empty falls back to the localized default group name.
      get { return string.IsNullOrEmpty(lastUsedGroupName) ? Properties.Resources.DefaultGroup : lastUsedGroupName; }
      set { lastUsedGroupName = value; }
    }
    
    /// <summary>
    /// Gets or sets the underlying variable service.
    /// </summary>
    public IVariableService VariableService
    {
      get
      {
        return variableService;
      }

      set
      {
        variableService = value;
        FirePropertyChanged(() => VariableService);
      }
    }

    /// <summary>
    /// Gets the collection of currently provided variables.
    /// </summary>
    public ObservableCollection<VariableViewModel> Variables
    {
      get { return variables; }
    }

    /// <summary>
    /// Gets the view on the variable collection that supports filtering, grouping and sorting.
    /// </summary>
    public ICollectionView VariablesCollectionView
    {
      get
      {
        // The view is created lazily and stays cached until UpdateVariablesCollectionView clears
        // it.
        return variablesCollectionView ??
          (variablesCollectionView =
             new ListCollectionView(Variables) { Filter = FilterVariablesCallback });
      }
    }

    /// <summary>
    /// Gets the name of the default group to be used for new variables.
    /// </summary>
    /// <returns>Returns the name of the default group to be used for new variables.</returns>
    public string GetDefaultGroupName()
    {
      // When every group is ticked there is no narrowing, so the last group the user assigned is
      // used; an empty filter also counts as all ticked.
      bool ungroupedVariables = GroupFilter.All(f => f.IsSelected);
      if (ungroupedVariables)
      {
        return LastUsedGroupName;
      }

      // With a partial selection, the last ticked entry in filter order becomes the default group.
      var lastEntry = GroupFilter.LastOrDefault(f => f.IsSelected);
      if (lastEntry == null)
      {
        return LastUsedGroupName;
      }

      return lastEntry.DisplayName;
    }

    /// <summary>
    /// Removes unused group entries from the group filter container.
    /// </summary>
    public void UpdateGroupFilter()
    {
      // New groups are added in group-name order and start ticked, so new variables are shown at
      // once; names that differ only in case share one entry.
      foreach (VariableViewModel variable in Variables.OrderBy(f => f.GroupName))
      {
        if (!GroupFilter.Any(g => g.DisplayName.Equals(variable.GroupName, StringComparison.InvariantCultureIgnoreCase)))
        {
          CheckedComboBoxItem item = new CheckedComboBoxItem(variable.GroupName, true, GroupFilter, Properties.Resources.FilterAllGroups, Properties.Resources.FilterNoGroup);
          GroupFilter.Add(item);
        }
      }

      // The loop runs backwards so removing an entry does not shift entries still to be checked.
      for (int i = GroupFilter.Count - 1; i >= 0; i--)
      {
        CheckedComboBoxItem filter = GroupFilter[i];
        if (!Variables.Any(v => v.GroupName.Equals(filter.DisplayName, StringComparison.InvariantCultureIgnoreCase)))
        {
          GroupFilter.Remove(filter);
        }
      }

      FirePropertyChanged(() => GroupFilter);
      FirePropertyChanged(() => GroupFilterText);
    }

    private void AddVariableViewModel(VariableReference variable)
    {
      var viewModel = new VariableViewModel(variable, dispatcher, this);
      variables.Add(viewModel);
      // The indexer overwrites, so a reference that is added twice leaves its first view model in
      // the list with no mapping entry.
      variablesViewModelMapping[variable] = viewModel;
      viewModel.PropertyChanged += OnVariablePropertyChanged;
    }

    private void ApplyFilter(object sender, EventArgs e)
    {
      VariablesCollectionView.Refresh();
      FirePropertyChanged(() => GroupFilterText);
    }

    private bool FilterVariablesCallback(object obj)
    {
      VariableViewModel variable = obj as VariableViewModel;

      if (variable == null)
      {
        return false;
      }

      // A variable is hidden only when its group matches a deselected entry, so groups not yet in
      // the filter stay visible.
      foreach (CheckedComboBoxItem deselectedGroup in GroupFilter.Where(g => !g.IsSelected))
      {
        if (variable.GroupName.Equals(deselectedGroup.DisplayName, StringComparison.InvariantCultureIgnoreCase))
        {
          return false;
        }
      }

      return true;
    }

    private void OnVariablePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      const string GroupName = "GroupName";
      // Only a change of group matters here; it updates the remembered group and the filter
      // entries.
      if (!e.PropertyName.Equals(GroupName))
      {
        return;
      }

      VariableViewModel variable = sender as VariableViewModel;

      if (variable != null)
      {
        LastUsedGroupName = variable.GroupName;
      }

      UpdateGroupFilter();
    }

    private void OnVariablesAdded(object sender, VariableServiceEventArgs e)
    {
      foreach (VariableReference variableRef in e.Variables)
      {
        AddVariableViewModel(variableRef);
      }
      UpdateGroupFilter();
    }

    private void OnVariablesChanged(object sender, VariableServiceEventArgs e)
    {
      foreach (var changedVariable in e.Variables)
      {
        VariableViewModel variableViewModel;
        // Variables that were never mapped are skipped without error.
        if (variablesViewModelMapping.TryGetValue(changedVariable, out variableViewModel))
        {
          variableViewModel.Refresh();
        }
      }
      UpdateGroupFilter();
    }

    private void OnVariablesRemoved(object sender, VariableServiceEventArgs e)
    {
      foreach (VariableReference removedVariable in e.Variables)
      {
        VariableViewModel model;
        if (variablesViewModelMapping.TryGetValue(removedVariable, out model))
        {
          variables.Remove(model);
          variablesViewModelMapping.Remove(removedVariable);
          // The handler is removed before disposing so a disposed view model cannot trigger filter
          // updates.
          model.PropertyChanged -= OnVariablePropertyChanged;
          model.Dispose();
        }
      }

      UpdateGroupFilter();
    }

    private void UpdateVariablesCollectionView()
    {
      variablesCollectionView = null;
      FirePropertyChanged(() => VariablesCollectionView);
    }
  }
}
