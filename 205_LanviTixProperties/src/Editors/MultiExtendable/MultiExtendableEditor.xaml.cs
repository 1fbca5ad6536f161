/*
 * Shows one property as a label plus a main editor and an optional additional editor side by side.
 * Load first reads the configuration from the first selected object's metadata into the handler
 * and the column widths. It then gets the editor type from DefaultEditorSelector through a
 * MultiExtendablePropertyDescriptor, clears MainGrid, places the label in the outer Grid and hands
 * over to MultiExtendingEditorHandler. The handler calls back into SetEditor for every control it
 * creates and records them in Editor and AdditionalEditor, so Close can reach them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LanviTix.Properties.Selectors;

namespace LanviTix.Properties.Editors.MultiExtendable
{
    /// <summary>
    /// Interaction logic for MultiExtendableEditor.xaml
    /// </summary>
    public partial class MultiExtendableEditor : UserControl, IPropertyItemEditor
    {
        #region Fields

        /// <summary>
        /// One label instance lives as long as the control does; each Load only updates its
        /// PropertyItem.
        /// </summary>
        private readonly LabeledEditorItem label = new LabeledEditorItem();

        #endregion


        #region Constructor

        public MultiExtendableEditor()
        {
            InitializeComponent();
            // SetConfiguration reads Handler.Configuration without a null check, so Handler must
            // be non-null whenever Load runs.
            Handler = new MultiExtendingEditorHandler(this);
            // The outer Grid has one star column, so the label's width is the full grid width.
            Grid.SizeChanged +=
                (_, _) => { label.Width = Grid.ColumnDefinitions[0].ActualWidth; };
        }

        #endregion


        #region Properties

        /// <summary>
        /// Do not use multi edit
        /// </summary>
        public bool MultiSelectionSupport => false;
        public IPropertyItemEditor AdditionalEditor { get; set; }

        public IPropertyItemEditor Editor { get; set; }

        internal IMultiExtendingEditorHandler Handler { get; set; }

        #endregion

        #region IPropertyGridItemEditor region
        
        public void Load(IPropertyItem propertyItem)
        {
            // Runs before the handler so that the column indexes, type lists and widths it uses
            // come from this item's metadata; SelectedObjects must have at least one entry.
            SetConfiguration(propertyItem);

            var editorType = this.GetEditorType(propertyItem);

            // reset MainGrid for new load
            MainGrid.Children.Clear();

            // first set the label for this MultiExtendableEditor
            this.SetLabel(propertyItem);
            this.Handler?.HandleEditors(editorType, propertyItem);
        }

        public void Close()
        {
            Editor?.Close();
            AdditionalEditor?.Close();
        }

        #endregion


        #region Helper Methods

        public void SetEditor(UIElement propertyEditor, int columnIndex)
        {
            // Grid is qualified with its namespace because inside this control the name Grid
            // refers to the outer grid element, not the WPF type.
            System.Windows.Controls.Grid.SetColumn(propertyEditor, columnIndex);
            System.Windows.Controls.Grid.SetRow(propertyEditor, 0);
            // Adding only when absent means a control already in MainGrid is moved to the new
            // column instead of being added twice.
            if (!MainGrid.Children.Contains(propertyEditor))
                MainGrid.Children.Add(propertyEditor);
        }

        private Type GetEditorType(IPropertyItem propertyItem)
        {
            var defaultEditorSelector = new DefaultEditorSelector();
            // When the item was marked for this editor, the descriptor reports the stored original
            // editor type, so the selector returns the wrapped editor rather than this control
            // again.
            var propertyDescriptor = new MultiExtendablePropertyDescriptor(propertyItem);
            return defaultEditorSelector.GetEditorType(null, propertyDescriptor);
        }

        private void SetConfiguration(IPropertyItem propertyItem)
        {
            // A missing key keeps the previous configuration, while a present key whose value is
            // not a MultiExtendableEditorConfiguration sets it to null through the as cast.
            Handler.Configuration =
                propertyItem.SelectedObjects[0].Metadata
                            .TryGetValue(Extensions.PropertyDescriptorExtensions.MultiExtendableEditorConfigurationKey, out var config)
                    ? config as MultiExtendableEditorConfiguration
                    : Handler.Configuration;
            // Without ColumnDefinitions the MainGrid widths stay as they are; when present, the
            // widths always go to columns 1 and 2, whatever column indexes the configuration
            // names.
            if (Handler?.Configuration?.ColumnDefinitions == null) return;
            MainGrid.ColumnDefinitions[1].Width = Handler.Configuration.ColumnDefinitions.EditorColumnWidth;
            MainGrid.ColumnDefinitions[2].Width = Handler.Configuration.ColumnDefinitions.AdditionalEditorColumnWidth;
        }

        private void SetLabel(IPropertyItem propertyItem)
        {
            System.Windows.Controls.Grid.SetColumn(label, 0);
            System.Windows.Controls.Grid.SetRow(label, 0);
            // The label sits in the outer Grid, not in MainGrid, so the Clear in Load does not
            // remove it and it is added only once.
            if (!Grid.Children.Contains(label))
                Grid.Children.Add(label);
            label.PropertyItem = propertyItem;
        }

        #endregion
    }
}
