/*
 * A tree node for one function, in one of two modes: a preview holding only a name from an
 * unparsed file, or a real node holding the parsed IKrlFunction and its index. Executing either
 * opens the module's source at the function; for a preview, the module is parsed on first use.
 * Update lets FunctionNodeUpdater swap in a newer function, and IsDuplicate raises a property
 * change for the view.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.Editors.Common;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
	public sealed class FunctionViewModel : NodeViewModel
	{
		private readonly IEditorEnvironment editorEnvironment;
		private readonly IKrlModelManager krlModelManager;
		private bool isDuplicate;

		/// <summary>
		/// In the preview form Function stays null, so NodeObject is the name and Execute loads the
		/// module by path.
		/// </summary>
		public FunctionViewModel([NotNull] ParentNodeViewModel parent, [NotNull] IKrlModelManager krlModelManager, IEditorEnvironment editorEnvironment, string functionName) : base(parent, parent.Dispatcher)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}
			if (krlModelManager == null)
			{
				throw new ArgumentNullException("krlModelManager");
			}

			this.DisplayName = functionName;
			this.krlModelManager = krlModelManager;
			this.editorEnvironment = editorEnvironment;
		}

		public FunctionViewModel([NotNull] ParentNodeViewModel parent, [NotNull] IKrlModelManager krlModelManager, [NotNull] IEditorEnvironment editorEnvironment, [NotNull] IKrlFunction function, int functionIndex) : base(parent, parent.Dispatcher)
		{
			this.FunctionIndex = functionIndex;
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}
			if (krlModelManager == null)
			{
				throw new ArgumentNullException("krlModelManager");
			}
			if (function == null)
			{
				throw new ArgumentNullException("function");
			}

			this.DisplayName = function.Name;
			this.krlModelManager = krlModelManager;
			this.editorEnvironment = editorEnvironment;
			this.Function = function;
		}

		public IKrlFunction Function { get; private set; }

		public int FunctionIndex { get; private set; }

		public bool IsDuplicate
		{
			get { return this.isDuplicate; }
			set
			{
				this.isDuplicate = value;
				this.FirePropertyChanged(() => this.IsDuplicate);
			}
		}

		public override object NodeObject
		{
			get
			{
				if (this.Function != null)
				{
					return this.Function;
				}

				return this.DisplayName;
			}
		}

		public FunctionNodeUpdater Updater { get; internal set; }

		public override bool CanCopy()
		{
			return !string.IsNullOrEmpty(this.DisplayName);
		}

		/// <summary>
		/// Text already in the data object is kept, and a failing SetText is ignored.
		/// </summary>
		public override void Copy(System.Windows.DataObject dataObject)
		{
			if (dataObject.ContainsText())
			{
				return;
			}

			try
			{
				dataObject.SetText(this.DisplayName);
			}
			catch (Exception)
			{
				// ignored, because its just a convenience to have in the non preview section
			}
		}

		public override void Execute(object executionObject)
		{
			// The function belongs to an unparsed module (preview) - get a parsed model
			if (this.Function == null)
			{
				string path = this.GetPath();
				if (string.IsNullOrEmpty(path))
				{
					return;
				}

				IKrlModule module = this.krlModelManager.GetModule(path);
				// The lookup is by DisplayName, and the result is stored, so later executes and
				// NodeObject use it.
				this.Function = module.SourceFile.GetFunction(this.DisplayName);
			}

			// With an identifier, the name itself is selected from its column for the name's
			// length; otherwise the caret goes to column 1 of the function's line.
			NavigationInfo navigationInfo = this.Function.Id == null ? new NavigationInfo(this.Function.Line, 1) : new NavigationInfo(this.Function.Line, this.Function.Id.Column, this.Function.Name.Length);

			try
			{
				this.editorEnvironment.Open(this.Function.Module.SourcePath, navigationInfo);
			}
			catch (DocumentOpenFailedException)
			{
				// A failed open is reported by the file's user-friendly name instead of
				// propagating.
				string fileName = Editors.Common.PathFormatter.GetUserfriendlyName(this.Function.Module.SourcePath);
				LandaliaMessageBox.Show(string.Format(Resources.FailedJumpingToTarget, fileName), Resources.FailedJumpingToTargetShort);
			}
		}

		public void Update(IKrlFunction function)
		{
			this.Function = function;
		}

		/// <summary>
		/// File nodes give their path with no existence check, and module nodes only when the
		/// source file exists. Anything else gives an empty string, which makes Execute return.
		/// </summary>
		private string GetPath()
		{
			var fileViewNode = this.Parent as ExistingFileViewModel;
			if (fileViewNode != null)
			{
				return fileViewNode.File.FullPath;
			}

			var moduleViewNode = this.Parent as ExistingModuleViewModel;
			if (moduleViewNode != null && moduleViewNode.SourceFile != null && moduleViewNode.SourceFile.Exists)
			{
				return moduleViewNode.SourceFile.FullPath;
			}

			return String.Empty;
		}
	}
}
