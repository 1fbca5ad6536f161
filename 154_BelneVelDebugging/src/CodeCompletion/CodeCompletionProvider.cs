/*
 * Builds and maintains the completion list for a watch window from a lazily loaded KRL model. The
 * constructor registers OnModelLoaded, which moves to the dispatcher thread and fills
 * CompletionSource in three stages: dynamic items from the $OPERATE module, declarations in the
 * current module's functions, then declarations of every module with a dat file. Local items are
 * also tracked separately so RefreshSource can swap them when the current module changes without
 * rebuilding the rest. Query text is forwarded to the dynamic items so they can rewrite themselves
 * as the user types.
 */
namespace BelneVel.Debugging.CodeCompletion
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using CoreUtil.Windows;
	using Controls.CodeCompletion;
	using Krl2;
	using Krl2.Contracts;

	/// <summary>
	/// Provides code completion data for a WatchWindow
	/// </summary>
	public class CodeCompletionProvider : ICodeCompletionProvider, IDynamicItemHandler
	{
		private readonly Func<string> getCurrentModulePath;
		private readonly IDispatcher dispatcher;
		/// <summary>
		/// Dynamic items receive every query through NotifiyQueryChanges; each one is also listed
		/// in CompletionSource.
		/// </summary>
		private readonly IList<IDynamicItemHandler> dynamicHandlers = new List<IDynamicItemHandler>(5);
		/// <summary>
		/// Subset of CompletionSource that came from the current module; RefreshSource removes
		/// exactly these items before reloading.
		/// </summary>
		private readonly IList<CompletionItemBase> localCompletionData = new List<CompletionItemBase>(); 

		public CodeCompletionProvider(ILazyLoadingModel lazyModel, IDispatcher dispatcher, Func<string> getCurrentModulePath)
		{
			this.dispatcher = dispatcher;
			this.getCurrentModulePath = getCurrentModulePath;
			CompletionSource = new ObservableCollection<ICompletionItem>();
			// May still be null before the model loads; RefreshSource does nothing until
			// OnModelLoaded sets it.
			this.Model = lazyModel.Model;
			lazyModel.RegisterLoadedCallback(OnModelLoaded, null);
		}

		/// <summary>
		/// Gets the items for the code completion control
		/// </summary>
		public ObservableCollection<ICompletionItem> CompletionSource { get; private set; }

		/// <summary>
		/// Reloads the completion data of the current module
		/// </summary>
		public void RefreshSource()
		{
			if (this.Model == null)
				return;
			foreach (CompletionItemBase item in this.localCompletionData)
			{
				this.CompletionSource.Remove(item);
			}
			this.localCompletionData.Clear();

			// Calls getCurrentModulePath again, so the local items follow whichever module is
			// current at the time of this call.
			LoadLocalCompletionData(this.Model);
		}

		/// <summary>
		/// Passes the query to dynamic data sources if existent
		/// </summary>
		/// <param name="query">The query</param>
		public void NotifiyQueryChanges(string query)
		{
			foreach (var dynamicItemHandler in this.dynamicHandlers)
			{
				dynamicItemHandler.NotifiyQueryChanges(query);
			}
		}

		public KrlModel Model { get; private set; }

		private void AddDynamicHandler(ICompletionItem item)
		{
			// Items that do not implement IDynamicItemHandler are neither listed nor notified.
			var dynamicHandler = item as IDynamicItemHandler;
			if (dynamicHandler != null)
			{
				this.dynamicHandlers.Add(dynamicHandler);
				this.CompletionSource.Add(item);
			}
		}

		private void InitializeCompletionSource(KrlModel model)
		{
			this.Model = model;
			this.CompletionSource.Clear();
			// The I/O, flag, timer and counter items exist only when the model contains a module
			// with this name.
			IKrlModule module = model.GetModule("$OPERATE");
			if (module != null)
			{
				AddDynamicHandler(new InCompletionItem(module));
				AddDynamicHandler(new OutCompletionItem(module));
				AddDynamicHandler(new FlagCompletionItem(module));
				AddDynamicHandler(new TimerCompletionItem(module));
				AddDynamicHandler(new CounterCompletionItem(module));
			}

			// Without the path callback only dynamic and global items are listed.
			if (this.getCurrentModulePath != null)
			{
				LoadLocalCompletionData(model);
			}

			LoadGlobalCompletionData(model);
		}

		private void LoadGlobalCompletionData(KrlModel model)
		{
			foreach (IKrlModule knownModule in model.Modules)
			{
				if (!knownModule.HasDatFile())
				{
					continue;
				}

				foreach (IKrlDeclaration declaration in knownModule.DeclarationList)
				{
					var variableDeclaration = declaration as IVariableDeclaration;
					if (variableDeclaration != null)
					{
						// Each identifier gets its own item; a declaration naming three variables
						// adds three items that share that declaration.
						for (var i = 0; i < variableDeclaration.IdentifierCount; i++)
						{
							IKrlIdentifier identifier = variableDeclaration.GetIdentifier(i);
							this.CompletionSource.Add(new VariableCompletionItem(variableDeclaration, identifier));
						}
					}

					var signalDeclaration = declaration as IKrlSignalDeclaration;
					if (signalDeclaration != null)
					{
						this.CompletionSource.Add(new SignalCompletionItem(signalDeclaration));
					}
				}
			}
		}

		private void LoadLocalCompletionData(KrlModel model)
		{
			string currentPath = this.getCurrentModulePath();
			if (currentPath == null)
			{
				return;
			}
			// A path with no matching module, or a module without a source file, adds no local
			// items.
			IKrlModule module = model.GetModule(currentPath);
			if (module == null || !module.HasSourceFile())
				return;

			foreach (IKrlFunction function in module.SourceFile.GetFunctions())
			{
				foreach (IKrlDeclaration declaration in function.GetDeclarations())
				{
					var variableDeclaration = declaration as IVariableDeclaration;
					if (variableDeclaration != null)
					{
						for (var i = 0; i < variableDeclaration.IdentifierCount; i++)
						{
							IKrlIdentifier identifier = variableDeclaration.GetIdentifier(i);
							var variableItem = new VariableCompletionItem(variableDeclaration, identifier);
							this.localCompletionData.Add(variableItem);
							this.CompletionSource.Add(variableItem);
						}
					}

					var signalDeclaration = declaration as IKrlSignalDeclaration;
					if (signalDeclaration != null)
					{
						var signalItem = new SignalCompletionItem(signalDeclaration);
						this.localCompletionData.Add(signalItem);
						this.CompletionSource.Add(signalItem);
					}
				}
			}
		}

		private void OnModelLoaded(ILazyLoadingModel lazyModel, object userState)
		{
			// The list is bound to the UI, so it is filled on the dispatcher thread; from any
			// other thread the work is queued asynchronously with the loaded model as its
			// argument.
			if (this.dispatcher.CheckAccess())
			{
				InitializeCompletionSource(lazyModel.Model);
			}
			else
			{
				this.dispatcher.BeginInvoke(new Action<KrlModel>(this.InitializeCompletionSource), new object[] {lazyModel.Model});
			}
		}
	}
}
