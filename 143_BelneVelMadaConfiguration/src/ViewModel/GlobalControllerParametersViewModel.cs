/*
 * Shows the child nodes of a properties node as an editable list of global parameter items, and
 * adds or removes those child nodes inside OsTrans transactions. The Items list is built lazily on
 * first access. Every item it creates has its IsDirtyChanged wired to OnItemIsDirtyChanged, which
 * re-raises this view model's own dirty notification. IsDirty combines the items' dirty state with
 * the AddRemoveOccured flag, and Save writes only the dirty items before clearing that flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Common.LockHandling;
using BelneVel.Atoms;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class GlobalControllerParametersViewModel : PropertyViewModel
  {
    private ICommand addCommand;
    private ObservableCollection<GlobalParameterItem> items;
    private ICommand removeCommand;
    private GlobalParameterItem selectedItem;

    public GlobalControllerParametersViewModel([NotNull] IPropertiesNode node, [NotNull] IServiceProvider serviceProvider,
  Func<string, string> resolveResource, LockCondition canParameterEditCondition)
  : base(node, serviceProvider, resolveResource, canParameterEditCondition)
    {
      this.ResourceKey = "GlobalParameters";
      this.GroupKey = "GlobalParameters";
      this.Node = node;
    }

    public ICommand AddCommand
    {
      get
      {
        if (this.addCommand == null)
        {
          // The command can execute only while IsWritable is true; RemoveCommand uses the same
          // condition.
          this.addCommand = new RelayCommand(this.AddNewParameter, o => this.IsWritable);
        }

        return this.addCommand;
      }
    }

    public override bool IsDirty
    {
      // Items alone cannot show a removal, because the removed item is no longer in the list, so
      // the AddRemoveOccured flag covers added and removed entries.
      get { return this.Items.Any(x => x.IsDirty) || this.AddRemoveOccured; }
    }

    public ObservableCollection<GlobalParameterItem> Items
    {
      get
      {
        if (this.items == null)
        {
          // InitializeItems is virtual, so a derived class can supply the initial items.
          this.items = this.InitializeItems();
        }

        return this.items;
      }
    }

    public IPropertiesNode Node { get; private set; }

    public ICommand RemoveCommand
    {
      get
      {
        if (this.removeCommand == null)
        {
          this.removeCommand = new RelayCommand(o =>
          {
            if (this.SelectedItem == null)
            {
              return;
            }

            var itemToRemove = this.SelectedItem;
            GlobalParameterItem nextItem = null;

            using (var transaction = new OsTrans(this.Node))
            {
              // The index is read before removal so the preceding item can become the new
              // selection; when the first item (index 0) is removed, no neighbour is chosen and
              // SelectedItem is left unchanged.
              int index = this.Items.IndexOf(itemToRemove);

              if (index > 0)
              {
                nextItem = this.Items[index - 1];
              }

              this.Items.Remove(itemToRemove);
              // The underlying node is removed inside the same transaction as the list entry, and
              // EndUpdate runs before the transaction is disposed.
              itemToRemove.Node.Remove();
              transaction.EndUpdate();
            }

            if (nextItem != null)
            {
              this.SelectedItem = nextItem;
            }

            this.AddRemoveOccured = true;
            this.RaiseIsDirtyChanged();
          }, o => this.IsWritable);
        }

        return this.removeCommand;
      }
    }

    public GlobalParameterItem SelectedItem
    {
      get
      {
        return this.selectedItem;
      }

      set
      {
        if (this.selectedItem == value)
        {
          return;
        }

        this.selectedItem = value;
        this.FirePropertyChanged(() => this.SelectedItem);
      }
    }

    protected bool AddRemoveOccured { get; set; }

    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public override void Save()
    {
      foreach (var item in Items)
      {
        if (item.IsDirty)
        {
          item.Save();
        }
      }

      // The flag is cleared only after every dirty item has saved, so IsDirty becomes false once
      // the items are clean.
      this.AddRemoveOccured = false;
      this.RaiseIsDirtyChanged();
    }

    internal void OnItemIsDirtyChanged(object sender, EventArgs eventArgs)
    {
      this.RaiseIsDirtyChanged();
    }

    protected virtual void AddNewParameter(object o)
    {
      using (var transaction = new OsTrans(this.Node))
      {
        // The item takes its original name from the new node's DisplayName, which is null when
        // absent; since that differs from "NewParameter", the new item usually starts dirty.
        var item = new GlobalParameterItem(this.Node.Nodes.AddNew(), "NewParameter");
        item.IsDirtyChanged += this.OnItemIsDirtyChanged;
        this.Items.Add(item);
        transaction.EndUpdate();
      }

      this.AddRemoveOccured = true;
      this.RaiseIsDirtyChanged();
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
    protected virtual ObservableCollection<GlobalParameterItem> InitializeItems()
    {
      var items = new ObservableCollection<GlobalParameterItem>();
      foreach (var node in this.Node.Nodes)
      {
        var glo = new GlobalParameterItem(node);
        glo.IsDirtyChanged += this.OnItemIsDirtyChanged;
        items.Add(glo);
      }

      return items;
    }

    /// <summary>
    /// No single value represents this view model, so null is returned.
    /// </summary>
    public override object GetValue()
    {
      return null;
    }
  }
}
