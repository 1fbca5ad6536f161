using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.Atoms.Device;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using System.IO;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Controls.TreeList;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.Execution;
using System.Diagnostics.CodeAnalysis;
using Syritia.ObjectStore;
using BelneVel.Diff.MergeTools.Views;
using BelneVel.CoreUtil.IO;
using BelneVel.ProjectMerge.Utilities.Commands;

namespace BelneVel.ProjectMerge.Utilities.Converters
{
    /// <summary>
    /// Converter class for <see cref="MenuItem.Items"/> of the context menu 
    /// This is necessary, because <see cref="MenuItem.Items"/> of the node has to be bind to the data context of the <see cref="TreeNode" />
    /// which is dependent on the data context.
    /// This cannot be done by usual binding.
    /// </summary>
    public class MergeToolContextMenueItemsConverter : IValueConverter
    {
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
                // Returning null rather than an empty list leaves the submenu without items for
                // every case that is not mergeable.
                return null;
            }

            var fileNode = selectedTreeNode.Tag as ArchiveFileNode;
            if (fileNode == null)
            {
                return null;
            }

            if (fileNode.OnlineExternalFile == null || fileNode.OfflineExternalFile == null)
            {
                return null;
            }

            if (fileNode.OfflineExternalFile.Manifest.AdditionType == ExternalFileAdditionType.Extension)
            {
                return null;
            }

            // The object store is fetched here and handed to each command, which uses it when the
            // merge is started.
            var menueItems = new List<MenuItem>();
            var service = fileNode.DeviceController.GetService<Syritia.Components.ISyritiaConfigurationService>();
            var objectStore = fileNode.DeviceController.GetService<IObjectStore>();
            var mergeComponentData = (ExternalToolConfiguration)service.ReadConfiguration("BelneVel.Diff");
            if (mergeComponentData == null)
            {
                return null;
            }            
            var selectedFileExtension = Path.GetExtension(fileNode.OnlineExternalFile.DisplayName);

            // Each active merge tool whose extension list contains the file's extension becomes
            // one menu item. When none match, an empty list is returned rather than null.
            foreach (var mergeTool in mergeComponentData.ExternalTools.Where(c => c.IsActive && c.ExternalToolType == ExternalToolType.Merge && ExternalToolHelper.ContainsExtension(c.Extension, selectedFileExtension)))
            {
                menueItems.Add(new MenuItem()
                {
                    Header = mergeTool.DisplayName,
                    Command = new ExecuteMergeToolCommand(mergeTool, fileNode, objectStore),
                });
            }

            return menueItems;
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
    }
}
