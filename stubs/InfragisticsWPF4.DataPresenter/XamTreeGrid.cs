// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>A grid showing its data source as a tree of records; each field layout describes the columns.</summary>
    public partial class XamTreeGrid : Control
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            nameof(DataSource), typeof(IEnumerable), typeof(XamTreeGrid), new PropertyMetadata(null));

        public XamTreeGrid()
        {
            this.FieldLayouts.Add(new FieldLayout());
        }

        public event EventHandler<FieldLayoutInitializedEventArgs> FieldLayoutInitialized;

        public event EventHandler<CellsInViewChangedEventArgs> CellsInViewChanged;

        public event EventHandler<RecordFilterDropDownPopulatingEventArgs> RecordFilterDropDownPopulating;

        public event EventHandler<RecordFilterDropDownPopulatedEventArgs> RecordFilterDropDownPopulated;

        public IEnumerable DataSource
        {
            get => (IEnumerable)this.GetValue(DataSourceProperty);
            set => this.SetValue(DataSourceProperty, value);
        }

        /// <summary>The layouts of the records; the first one is the default layout.</summary>
        public FieldLayoutCollection FieldLayouts { get; } = new FieldLayoutCollection();

        public FieldLayout DefaultFieldLayout => this.FieldLayouts[0];

        public FieldSettings FieldSettings { get; set; } = new FieldSettings();

        public TreeViewSettings ViewSettings { get; set; } = new TreeViewSettings();

        public IScrollInfo ScrollInfo { get; } = new ScrollContentPresenter();

        /// <summary>Raised before a cell enters edit mode; a handler may cancel it.</summary>
        protected virtual void OnEditModeStarting(EditModeStartingEventArgs args)
        {
        }

        protected virtual void OnFieldLayoutInitialized(FieldLayoutInitializedEventArgs args) => this.FieldLayoutInitialized?.Invoke(this, args);

        protected virtual void OnCellsInViewChanged(CellsInViewChangedEventArgs args) => this.CellsInViewChanged?.Invoke(this, args);

        protected virtual void OnRecordFilterDropDownPopulating(RecordFilterDropDownPopulatingEventArgs args) => this.RecordFilterDropDownPopulating?.Invoke(this, args);

        protected virtual void OnRecordFilterDropDownPopulated(RecordFilterDropDownPopulatedEventArgs args) => this.RecordFilterDropDownPopulated?.Invoke(this, args);

        /// <summary>The row that has the focus.</summary>
        public Record ActiveRecord { get; set; }

        /// <summary>Customizations of the given kinds made by the user so far.</summary>
        public CustomizationType Customizations { get; private set; }

        /// <summary>Resets the user customizations of the given kinds.</summary>
        public void ClearCustomizations(CustomizationType customizations)
        {
            Customizations &= ~customizations;
        }
    }
}
