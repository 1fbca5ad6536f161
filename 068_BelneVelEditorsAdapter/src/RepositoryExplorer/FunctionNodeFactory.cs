/*
 * Supplies repository-tree nodes for the functions of source files and modules while the
 * ShowFunctionNodes option is on. When the model manager already holds the file, nodes wrap the
 * parsed module's functions with their index and duplicate flag. Otherwise the raw text is scanned
 * with a DEF-line regex for name-only preview nodes. Each parent node gets one
 * FunctionNodeUpdater, stored in a dictionary and attached to every child created, so later model
 * changes reach the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.NodeFactories;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
	public class FunctionNodeFactory : NodeFactoryBase
	{
		private readonly ResourceDictionary resources;
		/// <summary>
		/// Holds one updater per parent node. An entry leaves, and its updater is disposed, when
		/// that node raises Removed or when the option is switched off.
		/// </summary>
		private readonly Dictionary<ParentNodeViewModel, FunctionNodeUpdater> attachedFiles = new Dictionary<ParentNodeViewModel, FunctionNodeUpdater>();
		private IEditorEnvironment editorEnvironment;
		private IKrlModelManager krlModelManager;
		private ITreeManager treeManager;

		public FunctionNodeFactory(IContainer container, IFactoryOptions options) : base(container, options)
		{
			this.resources = new ResourceDictionary
			                 {
				                 Source = new Uri("/BelneVel.EditorsAdapter;component/RepositoryExplorer/Templates.xaml", UriKind.RelativeOrAbsolute)
			                 };
		}

		/// <summary>
		/// Resolved from the container on first access and cached; KrlModelManager and TreeManager
		/// follow the same pattern.
		/// </summary>
		public IEditorEnvironment EditorEnvironment
		{
			get { return this.editorEnvironment ?? (this.editorEnvironment = this.Container.Resolve<IEditorEnvironment>()); }
		}

		public IKrlModelManager KrlModelManager
		{
			get { return this.krlModelManager ?? (this.krlModelManager = this.Container.Resolve<IKrlModelManager>()); }
		}

		public bool ShowFunctionNodes { get; set; }

		public ITreeManager TreeManager
		{
			get { return this.treeManager ?? (this.treeManager = this.Container.Resolve<ITreeManager>()); }
		}

		/// <summary>
		/// Declines when the option is off or another factory already handled the object, so only
		/// unclaimed IKrlFunction objects get a node here.
		/// </summary>
		public override bool CanCreateNode(object nodeObject, bool handled)
		{
			if (!this.ShowFunctionNodes)
			{
				return false;
			}

			if (handled)
			{
				return false;
			}

			return nodeObject is IKrlFunction;
		}

		/// <summary>
		/// Existing file nodes qualify only if the file exists and its repository path passes
		/// IsSrcOrSubFile. Module nodes qualify whenever they have a source file, with no existence
		/// check.
		/// </summary>
		public override bool CanLoadChildren(ParentNodeViewModel parentNode)
		{
			if (!this.ShowFunctionNodes)
			{
				return false;
			}

			var fileNode = parentNode as ExistingFileViewModel;
			if (fileNode != null && fileNode.File != null && fileNode.File.Exists)
			{
				return fileNode.File.RepositoryPath.IsSrcOrSubFile();
			}

			var moduleNode = parentNode as ExistingModuleViewModel;
			return moduleNode != null && moduleNode.SourceFile != null;
		}

		public override NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject)
		{
			var krlFunction = nodeObject as IKrlFunction;
			if (krlFunction == null)
			{
				throw new InvalidOperationException("Factory can only create nodes for Function objects");
			}

			// The index is the function's position in its source file's GetFunctions list; IndexOf
			// gives -1 if the instance is not in that list.
			List<IKrlFunction> allFunctions = new List<IKrlFunction>(krlFunction.Module.SourceFile.GetFunctions());
			return new FunctionViewModel(parent, this.KrlModelManager, this.EditorEnvironment, krlFunction, allFunctions.IndexOf(krlFunction));
		}

		/// <summary>
		/// As an iterator, nothing here runs, and no updater is created, until the caller
		/// enumerates the result. Files failing IsSrcOrSubFile yield no children.
		/// </summary>
		public override IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode, HashSet<object> handledObjects)
		{
			IFile file = this.GetFile(parentNode);
			if (file != null && file.RepositoryPath.IsSrcOrSubFile())
			{
				var nodeUpdater = this.GetOrCreateNodeUpdater(parentNode);
				if (this.KrlModelManager.Contains(file.FullPath))
				{
					// The module/file is loaded - the actual model of the loaded module should be used to create the tree nodes for funcitons
					foreach (NodeViewModel vm in this.LoadRealNodes(parentNode, file, nodeUpdater, handledObjects))
						yield return vm;
				}
				else
				{
					// The module/file is not loaded - very very quick "parsing" is enough to create the tree nodes for funcitons
					foreach (NodeViewModel vm in this.LoadPreviewNodes(parentNode, file, nodeUpdater))
						yield return vm;
				}
			}
		}

		public override DataTemplate SelectTemplate(NodeViewModel node, DependencyObject container)
		{
			var template = this.resources[node.GetType()] as DataTemplate;
			return template;
		}

		protected override void OnOptionsChanged()
		{
			this.ShowFunctionNodes = this.Options.GetOption<bool>("ShowFunctionNodes");

			// Turning the option off disposes every updater so each one unsubscribes from
			// ModelChanged, then forgets them all. Turning it on creates none until children load
			// again.
			if (!this.ShowFunctionNodes)
			{
				foreach (FunctionNodeUpdater updater in this.attachedFiles.Values)
				{
					updater.Dispose();
				}
				this.attachedFiles.Clear();
			}
		}

		private IFile GetFile(ParentNodeViewModel parentNode)
		{
			var fileViewModel = parentNode as ExistingFileViewModel;
			if (fileViewModel != null)
			{
				return fileViewModel.File;
			}

			var moduleViewModel = parentNode as ExistingModuleViewModel;
			if (moduleViewModel != null)
			{
				return moduleViewModel.SourceFile;
			}
			return null;
		}

		private FunctionNodeUpdater GetOrCreateNodeUpdater(ParentNodeViewModel fileViewModel)
		{
			FunctionNodeUpdater nodeUpdater;
			if (this.attachedFiles.TryGetValue(fileViewModel, out nodeUpdater))
			{
				return nodeUpdater;
			}

			nodeUpdater = new FunctionNodeUpdater(fileViewModel, this.KrlModelManager, this.TreeManager);
			this.attachedFiles.Add(fileViewModel, nodeUpdater);
			// Reusing a stored updater keeps one Removed handler per node; when the node leaves
			// the tree, its entry is dropped and the captured updater disposed.
			fileViewModel.Removed += (s, e) =>
			                         {
				                         var file = (ParentNodeViewModel) s;
				                         this.attachedFiles.Remove(file);
				                         nodeUpdater.Dispose();
			                         };
			return nodeUpdater;
		}

		private IEnumerable<string> LoadFunctions(IFile file)
		{
			string text;
			using (var reader = new StreamReader(file.OpenRead()))
			{
				text = reader.ReadToEnd();
			}
			// Names come from the Name group of each DefLine match, in text order, with repeats
			// kept; the whole file is read into memory first.
			MatchCollection defLineMatches = KrlRegex.DefLine.Matches(text);
			foreach (Match defMatch in defLineMatches)
			{
				yield return defMatch.Groups["Name"].Value;
			}
		}

		private IEnumerable<NodeViewModel> LoadPreviewNodes(ParentNodeViewModel parentNode, IFile file, FunctionNodeUpdater nodeUpdater)
		{
			// A null comparer leaves preview nodes in file order; FunctionNodeUpdater installs a
			// FunctionNodeComparer once the module loads.
			parentNode.NodeComparer = null;

			var addedFunctions = new HashSet<string>();
			foreach (string i in this.LoadFunctions(file))
			{
				var viewModel = new FunctionViewModel(parentNode, this.KrlModelManager, this.EditorEnvironment, i) {Updater = nodeUpdater};
				// This set compares names case-sensitively, unlike BuildFunctionInfos. DEF lines
				// for Foo and foo give two unflagged previews here, but a duplicate once the
				// module is loaded.
				if (addedFunctions.Contains(i))
				{
					// This is a re-declared/all-over-again definition of a function. It will be marked but not
					// updated as result of changed signature (signature changes will not have any effect as the module
					// is not loaded - and it will not be since it's a problem when declared multiple times).
					viewModel.IsDuplicate = true;
				}
				else
				{
					addedFunctions.Add(i);
				}
				yield return viewModel;
			}
		}

		private IEnumerable<NodeViewModel> LoadRealNodes(ParentNodeViewModel parentNode, IFile file, FunctionNodeUpdater nodeUpdater, HashSet<object> handledObjects)
		{
			parentNode.NodeComparer = new FunctionNodeComparer();

			IKrlModule module = this.KrlModelManager.GetModule(file.FullPath);

			IList<FunctionInfo> functionInfo = FunctionNodeUpdater.BuildFunctionInfos(module);

			// i counts every function, skipped ones too, so it stays the position in the
			// GetFunctions sequence that CreateNode also uses.
			for (int i = 0; i < functionInfo.Count; i++)
			{
				var info = functionInfo[i];
				if (!handledObjects.Contains(info.Function))
				{
					yield return new FunctionViewModel(parentNode, this.KrlModelManager, this.EditorEnvironment, info.Function, i) {Updater = nodeUpdater, IsDuplicate = info.IsDuplicate};
				}
			}
		}
	}
}
