/*
 * Holds a set of named, checkable filters rebuilt from a list of names, and reports every check
 * change through the FiltersChanged callback given to the constructor. Each FilterItem reads and
 * writes the parent's state: setting IsChecked points the parent's Item at that filter and then
 * invokes the callback. Text summarises the checked names for display. Select checks exactly one
 * filter, and Clear checks all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  ///   Model for the filter functionality for the global controller parameter story.
  /// </summary>
  public class GroupsFilter : NotifyPropertyChanged
  {
    private object item;

    public GroupsFilter(Action filtersChanged)
    {
      this.FiltersChanged = filtersChanged;
      this.FilterItems = new ObservableCollection<FilterItem>();
      this.Item = null;
    }

    public ObservableCollection<FilterItem> FilterItems { get; }

    public Action FiltersChanged { get; }

    public object Item
    {
      get
      {
        return this.item;
      }

      set
      {
        this.item = value;
        this.FirePropertyChanged(() => this.Item);
      }
    }

    /// <summary>
    /// All returns true on an empty collection, so ShowsAll is true when there are no filters.
    /// </summary>
    public bool ShowsAll
    {
      get { return this.FilterItems.All(f => f.IsChecked); }
    }

    /// <summary>
    /// For filters A, B and C with A and C checked, the names are joined as "A,C," and the trailing
    /// comma is removed to give "A,C".
    /// </summary>
    public string Text
    {
      get
      {
        var cntItemsSelected = 0;
        var sbSelectedItems = new System.Text.StringBuilder();

        foreach (var filter in this.FilterItems)
        {
          if (filter.IsChecked)
          {
            cntItemsSelected++;
            sbSelectedItems.Append(filter.Name);
            sbSelectedItems.Append(",");
          }
        }

        // This test comes before the count comparison, so an empty filter list returns "Keine",
        // not "Alle".
        if (cntItemsSelected == 0)
        {
          return "Keine";
        }

        if (cntItemsSelected == this.FilterItems.Count)
        {
          return "Alle";
        }

        return sbSelectedItems.Remove(sbSelectedItems.Length - 1, 1).ToString();
      }
    }

    /// <summary>
    /// Each assignment invokes FiltersChanged, so the callback runs once per filter.
    /// </summary>
    public void Clear()
    {
      foreach (FilterItem filter in this.FilterItems)
      {
        filter.IsChecked = true;
      }
    }

    public bool IsChecked(string filterName)
    {
      // Names are compared with string.Equals, so the match is exact and case-sensitive; an
      // unknown name counts as unchecked.
      var item = this.FilterItems.FirstOrDefault(f => f.Name.Equals(filterName));
      if (item == null)
      {
        return false;
      }

      return item.IsChecked;
    }

    /// <summary>
    /// Each filter's setter sets Item to itself, so afterwards Item refers to the last filter in
    /// the list, not necessarily the selected one.
    /// </summary>
    public void Select(FilterItem filterToSelect)
    {
      foreach (FilterItem filter in this.FilterItems)
      {
        if (filter.Equals(filterToSelect))
        {
          filter.IsChecked = true;
        }
        else
        {
          filter.IsChecked = false;
        }
      }
    }

    public void Update(IEnumerable<string> filters)
    {
      this.Item = null;
      this.FilterItems.Clear();
      // Duplicate names are dropped. New items start checked, and because the constructor does not
      // go through the setter, FiltersChanged is not invoked here.
      foreach (string key in filters.Distinct())
      {
        this.FilterItems.Add(new FilterItem(this, key));
      }

      this.Item = this.FilterItems.FirstOrDefault();
    }

    public class FilterItem : NotifyPropertyChanged
    {
      private readonly GroupsFilter filter;

      private ICommand selectItemCommand;

      private bool isChecked = true;

      public FilterItem(GroupsFilter filter, string name)
      {
        this.filter = filter;
        this.Name = name;
      }

      [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
      public bool IsChecked
      {
        get
        {
          return this.isChecked;
        }

        set
        {
          // The setter has no equality check, so assigning the same value still raises
          // notifications and the callback.
          this.isChecked = value;
          this.FirePropertyChanged(() => this.IsChecked);
          this.FirePropertyChanged(() => this.Text);
          this.filter.Item = this;
          this.filter.FiltersChanged?.Invoke();
        }
      }

      public string Name { get; set; }

      public ICommand SelectItemCommand
      {
        get
        {
          return this.selectItemCommand ??
            (this.selectItemCommand = new RelayCommand(this.SelectItem, this.CanSelectItem));
        }
      }

      public string Text
      {
        get { return this.filter.Text; }
      }

      /// <summary>
      /// Returns true only if some other filter is checked, so selecting this filter alone is
      /// disabled when it is already the only one checked, or when none are checked.
      /// </summary>
      private bool CanSelectItem(object obj)
      {
        var can = false;
        foreach (var item in this.filter.FilterItems)
        {
          if (item != this && item.IsChecked)
          {
            can = true;
            break;
          }
        }

        return can;
      }

      private void SelectItem(object obj)
      {
        this.filter.Select(this);
      }
    }
  }
}
