/*
 * Base class for commands that launch an external tool on one or two files. It works out which
 * files those are, preferring paths passed in an ExternalToolParameter over the current UI
 * selection. A subclass first calls ParseCommandParameter, then GetSelectedFilePath, then
 * GetTargetFilePath, because the target lookup needs the selected path to tell the two picked
 * files apart. When the target is still unknown, the user is asked for it through a file dialog.
 * That dialog is filtered by the extensions configured on Tool.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using Microsoft.Win32;
using Syritia.Components;
using Syritia.UIFramework;
using System.Text;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Defines the external tool command.
    /// </summary>
    public abstract class ExternalToolCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalToolCommand"/> class.
        /// </summary>
        /// <param name="uiFramework">
        /// The ui framework.
        /// </param>
        /// <param name="tool">
        /// The tool.
        /// </param>
        protected ExternalToolCommand(IUIFramework2 uiFramework, ExternalTool tool)
        {
            UiFramework = uiFramework;
            Tool = tool;
        }

        /// <summary>
        /// Gets the tool.
        /// </summary>
        protected ExternalTool Tool { get; private set; }

        /// <summary>
        /// Gets the ui framework.
        /// </summary>
        protected IUIFramework2 UiFramework { get; private set; }

        /// <summary>
        /// Parses the external tool parameter.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// An <see cref="ExternalToolParameter"/>.
        /// </returns>
        protected static ExternalToolParameter ParseCommandParameter(object[] parameters)
        {
            // Returns early for an empty array, but the array itself must not be null, because
            // Any() throws on null.
            if (!parameters.Any())
            {
                return null;
            }

            // Parameters may be a mix of types, so this takes the first ExternalToolParameter and
            // returns null when there is none.
            return parameters.OfType<ExternalToolParameter>().FirstOrDefault();
        }

        protected string GetTargetFilePath(ExternalToolParameter toolParameter, string selectedFilePath)
        {
            // An explicit comparison path takes priority and skips both the UI selection and the
            // dialog.
            if (toolParameter?.ComparisonPath != null)
            {
                return toolParameter.ComparisonPath;
            }

            // A null result from the helper is treated as an empty selection, so the count becomes
            // 0 and the dialog is shown.
            var selectedFiles = ExternalToolsCommandHelper.GetSelectedFiles<FileInfo>(UiFramework) ?? new FileInfo[0];
            if (selectedFiles.Count == 2)
            {
                // With two files selected, the target is the one whose full path differs from
                // selectedFilePath. For example, if A and B are selected and selectedFilePath is
                // A, the result is B.
                return selectedFiles.Select(f => f.FullName).FirstOrDefault(f => f != selectedFilePath);
            }

            // With zero or one file selected there is no second file to use, so the user picks
            // one.
            if (selectedFiles.Count < 2)
            {
                return SelectTargetFilePathDialog();
            }

            // With three or more files selected the target is ambiguous, and the method returns
            // null.
            return null;
        }

        protected string GetSelectedFilePath(ExternalToolParameter toolParameter)
        {
            // A path passed as a parameter wins over the current selection.
            if (toolParameter?.OriginalPath != null)
            {
                return toolParameter.OriginalPath;
            }
            
            var selectedFile = ExternalToolsCommandHelper.GetSelectedFile<FileInfo>(UiFramework);
            if (selectedFile != null)
            {
                return selectedFile.FullName;
            }

            return null;
        }

        protected string SelectTargetFilePathDialog()
        {
            var openFileDialog = new OpenFileDialog();
            var sb = new StringBuilder();
            // Tool.Extension is a comma-separated list. For example, ".src, .dat" becomes the
            // filter "src (*.src)|*.src|dat (*.dat)|*.dat|All files (*.*)|*.*".
            var extensions = Tool.Extension.Split(',');
            foreach (var extension in extensions)
            {
                var trimmedExtension = extension.Trim(' ');
                sb.Append($"{trimmedExtension.TrimStart('.')} (*{trimmedExtension})|*{trimmedExtension}|");
            }

            // The default extension is the first raw entry, taken before trimming.
            openFileDialog.DefaultExt = extensions[0];
            openFileDialog.Filter = $"{sb}All files (*.*)|*.*";

            // Only an explicit false (the user cancelled) returns null.
            if (openFileDialog.ShowDialog() == false)
            {
                return null;
            }

            return openFileDialog.FileName.Trim();
        }
    }
}
