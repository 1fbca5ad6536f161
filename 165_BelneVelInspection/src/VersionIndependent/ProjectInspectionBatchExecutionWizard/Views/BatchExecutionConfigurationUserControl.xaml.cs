/*
 * Drives a sample file tree that shows which folders and .wvs projects each search mode would pick
 * up. The constructor builds a fixed sample tree once and binds it to the example tree view. The
 * two selection handlers each choose a list of node names and pass it, with the tree's root, to
 * TreeViewSettings, which walks the whole tree and colors every node green or white. The search
 * mode combo box sets the lists for Default and Projects, while Expert mode defers to the example
 * list box through SetTreeView. Each handler ends by refreshing the tree view items so the
 * recolored nodes show.
 */
namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;

    using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;

    /// <summary>
    /// Interaction logic for BatchExecutionConfigurationUserControl.xaml.
    /// </summary>
    public partial class BatchExecutionConfigurationUserControl
    {
        /// <summary>
        /// Only receives the sample root from InitialTreeView, so the FirstOrDefault calls below
        /// return that root.
        /// </summary>
        private readonly ObservableCollection<FileStructure> treeViewExample;

        public BatchExecutionConfigurationUserControl()
        {
            // InitializeComponent must run first, because it creates the named controls, such as
            // the example tree view, that the constructor then uses.
            this.InitializeComponent();

            // Prepare Treeview Example
            this.treeViewExample = new ObservableCollection<FileStructure>
            {
                this.InitialTreeView()
            };

            // The tree view shows the same node objects that TreeViewSettings later recolors in
            // place, so switching modes needs no new collection.
            this.exampleTreeView.ItemsSource = this.treeViewExample;
        }

        /// <summary>
        /// Each branch compares the selected item's text with an enum name, so items are matched by
        /// their ToString value. Default highlights SubFolder1 and SubFolder2 with the project
        /// directly inside each. Projects highlights the root and its two direct projects. Any
        /// other mode uses a name that no node carries.
        /// </summary>
        private void OnSearchModeListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the sender is not a ComboBox, test becomes null, matches neither enum name and
            // falls to the last branch.
            var test = (sender as ComboBox)?.SelectedItem.ToString();

            if (test == SearchModeInformation.Default.ToString())
            {
                var searchPatterns = new System.Collections.Generic.List<string>
                {
                    "SubFolder1",
                    "SubFolder1_Project1.wvs",
                    "SubFolder2",
                    "SubFolder2_Project1.wvs",
                };
                this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());
            }
            else if (test == SearchModeInformation.Projects.ToString())
            {
                // Worked example: with this list, 3 of the 10 sample nodes (the root,
                // RootFolder_Project1 and RootFolder_Project2) turn green and the other 7 turn
                // white.
                var searchPatterns = new System.Collections.Generic.List<string>
                {
                    "root (C:\\root)",
                    "RootFolder_Project1.wvs",
                    "RootFolder_Project2.wvs"
                };

                this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());
            }
            else
            {
                // "Empty" is not the name of any sample node, so the whole tree is reset to white.
                // Expert mode lands here too, and its highlights come only from the example list.
                var searchPatterns = new System.Collections.Generic.List<string>
                {
                    "Empty"
                };

                this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());
            }

            // Colors change on existing node objects rather than in the bound collection, so the
            // items are refreshed to show the new colors.
            this.exampleTreeView.Items.Refresh();
        }

        /// <summary>
        /// Acts only while the search mode combo box shows Expert; in other modes the tree keeps
        /// the colors the mode handler set.
        /// </summary>
        private void OnExampleListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = this.searchModeCombobox;
            var currentSearchMode = comboBox.SelectedItem.ToString();

            if (currentSearchMode != SearchModeInformation.Expert.ToString())
            {
                return;
            }

            // With no selection or a sender that is not a ListBox, valueString is null and
            // SetTreeView falls to its default case, which clears every highlight.
            var valueString = (sender as ListBox)?.SelectedItem?.ToString();
            this.SetTreeView(valueString);

            this.exampleTreeView.Items.Refresh();
        }

        /// <summary>
        /// Builds the fixed ten-node sample: a root holding SubFolder1, SubFolder2 and two
        /// root-level projects, with SubFolder2 holding SubSubFolder and two projects. These names
        /// must match the strings in the highlight lists exactly, since matching uses plain string
        /// equality.
        /// </summary>
        private FileStructure InitialTreeView()
        {
            return new FileStructure("root (C:\\root)")
            {
                SubFiles = new ObservableCollection<FileStructure>
                {
                    new FileStructure("SubFolder1")
                    {
                        SubFiles = new ObservableCollection<FileStructure>
                        {
                            new FileStructure("SubFolder1_Project1.wvs")
                        }
                    },
                    new FileStructure("SubFolder2")
                    {
                        SubFiles = new ObservableCollection<FileStructure>
                        {
                            new FileStructure("SubSubFolder")
                            {
                                SubFiles = new ObservableCollection<FileStructure>
                                {
                                    new FileStructure("SubSubFolder_Project1.wvs"),
                                }
                            },
                            new FileStructure("SubFolder2_Project1.wvs"),
                            new FileStructure("SubFolder2_Project2.wvs"),
                        }
                    },
                    new FileStructure("RootFolder_Project1.wvs"),
                    new FileStructure("RootFolder_Project2.wvs"),
                }
            };
        }

        /// <summary>
        /// Maps each expert example pattern to the sample nodes it would match. The value must
        /// equal one of the case strings exactly; any other value, including null, highlights
        /// nothing.
        /// </summary>
        private void SetTreeView(string value)
        {
            System.Collections.Generic.List<string> searchPatterns;
            switch (value)
            {
                case "Empty wildcard text":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "root (C:\\root)",
                        "RootFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                case "*":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                        "SubFolder2",
                        "SubFolder2_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                case "SubFolder1":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                // Two calls are made, but each TreeViewSettings call repaints every node, so only
                // the second list decides the colors. SubSubFolder and its project end green, and
                // SubFolder1 ends white.
                case "SubFolder2\\*":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubSubFolder",
                        "SubSubFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                case "SubFolder$":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubSubFolder",
                        "SubSubFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                // As above, the second list replaces the first, so the final green set is
                // SubFolder1, SubSubFolder and the project inside each.
                case "SubSub|Folder1":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                        "SubSubFolder",
                        "SubSubFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                case "SubFolder2\\**":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder2",
                        "SubFolder2_Project1.wvs",
                        "SubFolder2_Project2.wvs",
                        "SubSubFolder",
                        "SubSubFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                case "SubFolder":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                        "SubFolder2",
                        "SubFolder2_Project1.wvs",
                        "SubFolder2_Project2.wvs",
                        "SubSubFolder",
                        "SubSubFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                // "**" lists all ten node names, so every node in the sample tree turns green.
                case "**":
                    searchPatterns = new System.Collections.Generic.List<string>
                    {
                        "root (C:\\root)",
                        "RootFolder_Project1.wvs",
                        "RootFolder_Project2.wvs",
                        "SubFolder1",
                        "SubFolder1_Project1.wvs",
                        "SubFolder2",
                        "SubFolder2_Project1.wvs",
                        "SubFolder2_Project2.wvs",
                        "SubSubFolder",
                        "SubSubFolder_Project1.wvs",
                    };
                    this.TreeViewSettings(searchPatterns, this.treeViewExample.FirstOrDefault());

                    break;
                default:
                    this.TreeViewSettings(new System.Collections.Generic.List<string>(), this.treeViewExample.FirstOrDefault());
                    break;
            }
        }

        /// <summary>
        /// Recursively visits fileStructure and all its descendants depth first. A node is painted
        /// green when its FileName is in listNames and white otherwise. Because every visited node
        /// gets one of the two colors, a call fully overwrites whatever an earlier call painted.
        /// </summary>
        private void TreeViewSettings(System.Collections.Generic.List<string> listNames, FileStructure fileStructure)
        {
            // Uses string equality, so a match is case sensitive and needs the full name, such as
            // the root's text with its path in parentheses.
            bool isContainName = listNames.Any(s => fileStructure.FileName == s);

            if (isContainName)
            {
                fileStructure.BorderColor.Color = System.Windows.Media.Colors.Green;
            }
            else
            {
                fileStructure.BorderColor.Color = System.Windows.Media.Colors.White;
            }

            // A node's SubFiles may be null; recursion stops at such a node.
            if (fileStructure.SubFiles == null)
            {
                return;
            }

            foreach (var subStructure in fileStructure.SubFiles)
            {
                this.TreeViewSettings(listNames, subStructure);
            }
        }
    }
}
