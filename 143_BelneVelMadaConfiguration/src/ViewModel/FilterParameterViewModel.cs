/*
 * Edits the child filter nodes of a properties node. Each child becomes a FilterParameterItem with
 * an editable ID and ConfigFileName. Add and remove commands change the node tree inside OsTrans
 * transactions. The view model is dirty when any item is edited or after an add or remove. Save
 * writes the dirty items back to their nodes and clears the add/remove flag.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Common.LockHandling;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class FilterParameterViewModel : PropertyViewModel
  {
    /// <summary>
    /// Used as the ID for newly added nodes and as the fallback for nodes that have no "ID"
    /// property.
    /// </summary>
    public const string defaultId = "211";
    private RelayCommand addCommand;
    private ObservableCollection<FilterParameterItem> items;
    private RelayCommand removeCommand;
    private FilterParameterItem selectedItem;

    public FilterParameterViewModel([NotNull] IPropertiesNode node, IServiceProvider serviceProvider,
      Func<string, string> resolveResource, LockCondition canParameterEditCondition, string filterType)
      : base(node, serviceProvider, resolveResource, canParameterEditCondition)
    {
      ResourceKey = filterType;
      // The group key is the filter type plus "s", so "Filter" gives "Filters".
      GroupKey = filterType + "s";
      Node = node;
      FilterType = filterType;
    }

    public ICommand AddCommand
    {
      get
      {
        if (addCommand == null)
        {
          // Created on first access. It can run only while IsWritable is true.
          addCommand = new RelayCommand(AddFilter, o => IsWritable);
        }

        return addCommand;
      }
    }

    public string FilterType { get; set; }

    public override bool IsDirty
    {
      // Adding or removing marks the view model dirty even when every item still matches its
      // snapshot.
      get { return Items.Any(x => x.IsDirty) || AddRemoveOccured; }
    }

    public ObservableCollection<FilterParameterItem> Items
    {
      get
      {
        if (items == null)
        {
          // Built from Node.Nodes on first access. Subclasses can override InitializeItems.
          items = InitializeItems();
        }

        return items;
      }
    }

    public IPropertiesNode Node { get; private set; }

    public ICommand RemoveCommand
    {
      get
      {
        if (removeCommand == null)
        {
          removeCommand = new RelayCommand(RemoveItem, o => IsWritable);
        }

        return removeCommand;
      }
    }

    public FilterParameterItem SelectedItem
    {
      get { return selectedItem; }
      set
      {
        // A reference-equal value returns early, so no redundant notification is sent.
        if (selectedItem == value)
        {
          return;
        }

        selectedItem = value;
        FirePropertyChanged(() => SelectedItem);
      }
    }

    protected bool AddRemoveOccured { get; set; }

    public override object GetValue()
    {
      return null;
    }

    public override void Save()
    {
      // Only dirty items write to their nodes. Adds and removes have already changed the node
      // tree, so for those Save only clears the flag.
      foreach (FilterParameterItem item in Items)
      {
        if (item.IsDirty)
        {
          item.Save();
        }
      }

      AddRemoveOccured = false;
      RaiseIsDirtyChanged();
    }

    protected virtual void AddFilter(object o)
    {
      // The node is added and the item created inside one transaction on Node, and EndUpdate is
      // the last step in the block.
      using (OsTrans transaction = new OsTrans(Node))
      {
        IPropertiesNode filter = Node.Nodes.AddNew();
        filter.SetDefaultName(FilterType);
        // The new node gets defaultId with string type metadata. The item constructor reads that
        // ID back as both its current and original value, so the new item itself is clean and only
        // AddRemoveOccured marks the change.
        filter.SetValue("ID", defaultId).SetMetaDataValue("Type", typeof(string).FullName);
        FilterParameterItem item = new FilterParameterItem(filter, "NewParameter");
        item.IsDirtyChanged += OnItemIsDirtyChanged;
        Items.Add(item);
        transaction.EndUpdate();
      }

      AddRemoveOccured = true;
      RaiseIsDirtyChanged();
    }

    [NotNull]
    protected virtual ObservableCollection<FilterParameterItem> InitializeItems()
    {
      var filterParameters = new ObservableCollection<FilterParameterItem>();
      foreach (IPropertiesNode filter in Node.Nodes)
      {
        FilterParameterItem item = new FilterParameterItem(filter);
        item.IsDirtyChanged += OnItemIsDirtyChanged;
        filterParameters.Add(item);
      }

      return filterParameters;
    }

    private void OnItemIsDirtyChanged(object sender, EventArgs e)
    {
      RaiseIsDirtyChanged();
    }

    private void RemoveItem(object o)
    {
      // With no selection the command does nothing.
      if (SelectedItem == null)
      {
        return;
      }

      FilterParameterItem itemToRemove = SelectedItem;
      FilterParameterItem itemToSelect = null;
      using (OsTrans transaction = new OsTrans(Node))
      {
        // The previous neighbour becomes the new selection. For example, removing the item at
        // index 2 selects index 1. Removing the first item (index 0) picks no replacement, so
        // SelectedItem is left unchanged.
        int index = Items.IndexOf(itemToRemove);
        if (index > 0)
        {
          itemToSelect = Items[index - 1];
        }

        Items.Remove(itemToRemove);
        // The item leaves both the collection and the node tree inside the same transaction.
        itemToRemove.Node.Remove();
        transaction.EndUpdate();
      }

      if (itemToSelect != null)
      {
        SelectedItem = itemToSelect;
      }

      AddRemoveOccured = true;
      RaiseIsDirtyChanged();
    }
  }

  public class FilterParameterItem : NotifyPropertyChanged, ICanSave
  {
    private string configFileName;
    private string id;
    private string originalConfigFileName;
    private string originalID;

    public FilterParameterItem(IPropertiesNode node, string initialName = null)
    {
      Node = node;
      // A node without "ID" falls back to defaultId. That value is also the snapshot, so the
      // missing ID alone does not make the item dirty.
      if (node.ContainsProperty("ID"))
      {
        originalID = id = node.GetValue<string>("ID");
      }
      else
      {
        originalID = id = FilterParameterViewModel.defaultId;
      }

      if (node.ContainsProperty("ConfigFileName"))
      {
        // The property setter runs during construction, but no handler is attached yet, so its
        // events reach nobody.
        originalConfigFileName = ConfigFileName = node.GetValue<string>("ConfigFileName");
      }
      else
      {
        originalConfigFileName = ConfigFileName = null;
      }
    }

    public event EventHandler IsDirtyChanged;

    public string ConfigFileName
    {
      get
      {
        return configFileName;
      }

      set
      {
        if (configFileName == value)
        {
          return;
        }

        configFileName = value;
        FirePropertyChanged(() => ConfigFileName);
        FirePropertyChanged(() => ConfigFileNameIsDirty);
        RaiseIsDirtyChanged();
      }
    }

    public bool ConfigFileNameIsDirty
    {
      // Uses string equality, so null and an empty string differ. An original of null edited to ""
      // counts as dirty.
      get { return originalConfigFileName != configFileName; }
    }

    public string Id
    {
      get
      {
        return id;
      }

      set
      {
        if (id == value)
        {
          return;
        }

        id = value;
        FirePropertyChanged(() => Id);
        FirePropertyChanged(() => IdIsDirty);
        RaiseIsDirtyChanged();
      }
    }

    public bool IdIsDirty
    {
      get { return id != originalID; }
    }

    public virtual bool IsDirty
    {
      get
      {
        return IdIsDirty || ConfigFileNameIsDirty;
      }
    }

    public IPropertiesNode Node { get; private set; }

    public void RaiseIsDirtyChanged()
    {
      var temp = IsDirtyChanged;
      temp?.Invoke(this, EventArgs.Empty);
    }

    public virtual void Save()
    {
      if (IdIsDirty)
      {
        // The ID is written and then becomes the new snapshot.
        Node.SetValue("ID", Id);
        originalID = Id;
        FirePropertyChanged(() => IdIsDirty);
      }

      if (ConfigFileNameIsDirty)
      {
        // A null or empty name removes an existing property. If no property exists, the else
        // branch writes the value, even an empty or null one, and types it as string.
        if (string.IsNullOrEmpty(ConfigFileName) && Node.ContainsProperty("ConfigFileName"))
        {
          Node.GetProperty("ConfigFileName").Remove();
        }
        else
        {
          Node.SetValue("ConfigFileName", ConfigFileName);
          SetMetadata(Node.GetProperty("ConfigFileName"));
        }

        originalConfigFileName = ConfigFileName;
        // Save does not raise IsDirtyChanged itself. The owning view model raises it once after
        // saving all items.
        FirePropertyChanged(() => ConfigFileNameIsDirty);
      }
    }

    private void SetMetadata(IPropertyDescription propertyDescription)
    {
      propertyDescription.SetMetaDataValue("Type", typeof(string).FullName);
    }
  }
}
