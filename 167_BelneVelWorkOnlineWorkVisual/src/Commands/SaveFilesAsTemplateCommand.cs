/*
 * Saves the files selected in the repository tree as a user template file. GetTemplateInfo takes
 * the template name from the tree node last clicked and the file list from all selected
 * existing-file nodes. OnExecute turns each file into a File element holding its source as CDATA,
 * wraps them in Templates/Template XML and saves it under a name that is unused in the user
 * template directory. A file whose base name equals the template name is stored as $Name$, and so
 * is the name in its KRL definition line. Any failure is logged and shown in a message box.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using Syritia.Components;
    using CoreUtil.Logging;
    using CoreUtil.Windows;
    using Templates;
    using WorkOnline.Contracts;
    using WorkOnline.ViewModel;
    using JetBrains.Annotations;
    using System.Collections.Generic;
    using BelneVel.CoreUtil.IO;
    using BelneVel.Krl2;
    using AFApplicationCore;

    /// <summary>
    /// The `<see cref="SaveFilesAsTemplateCommand" />`
    /// class can be used to save the selected set of KRL files as a <see cref="BelneVel.Templates.ITemplate" />.
    /// When the command is executed by the user,
    /// all selected <see cref="BelneVel.WorkOnline.ViewModel.ExistingFileViewModel" /> are stored as a
    /// template in the user template directory.
    /// </summary>
    public class SaveFilesAsTemplateCommand : TreeNodeCommand
    {
        /// <summary>
        /// Initializes a new instance of the `<see cref="SaveFilesAsTemplateCommand" />` class.
        /// </summary>
        /// <param name="component">The `<see cref="WorkOnlineWorkVisualComponent" />` instance that owns this command.</param>
        public SaveFilesAsTemplateCommand(WorkOnlineWorkVisualComponent component)
            : base(component)
        {
            this.OriginalName = "BelneVel.SaveAsTemplate";
        }
        /// <summary>
        /// Returns null, which makes OnExecute do nothing, unless the last click target is a
        /// FrameworkElement bound to an ExistingFileViewModel; the template name is its display
        /// name without extension, for example "Main.src" becomes "Main".
        /// </summary>
        [CanBeNull]
        private TemplateInfo GetTemplateInfo()
        {
            var fe = RepositoryTree.LastClickTarget as System.Windows.FrameworkElement;
            if (fe == null)
            {
                return null;
            }
            var selectedItem = fe.DataContext as ExistingFileViewModel;
            if (selectedItem == null)
            {
                return null;
            }

            return new TemplateInfo
                   {
                       TemplateName =
                           (Path.GetFileNameWithoutExtension(selectedItem.DisplayName) ?? "Template"),
                       LeadingFile = selectedItem.File,
                       Files =
                           RepositoryTree.SelectedNodes.OfType<ExistingFileViewModel>().Select(f => f.File).ToList()
                   };
        }

        /// <summary>
        /// Carries the values gathered by GetTemplateInfo to OnExecute.
        /// </summary>
        private class TemplateInfo
        {
            public IList<IFile> Files { get; set; }
            public IFile LeadingFile { get; set; }
            public string TemplateName { get; set; }
        }

        #region overrides

        /// <summary>
        /// Returns Visible rather than Enabled when at least one existing-file node is selected,
        /// and Hidden otherwise.
        /// </summary>
        protected override CommandStates GetCommandStateOverride(
            [CanBeNull] object context,
            [CanBeNull] params object[] parameters)
        {
            if (RepositoryTree.SelectedNodes.OfType<ExistingFileViewModel>().ToList().Count > 0)
            {
                return CommandStates.Visible;
            }

            return CommandStates.Hidden;
        }

        /// <summary>
        /// Executes this <see cref="Command" /> instance.
        /// </summary>
        /// <param name="context">The context in which this <see cref="Command" /> should be executed.</param>
        /// <param name="parameters">A list of arguments specific to this <see cref="Command" /> instance.</param>
        protected override void OnExecute(
            [CanBeNull] object context,
            [CanBeNull][ItemNotNull] params object[] parameters)
        {
            try
            {
                TemplateInfo templateInfo = this.GetTemplateInfo();
                if (templateInfo == null)
                {
                    return;
                }

                XElement templateElement = new XElement(
                    "Template",
                    new XAttribute("DisplayName", templateInfo.TemplateName));

                foreach (IFile file in templateInfo.Files)
                {
                    string fileName = Path.GetFileNameWithoutExtension(file.Name);

                    // The match ignores case, so with template "Main" a file "MAIN.dat" gets the
                    // name "$Name$" while keeping its ".dat" extension.
                    if (string.Equals(
                            fileName,
                            templateInfo.TemplateName,
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        fileName = "$Name$";
                    }

                    // A file such as ".dat" has an empty base name and is left out of the
                    // template.
                    if (string.IsNullOrEmpty(fileName))
                    {
                        continue;
                    }

                    var fileElement = CreateFileElement(file, fileName);

                    templateElement.Add(fileElement);
                }

                XElement rootElement = new XElement("Templates", templateElement);

                string path = ComputeTemplatePath(templateInfo.TemplateName);

                rootElement.Save(path);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                var message = Properties.Resources.ErrorWhileCreatingTemplate + Environment.NewLine + Environment.NewLine + ex.Message;

                System.Windows.MessageBox.Show(message, TheApplication.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Creates the user template directory if missing, collects the base names of existing
        /// .template files in a case-insensitive set, and appends the unique name with the
        /// ".template" extension.
        /// </summary>
        private static string ComputeTemplatePath(string templateName)
        {
            string templatePath = BelneVel.Templates.TemplatePaths.UserTemplates;
            if (!Directory.Exists(templatePath))
            {
                Directory.CreateDirectory(templatePath);
            }
            string templateNamePath = GetUniqueName(
                new HashSet<string>(
                    Directory.GetFiles(templatePath, "*.template").Select(Path.GetFileNameWithoutExtension),
                    StringComparer.OrdinalIgnoreCase),
                templateName);

            return Path.Combine(templatePath, string.Format("{0}.template", templateNamePath));
        }

        private static XElement CreateFileElement(IFile file, string fileName)
        {
            string extension = Path.GetExtension(file.Name) ?? string.Empty;

            XElement element = new XElement(
                "File",
                new XAttribute("Name", fileName),
                new XAttribute("Extension", extension));

            string source;
            Encoding encoding;

            using (Stream stream = file.OpenRead())
            {
                // ReadAll decodes the stream with its detected encoding, and the decoded text is
                // what ends up in the CDATA section.
                source = EncodedStreamReader.ReadAll(stream, out encoding);
            }

            // Only for the placeholder file, the Name group of the first DefLine match is replaced
            // in place: the group's characters are removed at its index and "$Name$" is inserted
            // there, so a four-character name at index 4 becomes "$Name$" at index 4.
            if (fileName.Equals("$Name$"))
            {
                var match = KrlRegex.DefLine.Match(source);

                if (match.Success)
                {
                    var name = match.Groups["Name"];

                    source = source.Remove(name.Index, name.Length);
                    source = source.Insert(name.Index, "$Name$");
                }
            }

            element.Add(new XCData(source));

            return element;
        }

        /// <summary>
        /// Returns the preferred name if it is free, otherwise appends 1, 2 and so on; for example,
        /// with "Main" and "Main1" taken the result is "Main2". Case handling depends on the
        /// collection passed in, which ComputeTemplatePath makes case-insensitive.
        /// </summary>
        private static string GetUniqueName(ICollection<string> existingNames, string preferredPath)
        {
            if (!existingNames.Contains(preferredPath))
            {
                return preferredPath;
            }

            int id = 1;

            while (true)
            {
                var testName = string.Format("{0}{1}", preferredPath, id);

                if (!existingNames.Contains(testName))
                {
                    return testName;
                }

                ++id;
            }
        }

        #endregion
    }
}
