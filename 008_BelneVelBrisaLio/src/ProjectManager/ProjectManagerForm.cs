/*
 * Runs a modal dialog with four tab pages (recent projects, a new project, a new project from a
 * template, opening a file), each tagged with the function it serves. ShowDialog with an initial
 * function clears the previous results, refills the recent list and selects the matching page
 * before the standard modal loop runs. OK, Enter or a double-click calls Accept, which reads the
 * current page's tag and derives FilePath from that page's controls. Only a non-empty path sets
 * DialogResult.OK and closes the dialog. New projects are always placed in the configured default
 * solution directory with the project extension.
 */
namespace BelneVel.BrisaLio.ProjectManager
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.ProjectTemplatesHandling;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts;
    using BelneVel.BrisaLio.Properties;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    /// <summary>
    /// The project manager dialog: recent projects, a new project, a new project from a template and opening a
    /// project file, each on its own page. The caller reads the chosen function and file after OK.
    /// </summary>
    public class ProjectManagerForm : Form
    {
        private readonly IProjectExplorerUtilitiesProvider utilitiesProvider;
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Each page's Tag holds its boxed ProjectManagerFunction, and both ShowDialog and Accept
        /// cast it back, so pages must only be added through AddPage.
        /// </summary>
        private readonly TabControl pages = new TabControl { Dock = DockStyle.Fill, Name = "pages" };
        private readonly ListBox listRecent = new ListBox { Dock = DockStyle.Fill, Name = "listRecent" };
        private readonly TextBox textBoxNewName = new TextBox { Dock = DockStyle.Top, Name = "textBoxNewName" };
        private readonly BrowseForFile browseOpen = new BrowseForFile { Dock = DockStyle.Fill, Name = "browseOpen" };
        private readonly BrowseForTemplate browseTemplate = new BrowseForTemplate { Dock = DockStyle.Fill, Name = "browseTemplate" };
        private readonly TextBox textBoxTemplateName = new TextBox { Dock = DockStyle.Bottom, Name = "textBoxTemplateName" };

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectManagerForm"/> class.
        /// </summary>
        public ProjectManagerForm(IProjectExplorerUtilitiesProvider utilitiesProvider, IProjectTemplatesManager projectTemplatesManager, IObjectStore objectStore)
        {
            this.utilitiesProvider = utilitiesProvider;
            this.ProjectTemplatesManager = projectTemplatesManager;
            this.objectStore = objectStore;

            this.Text = Resources.TxtCaptionProjectManager;
            this.Name = "ProjectManagerForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.Size = new System.Drawing.Size(640, 480);

            // Pages are added in this order, so Recent is the first tab and is shown when the
            // requested function matches no page on the first showing.
            this.AddPage(ProjectManagerFunction.Recent, this.listRecent);
            this.AddPage(ProjectManagerFunction.New, this.textBoxNewName);
            this.AddPage(ProjectManagerFunction.NewFromTemplate, this.browseTemplate, this.textBoxTemplateName);
            this.AddPage(ProjectManagerFunction.Open, this.browseOpen);
            this.browseTemplate.ProjectManagerParent = this;
            this.browseTemplate.ProjectTemplatesManager = projectTemplatesManager;
            // The extension is read once here, so the filter stays fixed for the form's lifetime.
            // A configured extension of .abc gives the filter *.abc.
            this.browseOpen.FilesFilter = "*" + this.SolutionExtension;
            this.listRecent.DoubleClick += (sender, e) => this.Accept();
            this.browseOpen.ListItemDoubleClicked += (sender, e) => this.Accept();

            // The OK button has no DialogResult of its own, so clicking it closes nothing unless
            // Accept finds a path.
            var buttonOk = new Button { Text = "OK", Name = "buttonOk", Dock = DockStyle.Right };
            var buttonCancel = new Button { Text = "Cancel", Name = "buttonCancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            buttonOk.Click += (sender, e) => this.Accept();
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonCancel);
            // The tab control is added before the bottom panel. Docking then fills only the space
            // the panel leaves, so the panel does not cover the tabs.
            this.Controls.Add(this.pages);
            this.Controls.Add(buttons);
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
        }

        /// <summary>Gets the function the user chose.</summary>
        public ProjectManagerFunction SelectedFunction { get; private set; }

        /// <summary>Gets the project file to open or create.</summary>
        public string FilePath { get; private set; }

        /// <summary>Gets the template a new project is made from.</summary>
        public ProjectTemplateDescription TemplateDescription { get; private set; }

        /// <summary>Gets the controller whose project is downloaded.</summary>
        public DeviceInfo SelectedDeviceInfo { get; set; }

        /// <summary>Gets the project to download from <see cref="SelectedDeviceInfo"/>.</summary>
        public ProjectInfo SelectedProjectInfo { get; set; }

        /// <summary>Gets the file extension of projects.</summary>
        internal string SolutionExtension => this.objectStore.Configuration.ProjectExtension;

        /// <summary>Gets the templates offered for new projects.</summary>
        internal IProjectTemplatesManager ProjectTemplatesManager { get; }

        /// <summary>Gets the common resources that name the templates.</summary>
        internal ICommonResourceService2 CommonResources => CommonResourceService.Current;

        /// <summary>
        /// Shows the dialog on the page of <paramref name="initialFunction"/>.
        /// </summary>
        public DialogResult ShowDialog(ProjectManagerFunction initialFunction, IWin32Window owner)
        {
            // Clearing these stops a reused form from returning the previous showing's choice;
            // SelectedFunction is not cleared here because Accept always overwrites it.
            this.FilePath = null;
            this.TemplateDescription = null;
            this.listRecent.Items.Clear();
            // Paths whose files no longer exist are left out. The items stay strings, which is
            // what Accept's cast to string expects.
            this.listRecent.Items.AddRange(this.utilitiesProvider.RecentFiles.Where(File.Exists).Cast<object>().ToArray());
            this.browseOpen.StartupDirectory = this.objectStore.Configuration.DefaultSolutionDirectory;
            // If no page carries the function, the tab that was selected before stays selected.
            TabPage page = this.pages.TabPages.Cast<TabPage>().FirstOrDefault(p => (ProjectManagerFunction)p.Tag == initialFunction);
            if (page != null)
            {
                this.pages.SelectedTab = page;
            }

            return this.ShowDialog(owner);
        }

        private void AddPage(ProjectManagerFunction function, params Control[] controls)
        {
            // The tab caption is the enum name itself, for example New.
            var page = new TabPage(function.ToString()) { Tag = function, Name = function.ToString() };
            page.Controls.AddRange(controls);
            this.pages.TabPages.Add(page);
        }

        private string NewProjectPath(string name)
        {
            // A blank name gives null, which keeps the dialog open. A name such as " Plant1.txt "
            // is trimmed, placed in the default directory and given the project extension in place
            // of .txt. A rooted name makes Path.Combine ignore the directory.
            return string.IsNullOrWhiteSpace(name)
                ? null
                : Path.ChangeExtension(Path.Combine(this.objectStore.Configuration.DefaultSolutionDirectory, name.Trim()), this.SolutionExtension);
        }

        private void Accept()
        {
            // This is stored even when no path results and the dialog stays open.
            this.SelectedFunction = (ProjectManagerFunction)this.pages.SelectedTab.Tag;
            switch (this.SelectedFunction)
            {
                case ProjectManagerFunction.Recent:
                    // With nothing selected the cast gives null.
                    this.FilePath = this.listRecent.SelectedItem as string;
                    break;
                case ProjectManagerFunction.New:
                    this.FilePath = this.NewProjectPath(this.textBoxNewName.Text);
                    break;
                case ProjectManagerFunction.NewFromTemplate:
                    this.TemplateDescription = this.browseTemplate.SelectedProjectTemplate;
                    // A template is required. Without a template, or with a blank name, FilePath
                    // is null, but TemplateDescription keeps the selected template.
                    this.FilePath = this.TemplateDescription == null ? null : this.NewProjectPath(this.textBoxTemplateName.Text);
                    break;
                case ProjectManagerFunction.Open:
                    // A selection that is not a FileInfo, or no selection, yields null.
                    this.FilePath = (this.browseOpen.SelectedFilePath as FileInfo)?.FullName;
                    break;
            }

            // Nothing chosen keeps the dialog open.
            if (string.IsNullOrEmpty(this.FilePath))
            {
                return;
            }

            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
