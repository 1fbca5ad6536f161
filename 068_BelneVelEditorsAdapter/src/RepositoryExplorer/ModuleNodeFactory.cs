/*
 * Builds module nodes for files present in the repository. A directory's files are grouped by name
 * without extension, and each group's source or sub file and its dat file become one
 * ExistingModuleViewModel. The ShowModules option gates loading, child probing and creation, and
 * it is re-read on OptionsChanged. Loading claims the files in handledObjects so other factories
 * skip them, and switches the directory to ModuleNodeComparer. CreateNode handles single files and
 * reuses a sibling module node that already holds the file's path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    public class ModuleNodeFactory : INodeFactory
    {
        private const string ShowOptionName = "ShowModules";
        private const StringComparison ComparisonType = StringComparison.InvariantCultureIgnoreCase;
        private readonly ResourceDictionary resources;
        private bool showModule;

        public ModuleNodeFactory(IContainer container, IFactoryOptions options)
        {
            resources = new ResourceDictionary
            {
                Source = new Uri(
                    "/BelneVel.EditorsAdapter;component/RepositoryExplorer/Templates.xaml",
                    UriKind.RelativeOrAbsolute)
            };

            Container = container;
            Options = options;

            options.OptionsChanged += OnOptionsChanged;
            showModule = Options.GetOption<bool>(ShowOptionName);
            // Both handlers are created once and shared by every node this factory serves.
            DragDropHandler = new ModuleDragDropHandler();
            KeyboardHandler = new ModuleKeyboardHandler(container.Resolve<IWorkOnlineFactory>());
        }

        /// <summary>
        /// Loads modules only for existing directories with the option on; anything else gets an
        /// empty array.
        /// </summary>
        public IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects)
        {
            if (showModule)
            {
                var directoryViewModel = parentNode as ExistingDirectoryViewModel;

                if (directoryViewModel != null)
                {
                    return LoadModuleNodes(directoryViewModel, handledObjects);
                }
            }
            return new NodeViewModel[0];
        }

        public DataTemplate SelectEditTemplate(NodeViewModel node, DependencyObject container)
        {
            // Returns the same edit template for every node, whatever its type.
            return resources["ModuleEditTemplate"] as DataTemplate;
        }

        public bool CanLoadChildren(ParentNodeViewModel parentNode)
        {
            if (!showModule)
            {
                return false;
            }

            // Any existing directory counts as loadable; emptiness is checked only later, in
            // LoadModuleNodes.
            return (parentNode as ExistingDirectoryViewModel) != null;
        }

        public IDragDropHandler DragDropHandler { get; private set; }

        public IKeyboardHandler KeyboardHandler { get; private set; }

        /// <summary>
        /// Accepts any IFile that no other factory has handled, whatever its extension.
        /// </summary>
        public bool CanCreateNode(object nodeObject, bool handled)
        {
            if (!showModule)
            {
                return false;
            }

            if (handled)
            {
                return false;
            }
            
            return nodeObject is IFile;
        }

        public NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject)
        {
            var parentDir = parent as ExistingDirectoryViewModel;
            if (parentDir == null)
            {
                return null;
            }

            var file = nodeObject as IFile;
            if (file != null)
            {
                // A ".dat" suffix, ignoring case, puts the file in the dat slot. Any other file,
                // for example "Motor.src" or "Notes.txt", goes in the source slot.
                var isDatFile = file.RepositoryPath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase);
                // Looks for a sibling module already showing this path as its source or its dat
                // file, ignoring case, so a second file of a module returns the existing node
                // instead of a duplicate.
                var existingModuleNode =
                    parent.Children.OfType<ExistingModuleViewModel>()
                        .FirstOrDefault(
                            m =>
                            m.CurrentSourceRepositoryPath.Equals(file.RepositoryPath, StringComparison.CurrentCultureIgnoreCase) ||
                            m.CurrentDatRepositoryPath.Equals(file.RepositoryPath, StringComparison.CurrentCultureIgnoreCase));

                if (existingModuleNode != null)
                {
                    return existingModuleNode;
                }
                // Services are resolved from the container for each new node.
                return new ExistingModuleViewModel(parent, isDatFile ? null : file, isDatFile ? file : null,
                    Container.Resolve<IDispatcher>(), parentDir.ModificationTree, Container.Resolve<IMessageBox>(), Container.Resolve<INodeRenameManager>(), Container.Resolve<ITreeManager>());
            }
            return null;
        }

        public DataTemplate SelectTemplate(NodeViewModel node, DependencyObject container)
        {
            return resources[node.GetType()] as DataTemplate;
        }

        public IContainer Container { get; set; }

        public IFactoryOptions Options { get; set; }

        private IEnumerable<NodeViewModel> LoadModuleNodes(ExistingDirectoryViewModel directoryViewModel,
            HashSet<object> handledObjects)
        {
            // An empty directory yields nothing and keeps its comparer. As an iterator, none of
            // this runs until the caller enumerates.
            if (directoryViewModel.Directory.IsEmpty())
            {
                yield break;
            }
            var handledPaths = new HashSet<string>();
            // Directories now sort before module nodes in this directory.
            directoryViewModel.NodeComparer = new ModuleNodeComparer();

            // Groups by name without extension with case-sensitive keys, so "Motor.src" and
            // "Motor.dat" share the group "Motor". Files with other extensions in a group are
            // never claimed and stay free for other factories.
            foreach (var children in directoryViewModel.Directory.GetFiles().GroupBy(f => Path.GetFileNameWithoutExtension(f.RepositoryPath)))
            {
                // Takes the first .src or .sub file in GetFiles order. If a group has both, the
                // other one stays unclaimed.
                var file = children.FirstOrDefault(f => f.RepositoryPath.EndsWith(".src", StringComparison.InvariantCultureIgnoreCase) || 
                    f.RepositoryPath.EndsWith(".sub", StringComparison.InvariantCultureIgnoreCase));
                var datFile = children.FirstOrDefault(f => f.RepositoryPath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase));

                if (file != null)
                {
                    handledObjects.Add(file);
                    handledPaths.Add(file.RepositoryPath);
                }
                if (datFile != null)
                {
                    handledObjects.Add(datFile);
                    handledPaths.Add(datFile.RepositoryPath);
                }

                // A group holding only other extensions, such as "Notes.txt", produces no node.
                if(file != null || datFile != null)
                {
                    yield return new ExistingModuleViewModel(directoryViewModel, file,
                        datFile,
                        Container.Resolve<IDispatcher>(), directoryViewModel.ModificationTree,
                        Container.Resolve<IMessageBox>(),
                        Container.Resolve<INodeRenameManager>(),
                        Container.Resolve<ITreeManager>());
                }
            }
        }

        /// <summary>
        /// Only sets the field, so a change affects later calls and leaves nodes already loaded
        /// unchanged.
        /// </summary>
        private void OnOptionsChanged(object sender, OptionChangedEventArgs e)
        {
            showModule = Options.GetOption<bool>(ShowOptionName);
        }
    }
}
