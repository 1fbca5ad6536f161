/*
 * Status property editor that hands its whole lifecycle to an embedded combo-box editor, passing
 * Load and Close through unchanged.
 */
using System.Windows.Controls;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.Properties;
using LanviTix.Properties.Editors;

namespace LanviTix.Programming.PropertyEditor.Editors
{
    public partial class StatusItemEditor: UserControl, IPropertyItemEditor
    {
        public StatusItemEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Multiple selections are reported as supported, and the inner editor receives the same
        /// property item with all its selected objects.
        /// </summary>
        public bool MultiSelectionSupport => true;

        public void Load(IPropertyItem propertyItem)
        {
            comboBoxItemEditor.Load(propertyItem);
        }

        public void Close()
        {
            comboBoxItemEditor.Close();
        }
    }
}
