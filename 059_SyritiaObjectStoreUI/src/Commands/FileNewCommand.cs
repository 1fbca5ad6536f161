using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Creates a new solution.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public class FileNewCommand : ObjectStoreUICommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileNewCommand"/> class.
		/// </summary>
		/// <param name="component">The ObjectStore UI Component.</param>
		public FileNewCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name.
			OriginalName = "File.New";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileNewCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">The ObjectStore UI Component.</param>
		public FileNewCommand(IObjectStoreUI2 objectStoreUI)
			: this((ObjectStoreUIComponent)objectStoreUI)
		{
		}

		/// <summary>
		/// Performs the specified command.
		/// </summary>
		/// <param name="activeWindow">Identifies the active document window. Can be <c>null</c>.</param>
		/// <param name="solutionType">Type of the solution.</param>
		public void Execute(Control activeWindow, SolutionType solutionType)
		{
			// Close old solution before creating a new one.
			if (Solution.IsOpen)
				if (!Component.CloseSolution())
					return;
			// If the user cancels closing the old solution, no new solution is created.
			try
			{
				NewSolution newSolution = new NewSolution(ObjectStore);
				newSolution.SolutionType = solutionType;
				newSolution.Execute();
			}
			catch (Exception)
			{
				// The failure message names the requested solution type; any other type fails
				// silently.
				switch (solutionType)
				{
					case SolutionType.Solution:
						WriteError(Properties.Resources.NewProjectFailed);
						break;
					case SolutionType.Catalog:
						WriteError(Properties.Resources.NewCatalogFailed);
						break;
					case SolutionType.Clipboard:
						WriteError(Properties.Resources.NewClipboardFailed);
						break;
					case SolutionType.Lexicon:
						WriteError(Properties.Resources.NewLexiconFailed);
						break;
				}
			}
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">If executed from a Composite Element (ContextMenu or Toolbar) it is the UIFramework.ISelectedObject that contains the Control that represents the Element.</param>
		/// <param name="parameters">No parameters are required.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{
			try
			{
				Control activeWindow = context as Control;
				// The configured solution type is the default; a SolutionType in the first
				// parameter overrides it, and any other parameter is ignored.
				SolutionType type = Component.Configuration.SolutionType;
				if ((parameters != null) && (parameters.Length != 0))
				{
					if (parameters[0] is SolutionType)
						type = (SolutionType)parameters[0];
				}
				Execute(activeWindow, type);
			}
			catch (Exception exc)
			{
				WriteError(exc.Message);
			}
		}

		/// <summary>
		/// Creates a new solution.
		/// </summary>
		public class NewSolution : ObjectStore.CommandBase
		{
			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return Properties.Resources.NewSolutionCommandName; }
			}

			/// <summary>
			/// Gets the description of the command.
			/// </summary>
			public override string CommandDescription
			{
				get { return Properties.Resources.NewSolutionCommandDescription; }
			}

			SolutionType solutionType;

			/// <summary>
			/// Gets or sets the type of the new solution.
			/// </summary>
			/// <value>The type of the solution.</value>
			public SolutionType SolutionType
			{
				get { return solutionType; }
				set { solutionType = value; }
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="NewSolution"/> class.
			/// </summary>
			/// <param name="objectStore">An instance of ObjectStore.</param>
			public NewSolution(ObjectStore.IObjectStore objectStore)
				: base(objectStore)
			{
			}

			/// <summary>
			/// Invokes real work for executing this command.
			/// </summary>
			protected override void DoExecute()
			{
				// Any other solution type creates nothing.
				switch (solutionType)
				{
				case SolutionType.Solution:
					ObjectStore.Solution.New();
					break;
				case SolutionType.Catalog:
					ObjectStore.Solution.NewCatalog();
					break;
				case SolutionType.Clipboard:
					ObjectStore.Solution.NewClipboard();
					break;
				case SolutionType.Lexicon:
					ObjectStore.Solution.NewLexicon();
					break;
				}
			}

			/// <summary>
			/// Clears the transactions of the domain once the transaction has been committed.
			/// </summary>
			/// <param name="transaction">Transaction that was just committed.</param>
			public override void Committed(ObjectStore.ITransaction transaction)
			{
				// History is cleared after the new solution is committed, so its creation cannot
				// be undone into a half-made state.
				transaction.Domain.ClearTransactions();
			}
		}
	}
}
