using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Data;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Controls.TreeList;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;




namespace BelneVel.ProjectMerge.Utilities.Converters
{
    /// <summary>
    /// Converter that determines whether the merge tool entry of the context menu is enabled
    /// for the file of the selected <see cref="TreeNode" />.
    /// This is necessary, because the result depends on the data context of the <see cref="TreeNode" />.
    /// This cannot be done by usual binding.
    /// </summary>
    public class MergeContextMenuEnabledConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selectedTreeNode = value as TreeNode;
            if (selectedTreeNode == null)
            {
                return false;
            }

            var fileNode = selectedTreeNode.Tag as ArchiveFileNode;
            if (fileNode == null)
            {
                return false;
            }

            // A merge needs both the online and the offline file. A file present on only one side
            // disables the menu entry.
            if (fileNode.OnlineExternalFile == null || fileNode.OfflineExternalFile == null)
            {
                return false;
            }

            // Automatically added Extension files are never offered for merging. Only the offline
            // side's addition type is checked.
            if (fileNode.OfflineExternalFile.Manifest.AdditionType == ExternalFileAdditionType.Extension)
            {
                return false;
            }

            // Reads the Diff tool configuration on every conversion. The cast throws if the stored
            // configuration is of another type.
            var mergeComponentData = (ExternalToolConfiguration)fileNode.DeviceController.GetService<Syritia.Components.ISyritiaConfigurationService>().ReadConfiguration(
                "BelneVel.Diff");
            if (mergeComponentData == null)
            {
                return false;
            }

            // The extension includes the dot, for example ".src" from "prog.src". An online name
            // without an extension yields an empty string.
            var selectedFileExtension = Path.GetExtension(fileNode.OnlineExternalFile.DisplayName);

            // The same filter as MergeToolContextMenueItemsConverter. The two must stay in sync so
            // an enabled entry always has submenu items.
            if (!mergeComponentData.ExternalTools.Any(c => c.IsActive && c.ExternalToolType == ExternalToolType.Merge && ExternalToolHelper.ContainsExtension(c.Extension, selectedFileExtension)))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
