/*
 * Keeps the function children of one file or module node in step with the parsed model.
 * ModelChanged events for the node's own path are debounced for 300 ms through ActionDelayer.
 * BeginUpdate then runs the rebuild on a thread-pool thread via delegate BeginInvoke. The rebuild
 * updates or removes existing children matched by name, then creates nodes for the remaining
 * functions, posting tree edits to the node's dispatcher. A lock-guarded flag allows one rebuild
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.Krl2;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
	public class FunctionNodeUpdater : IDisposable
	{
		private readonly ActionDelayer<IKrlModule> actionDelayer;
		private readonly object updateLock = new object();
		private readonly ParentNodeViewModel fileNode;
		private readonly IKrlModelManager krlModelManager;
		private readonly ITreeManager treeManager;
		private bool disposed;
		private bool updateInProgress;
		private IOutputWindow logger;

		public FunctionNodeUpdater(ParentNodeViewModel fileNode, IKrlModelManager krlModelManager, ITreeManager treeManager)
		{
			this.fileNode = fileNode;
			this.krlModelManager = krlModelManager;
			this.treeManager = treeManager;
			krlModelManager.ModelChanged += this.OnModelChanged;

			this.actionDelayer = new ActionDelayer<IKrlModule>(this.BeginUpdate, 300);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Returns one entry per function in source order, flagging any whose name was already
		/// seen, ignoring case. For example, Foo, bar, FOO gives false, false, true.
		/// </summary>
		internal static IList<FunctionInfo> BuildFunctionInfos(IKrlModule module)
		{
			var addedFunctions = new HashSet<string>();
			var functionInfo = new List<FunctionInfo>();
			foreach (IKrlFunction krlFunction in module.SourceFile.GetFunctions())
			{
				string functionName = krlFunction.Name.ToLowerInvariant();
				if (addedFunctions.Contains(functionName))
				{
					functionInfo.Add(new FunctionInfo(krlFunction, true));
					// This is a (re-declared) definition of a function. It will be marked as duplicate.
				}
				else
				{
					addedFunctions.Add(functionName);
					functionInfo.Add(new FunctionInfo(krlFunction, false));
				}
			}
			return functionInfo;
		}

		/// <summary>
		/// Unsubscribes only on the first call, and only when disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.krlModelManager.ModelChanged -= this.OnModelChanged;
				}
			}
			this.disposed = true;
		}

		private void AddFunction(NodeViewModel nodeViewModel)
		{
			// Off the UI thread the call re-posts itself to the dispatcher, so the insert happens
			// on the node's thread.
			if (this.fileNode.Dispatcher.CheckAccess())
			{
				this.fileNode.InsertNode(nodeViewModel);
			}
			else
			{
				this.fileNode.Dispatcher.BeginInvoke(new Action<NodeViewModel>(this.AddFunction), nodeViewModel);
			}
		}

		private void AddNewFunctions(IEnumerable<FunctionInfo> functionInfos)
		{
			foreach (FunctionInfo info in functionInfos)
			{
				{
					// The tree manager builds the nodes; only FunctionViewModels are kept, and
					// each gets the fresh duplicate flag.
					foreach (FunctionViewModel functionViewModel in this.treeManager.CreateNodes(this.fileNode, info.Function).OfType<FunctionViewModel>())
					{
						functionViewModel.IsDuplicate = info.IsDuplicate;
						this.AddFunction(functionViewModel);
					}
				}
			}
		}

		private void BeginUpdate(IKrlModule module)
		{
			lock (this.updateLock)
			{
				// A rebuild already running re-arms the delayer with this module, so the change is
				// retried after another delay instead of being dropped.
				if (this.updateInProgress)
				{
					this.actionDelayer.StartOrReset(module);
					return;
				}

				this.updateInProgress = true;
			}

			var action = new Action<IKrlModule>(this.UpdatedFunctionNodes);

			// The delegate is passed as state so OnUpdateFinished can call EndInvoke on it.
			action.BeginInvoke(module, this.OnUpdateFinished, action);
		}

		private IOutputWindow TraceLogger
		{
			get { return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.EditorsAdapter")); }
		}

		private void OnModelChanged(object sender, ModelChangedEventArgs e)
		{
			IFile nodeFile = this.GetFile(this.fileNode);
			// Events for other files, or with no path, are ignored; paths must match exactly,
			// including case.
			if (e.FilePath == null || nodeFile == null || !e.FilePath.Equals(nodeFile.FullPath))
			{
				return;
			}

			if (this.fileNode.NodeComparer == null)
			{
				//There was no functions before the module was loaded - as a result no comparer
				this.fileNode.NodeComparer = new FunctionNodeComparer();
			}
			IKrlModule module = e.ChangedModule;
			this.actionDelayer.StartOrReset(module);
		}

        private IFile GetFile(ParentNodeViewModel parent)
        {
            var fileViewModel = parent as ExistingFileViewModel;
            if (fileViewModel != null)
            {
                return fileViewModel.File;
            }

            var moduleViewModel = parent as ExistingModuleViewModel;
            if (moduleViewModel != null)
            {
                return moduleViewModel.SourceFile;
            }
            return null;
        }

		private void OnUpdateFinished(IAsyncResult ar)
		{
			lock (this.updateLock)
			{
				// The flag is cleared before EndInvoke, so a failed rebuild does not block later
				// ones.
				this.updateInProgress = false;
			}

			var action = (Action<IKrlModule>)ar.AsyncState;
			try
			{
				// EndInvoke rethrows any exception from UpdatedFunctionNodes; it is logged here
				// instead of being lost on the pool thread.
				action.EndInvoke(ar);
			}
			catch (Exception ex)
			{
				this.TraceLogger.Error(ex.ToString());
				DebugLogger.WriteError(ex);
			}
		}

		private void RemoveFunction(FunctionViewModel functionViewModel)
		{
			if (this.fileNode.Dispatcher.CheckAccess())
			{
				functionViewModel.Remove();
			}
			else
			{
				this.fileNode.Dispatcher.BeginInvoke(new Action<FunctionViewModel>(this.RemoveFunction), functionViewModel);
			}
		}

		/// <summary>
		/// Removes each matched entry from functionInfos, leaving only new functions for
		/// AddNewFunctions. For example, children Foo and Bar against entries foo and baz: Foo is
		/// updated, Bar's node is removed, and baz is left to be added.
		/// </summary>
		private void UpdateExistingFunctions(IList<FunctionInfo> functionInfos)
		{
			var existingFunctions = this.fileNode.Children.OfType<FunctionViewModel>().ToList();

			for (int j = 0; j < existingFunctions.Count; j++)
			{
				FunctionViewModel existingFunction = existingFunctions[j];
				string functionName = existingFunction.DisplayName.ToLowerInvariant();
				// Takes the first match ignoring case, so two children named foo pair in order
				// with two foo entries, each consumed once.
				var info = functionInfos.FirstOrDefault(f => f.Function.Name.Equals(functionName, StringComparison.InvariantCultureIgnoreCase));
				if (info != null)
				{
					existingFunction.Update(info.Function);
					existingFunction.IsDuplicate = info.IsDuplicate;
					functionInfos.Remove(info);
					existingFunctions.RemoveAt(j);
					j--;
				}
				else
				{
					this.RemoveFunction(existingFunction);
				}
			}
		}

		private void UpdatedFunctionNodes(IKrlModule module)
		{
			try
			{
				this.TraceLogger.Indent();

				IList<FunctionInfo> functionInfos = FunctionNodeUpdater.BuildFunctionInfos(module);

				// Go through existing children and update their models
				this.UpdateExistingFunctions(functionInfos);

				// Must follow the update step, which strips matched entries from the list;
				// otherwise existing functions would be added again.
				this.AddNewFunctions(functionInfos);
			}
			finally
			{
				this.TraceLogger.Unindent();
			}
		}

		[Conditional("DEBUG")]
		private void DebugInfo(string message, params object[] parameters)
		{
			this.TraceLogger.Info("[FunctionNodeUpdater] " + message, parameters);
		}
	}
}
