/*
 * Builds DeletedModuleViewModel nodes from a directory's modification records. It groups the file
 * modifications by file name without extension, pairs the source or sub file with the dat file,
 * and yields one node per group whose files carry the OnlyDat kind and nothing else. The
 * ShowModules option gates node creation and child probing, and it is re-read whenever the options
 * raise OptionsChanged. The handledObjects set is shared with other factories, so a modification
 * claimed here is skipped by them. Services are resolved from the container on first use and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using BelneVel.CoreUtil;
using BelneVel.Krl2;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    public class ModuleModificationNodeFactory : INodeFactory
    {
        /// <summary>
        /// Same option key as ModuleNodeFactory, so a single setting switches both module
        /// factories.
        /// </summary>
        private const string ShowOptionName = "ShowModules";
        private readonly ResourceDictionary resources;
        /// <summary>
        /// These fields cache the lazily resolved services behind the properties below and stay
        /// null until first read.
        /// </summary>
        private IDispatcher dispatcher;
        private IMessageBox messageBox;
        private INodeRenameManager renameManager;
        /// <summary>
        /// Mirrors the ShowModules option; OnOptionsChanged keeps it current.
        /// </summary>
        private bool showModule;
        private ITreeManager treeManager;

        [InjectionConstructor]
        public ModuleModificationNodeFactory(IContainer container, IFactoryOptions options)
        {
            Container = container;
            Options = options;
            options.OptionsChanged += OnOptionsChanged;
            showModule = Options.GetOption<bool>(ShowOptionName);
            // The templates are keyed by node type and looked up in SelectTemplate.
            resources = new ResourceDictionary
                        {
                            Source = new Uri(
                                "/BelneVel.EditorsAdapter;component/RepositoryExplorer/Templates.xaml",
                                UriKind.RelativeOrAbsolute)
                        };
        }

        /// <summary>
        /// This factory offers neither drag and drop nor keyboard handling, so both handlers are
        /// null.
        /// </summary>
        public IDragDropHandler DragDropHandler
        {
            get { return null; }
        }

        public IKeyboardHandler KeyboardHandler
        {
            get { return null; }
        }

        /// <summary>
        /// Declines when another factory has already handled the object or the option is off;
        /// otherwise accepts only a FileModification whose Type equals OnlyDat exactly.
        /// </summary>
        public bool CanCreateNode(object nodeObject, bool handled)
        {
            if (handled || !showModule)
            {
                return false;
            }
            var file = nodeObject as FileModification;
            
            // The main file is not needed here because we always need the dat file.
            return file != null && file.Type == ModificationType.OnlyDat;
        }

        /// <summary>
        /// A deleted directory has children only when its modification record lists some. An
        /// existing directory is probed through HasChildrenToLoad, and any exception from that
        /// probe gives false, so a failing probe shows the node as empty instead of throwing into
        /// the tree.
        /// </summary>
        public bool CanLoadChildren(ParentNodeViewModel parentNode)
        {
            if (!showModule)
            {
                return false;
            }
            var deletedNode = parentNode as DeletedDirectoryViewModel;
            if (deletedNode != null &&
                deletedNode.Modification != null)
            {
                return deletedNode.Modification.Children.Count > 0;
            }

            var directoryNode = parentNode as ExistingDirectoryViewModel;
            if (directoryNode == null ||
                directoryNode.Directory == null)
            {
                return false;
            }

            try
            {
                return HasChildrenToLoad(directoryNode);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Repeats the check from CanCreateNode, so a direct call with any other object returns
        /// null. The modification goes into the source slot and the dat slot stays null.
        /// </summary>
        public NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject)
        {
            var fileModification = nodeObject as FileModification;
            if (fileModification == null || fileModification.Type != ModificationType.OnlyDat)
            {
                return null;
            }
            return CreateNodeViewModel(parent, fileModification, null);
        }

        /// <summary>
        /// Parents that are not directories get an empty array.
        /// </summary>
        public IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects)
        {
            var parentDirectoryViewModel = parentNode as DirectoryViewModel;
            if (parentDirectoryViewModel != null)
            {
                return LoadChildrenInternal(parentDirectoryViewModel, handledObjects);
            }
            return new NodeViewModel[0];
        }

        public DataTemplate SelectEditTemplate(NodeViewModel node, DependencyObject container)
        {
            return null;
        }

        public DataTemplate SelectTemplate(NodeViewModel node, DependencyObject container)
        {
            // Looks up the template by the node's runtime type; a type without a template gives
            // null.
            return resources[node.GetType()] as DataTemplate;
        }

        public IContainer Container { get; set; }

        public IDispatcher Dispatcher
        {
            // Resolved once on first read and reused; the other service properties follow the same
            // pattern.
            get { return dispatcher ?? (dispatcher = Container.Resolve<IDispatcher>()); }
        }

        public IMessageBox MessageBox
        {
            get { return messageBox ?? (messageBox = Container.Resolve<IMessageBox>()); }
        }

        public IFactoryOptions Options { get; set; }

        public INodeRenameManager RenameManager
        {
            get { return renameManager ?? (renameManager = Container.Resolve<INodeRenameManager>()); }
        }

        public ITreeManager TreeManager
        {
            get { return treeManager ?? (treeManager = Container.Resolve<ITreeManager>()); }
        }

        /// <summary>
        /// Path.GetExtension returns an empty string when the path has no extension, and that case
        /// is rejected before the extension helper runs; for "Motor.dat" the helper sees ".dat".
        /// </summary>
        private static bool IsDatFile(FileModification file)
        {
            var extension = Path.GetExtension(file.CurrentPath);

            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            return extension.IsDatFile();
        }

        private static bool IsSourceFile(FileModification file)
        {
            var extension = Path.GetExtension(file.CurrentPath);

            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            return extension.IsSrcOrSubFile();
        }

        /// <summary>
        /// Either modification may be null; LoadChildrenInternal passes whichever side of the pair
        /// was found.
        /// </summary>
        private NodeViewModel CreateNodeViewModel(ParentNodeViewModel parentNode,
            FileModification sourceModification, FileModification datModification)
        {
            return new DeletedModuleViewModel(parentNode, Dispatcher, sourceModification, datModification);
        }

        /// <summary>
        /// Any directory type other than existing or deleted throws. Because LoadChildrenInternal
        /// is an iterator, the exception surfaces on the first enumeration, not when LoadChildren
        /// is called.
        /// </summary>
        private DirectoryModification GetModification(DirectoryViewModel directoryViewModel)
        {
            var existingDirectoryViewModel = directoryViewModel as ExistingDirectoryViewModel;

            if (existingDirectoryViewModel != null)
            {
                return existingDirectoryViewModel.Modification;
            }

            var deletedDirectoryViewModel = directoryViewModel as DeletedDirectoryViewModel;
            if (deletedDirectoryViewModel != null)
            {
                return deletedDirectoryViewModel.Modification;
            }
            throw new ArgumentOutOfRangeException("directoryViewModel");
        }

        /// <summary>
        /// Pending modification children always count as loadable. Otherwise the result is true
        /// only when the directory exists and is not empty.
        /// </summary>
        private bool HasChildrenToLoad(ExistingDirectoryViewModel directoryViewModel)
        {
            var modification = directoryViewModel.Modification;

            // if the Modification has children they are not loaded and must be added
            if (modification.Children.Count > 0)
            {
                return true;
            }

            return (directoryViewModel.Directory.Exists && !directoryViewModel.Directory.IsEmpty());
        }

        private IEnumerable<NodeViewModel> LoadChildrenInternal(DirectoryViewModel parentNode,
            HashSet<object> handledObjects)
        {
            var modification = GetModification(parentNode);

            // Groups by name without extension, for example "Motor.src" and "Motor.dat" under
            // "Motor". The default string comparer is case-sensitive, so "Motor.src" and
            // "motor.dat" form two groups.
            foreach (var children in modification.Children.OfType<FileModification>().GroupBy(m => Path.GetFileNameWithoutExtension(m.CurrentPath)))
            {
                bool hasOtherObjects = false;
                // Takes the first .src or .sub modification in the group; null when the group has
                // none.
                var fileModification = children.FirstOrDefault(IsSourceFile);
                var needsNodeViewModel = false;

                if (fileModification != null)
                {
                    // A file needs a node when it carries OnlyDat and nothing earlier has claimed
                    // it. Adding it to handledObjects claims it for this and later factories, and
                    // this happens only as the caller enumerates.
                    if (fileModification.Type.Contains(ModificationType.OnlyDat) && !handledObjects.Contains(fileModification))
                    {
                        needsNodeViewModel = true;
                        handledObjects.Add(fileModification);
                    }
                    // Records whether the source file carries any kind besides OnlyDat.
                    hasOtherObjects = fileModification.Type.ContainsNot(ModificationType.OnlyDat);
                }

                var datFileModification = children.FirstOrDefault(IsDatFile);
                if (datFileModification != null)
                {
                    if (datFileModification.Type.Contains(ModificationType.OnlyDat) && !handledObjects.Contains(datFileModification))
                    {
                        needsNodeViewModel = true;
                        handledObjects.Add(datFileModification);
                    }
                    // The |= keeps a true from the source file, so another kind on either file
                    // suppresses the node.
                    hasOtherObjects |= datFileModification.Type.ContainsNot(ModificationType.OnlyDat);
                }

                // Example: "Motor.src" and "Motor.dat" both OnlyDat and unclaimed give one node
                // holding both. If "Motor.src" also carries another kind, both files are still
                // claimed above, but no node is yielded.
                if (needsNodeViewModel && !hasOtherObjects)
                {
                    yield return CreateNodeViewModel(parentNode, fileModification, datFileModification);
                }
            }
        }

        /// <summary>
        /// Only sets the field, so the new value affects later calls and leaves existing nodes
        /// unchanged.
        /// </summary>
        private void OnOptionsChanged(object sender, OptionChangedEventArgs e)
        {
            showModule = Options.GetOption<bool>(ShowOptionName);
        }
    }
}
