/*
 * Backs the save-as dialog, in which the user checks controller nodes grouped under cells. The
 * dialog works on the loaded ConfigurationContainer passed in, not on a new one. Cells feed a
 * filtered, sorted default collection view; the filter text, controller type and version filter
 * are exposed as properties, alongside a filter command built from this view model and an
 * ICellsFilterExecutor. Handlers attached to each cell turn CheckedCount changes into
 * CheckedCellsCount notifications. Save needs at least one checked controller, every checked
 * controller's source must be currently available, and there must be no validation errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Common.ViewModel;
using BelneVel.Controls.Properties;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisualCommonUI.TreeList;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.SaveAsDialog
{
  public class SaveAsDialogViewModel : DialogViewModelBase, ISaveAsDialogViewModel
  {
    private readonly ICollectionView cellsCollectionView;
    private string controllerTypeFilter;
    private bool filterIsUsed;
    private string filterText;
    private string versionFilter;
    private string versionText;

    public SaveAsDialogViewModel(
        [NotNull] IEnumerable<string> existingDisplayNames,
        ConfigurationContainer loadedConfigurationContainer,
        [NotNull] ITraceConfigurationServiceProvider serviceProvider)
        : base(existingDisplayNames, serviceProvider, false)
    {
      this.ConfigurationContainer = loadedConfigurationContainer;

      this.Cells = new ObservableCollection<CellNode>();
      // The handler is subscribed before any cell is added, so every cell added later gets its
      // PropertyChanged handler.
      this.Cells.CollectionChanged += OnCellsCollectionChanged;

      this.ControllerTypes = new ObservableCollection<string>();
      this.Versions = new ObservableCollection<string>();

      // Controls bound directly to Cells use this default view, so the filter set here applies to
      // the displayed list. Items that are not a CellNode, or whose IsVisible is false, are
      // hidden.
      this.cellsCollectionView = CollectionViewSource.GetDefaultView(this.Cells);
      this.cellsCollectionView.Filter = item =>
      {
        var cell = item as CellNode;
        return cell != null && cell.IsVisible;
      };

      Dictionary<string, ListSortDirection> sortDescriptions = CollectionViewHelper.CreateConfigurationSourceSortDescriptions();
      CollectionViewHelper.AddSortingToCollectionView(this.Cells, sortDescriptions);

      this.SaveButtonCommand = new RelayCommand(SaveButtonClick, CanSaveButtonClick);
      this.CancelButtonCommand = new RelayCommand(CancelButtonClick);

      var cellsFilterExecutor = serviceProvider.GetService<ICellsFilterExecutor>();
      this.FilterChangedCommand = new SaveAsDialogFilterChangedCommand(this, cellsFilterExecutor);
    }

    public RelayCommand CancelButtonCommand { get; set; }

    /// <summary>
    /// Dynamisch gebildete Sicht auf die Zellen-Knoten
    /// </summary>
    public ObservableCollection<CellNode> Cells { get; private set; }

    public RelayCommand SaveButtonCommand { get; set; }

    /// <summary>
    /// Wenn eine Zelle, Version oder ein Controllertyp als Filter gesetzt wird.
    /// </summary>
    public bool FilterIsUsed
    {
      get { return this.filterIsUsed; }
      set
      {
        // PropertyChanged is raised only on a real change, so bindings are not notified when the
        // same value is assigned again; the other filter setters follow the same pattern.
        if (this.filterIsUsed != value)
        {
          this.filterIsUsed = value;
          this.FirePropertyChanged(() => this.FilterIsUsed);
        }
      }
    }

    public string FilterText
    {
      get { return this.filterText; }
      set
      {
        if (this.filterText != value)
        {
          this.filterText = value;
          this.FirePropertyChanged(() => this.FilterText);
        }
      }
    }

    public string LocalizedShowAllText
    {
      get { return Properties.Resources.All; }
    }

    public string ControllerTypeFilter
    {
      get { return this.controllerTypeFilter; }
      set
      {
        if (this.controllerTypeFilter != value)
        {
          this.controllerTypeFilter = value;
          this.FirePropertyChanged(() => this.ControllerTypeFilter);
        }
      }
    }

    public ObservableCollection<string> Versions { get; private set; }

    public string VersionFilter
    {
      get { return this.versionFilter; }
      set
      {
        if (this.versionFilter != value)
        {
          this.versionFilter = value;
          this.FirePropertyChanged(() => this.VersionFilter);
        }
      }
    }

    public string VersionText
    {
      get { return this.versionText; }
      set
      {
        if (this.versionText != value)
        {
          this.versionText = value;
          this.FirePropertyChanged(() => this.VersionText);
        }
      }
    }

    public ICommand FilterChangedCommand { get; private set; }

    /// <summary>
    /// Dynamisch gebildete Sicht auf die Controllertypen, welche bei den gewählten Zellen verfügbar sind.
    /// </summary>
    public ObservableCollection<string> ControllerTypes { get; private set; }

    public ICollectionView CellsCollectionView
    {
      get { return this.cellsCollectionView; }
    }

    /// <summary>
    /// The count is computed on every read by summing the cells' CheckedCount, for example 2 and 3
    /// give 5. Because no field backs it, OnCellsNodeChanged has to raise its change notification.
    /// </summary>
    public int CheckedCellsCount
    {
      get
      {
        return this.Cells.Sum(cell => cell.CheckedCount);
      }
    }

    private void CancelButtonClick(object obj)
    {
      DialogResult = DialogResult.Cancel;
    }

    private bool CanSaveButtonClick(object obj)
    {
      // Only checked nodes that are ControllerNode count. Example: two checked controllers, one
      // with an unavailable source, make All false and disable Save even though the other source
      // is available.
      List<ControllerNode> checkedDevices = this.Cells.SelectMany(x => x.CheckableChildren)
                                              .Where(c => c.IsChecked == true)
                                              .OfType<ControllerNode>().ToList();

      return checkedDevices.Any() && checkedDevices.All(controllerNode => controllerNode.ConfigurationSource.IsCurrentlyAvailable) && HasValidationErrors == false;
    }

    private void OnCellsCollectionChanged(object cells, NotifyCollectionChangedEventArgs e)
    {
      // Removed or replaced cells are unsubscribed and added ones are subscribed; each item list
      // is null for actions that carry no items of that kind.
      if (e.OldItems != null)
      {
        foreach (CellNode item in e.OldItems.OfType<CellNode>())
        {
          item.PropertyChanged -= this.OnCellsNodeChanged;
        }
      }

      if (e.NewItems != null)
      {
        foreach (CellNode item in e.NewItems.OfType<CellNode>())
        {
          item.PropertyChanged += this.OnCellsNodeChanged;
        }
      }
    }

    private void OnCellsNodeChanged(object cells, PropertyChangedEventArgs e)
    {
      // The property name is compared as a literal string, so renaming CheckedCount on CellNode
      // would stop CheckedCellsCount updates without a compile error.
      if (e.PropertyName == "CheckedCount")
      {
        this.FirePropertyChanged(() => this.CheckedCellsCount);
      }
    }

    private void SaveButtonClick(object obj)
    {
      DialogResult = DialogResult.Save;
    }
  }
}
