using System;
using System.Collections;
using System.IO;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.RuntimeTools.SafetyParameterViewer.CsScid;
using BelneVel.RuntimeTools.SafetyParameterViewer.CsTunid;
using BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev;
using BelneVel.RuntimeTools.SafetyParameterViewer.SctlCrcImg;
using BelneVel.RuntimeTools.SafetyParameterViewer.SctlInfo;
using BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara;
using BelneVel.RuntimeTools.SafetyParameterViewer.SctlParaSg;
using BelneVel.RuntimeTools.SafetyParameterViewer.UserPdi;
using BelneVel.SafetyConfig.Common.Descriptions;

namespace BelneVel.RuntimeTools.SafetyParameterViewer
{
	/// <summary>
	/// Shows a selected safety parameter file of a controller (safe group file .sg, or one of the
	/// binary .saf files named after their kind) read-only in a view of its kind.
	/// </summary>
	public class SafetyParameterViewerComponent : SyritiaComponent
	{
		private IDeviceDescriptionRepository deviceDescriptionParser;
		private IObjectStore objectStore;
		private IUIFramework2 uiFramework;

		public override IEnumerable Commands
		{
			get
			{
				return new Command[] {
					new RuntimeToolsCommand("RuntimeTools.SafetyParameterViewer", this.ShowSafetyParameters, this.SafetyParameterViewerCommandState),
				};
			}
		}

		/// <summary>
		/// The safety device descriptions (from the safety configuration) the parameter layout is read from.
		/// </summary>
		public IDeviceDescriptionRepository DeviceDescriptionParser
		{
			get { return this.deviceDescriptionParser ?? (this.deviceDescriptionParser = GetService(typeof(IDeviceDescriptionRepository)) as IDeviceDescriptionRepository); }
		}

		public IObjectStore ObjectStore
		{
			get { return this.objectStore ?? (this.objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
		}

		private IUIFramework2 UIFramework
		{
			get { return this.uiFramework ?? (this.uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2); }
		}

		/// <summary>
		/// The view model for the kind of the file, initialized with it; null for a file that is no
		/// safety parameter file.
		/// </summary>
		public SafetyParameterViewModelBase CreateViewModel(IExternalFile externalFile)
		{
			SafetyParameterViewModelBase viewModel = CreateViewModel(GetFileName(externalFile));
			if (viewModel != null)
			{
				viewModel.Initialize(this, externalFile);
			}

			return viewModel;
		}

		private static SafetyParameterViewModelBase CreateViewModel(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return null;
			}

			string name = Path.GetFileNameWithoutExtension(fileName);
			if (string.Equals(Path.GetExtension(fileName), ".sg", StringComparison.OrdinalIgnoreCase))
			{
				return new SctlParaSgViewModel();
			}

			// Longer names first: SctlCrcImg and SctlInfo before SctlPara.
			if (name.IndexOf("CsScid", StringComparison.OrdinalIgnoreCase) >= 0) return new CsScidSafViewModel();
			if (name.IndexOf("CsTunid", StringComparison.OrdinalIgnoreCase) >= 0) return new CsTunidSafViewModel();
			if (name.IndexOf("SafeDev", StringComparison.OrdinalIgnoreCase) >= 0) return new SafeDevSafViewModel();
			if (name.IndexOf("SctlCrcImg", StringComparison.OrdinalIgnoreCase) >= 0) return new SctlCrcImgViewModel();
			if (name.IndexOf("SctlInfo", StringComparison.OrdinalIgnoreCase) >= 0) return new SctlInfoSafViewModel();
			if (name.IndexOf("SctlPara", StringComparison.OrdinalIgnoreCase) >= 0) return new SctlParaSafViewModel();
			if (name.IndexOf("UserPdi", StringComparison.OrdinalIgnoreCase) >= 0) return new UserPdiSafViewModel();
			return null;
		}

		private static SafetyParameterViewBase CreateView(SafetyParameterViewModelBase viewModel)
		{
			if (viewModel is CsScidSafViewModel) return new CsScidView();
			if (viewModel is CsTunidSafViewModel) return new CsTunidView();
			if (viewModel is SafeDevSafViewModel) return new SafeDevView();
			if (viewModel is SctlCrcImgViewModel) return new SctlCrcImgView();
			if (viewModel is SctlInfoSafViewModel) return new SctlInfoView();
			if (viewModel is SctlParaSafViewModel) return new SctlParaView();
			if (viewModel is SctlParaSgViewModel) return new SctlParaSgView();
			return new UserPdiView();
		}

		private static string GetFileName(IExternalFile externalFile)
		{
			if (externalFile == null || externalFile.Manifest == null || string.IsNullOrEmpty(externalFile.Manifest.ActionParameter))
			{
				return null;
			}

			string path = externalFile.Manifest.ActionParameter;
			return path.Substring(path.LastIndexOfAny(new[] { '\\', '/', ':' }) + 1);
		}

		private CommandStates SafetyParameterViewerCommandState(object context, params object[] parameters)
		{
			var externalFile = this.UIFramework.GetSingleSelectedObject() as IExternalFile;
			return CreateViewModel(GetFileName(externalFile)) != null ? CommandStates.Enabled : CommandStates.Disabled;
		}

		private void ShowSafetyParameters(object context, params object[] parameters)
		{
			var externalFile = this.UIFramework.GetSingleSelectedObject() as IExternalFile;
			SafetyParameterViewModelBase viewModel = this.CreateViewModel(externalFile);
			if (viewModel == null)
			{
				return;
			}

			SafetyParameterViewBase view = CreateView(viewModel);
			view.DataContext = viewModel;
			IEditorFrame2 editor = this.UIFramework.OpenEditorWindow("safetyparameterviewer", view);
			editor.Caption = string.Format("[{0}] - {1}", externalFile.Parent, externalFile.Manifest.ActionParameter);
			editor.IconName = "SafetyParameterViewer.Icon";
			editor.EndInit();
		}
	}
}
