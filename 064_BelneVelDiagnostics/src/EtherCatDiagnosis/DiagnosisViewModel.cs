/*
 * Lets the user pick a controller from SourceControllers and keeps one EtherCAT diagnosis model
 * for the current pick. Setting SelectedController disposes the old model and builds a new one.
 * The new model gets the controller's base address, a port map read through the site's
 * configuration service, and the UI culture's two-letter language code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using Syritia.Components;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.DiagnosisData;
using BelneVel.EtherCatDiagnosis.ViewModel;

namespace BelneVel.Diagnostics.EtherCatDiagnosis
{
	public class DiagnosisViewModel : ViewModelBase
	{
		private readonly ISite site;

		private IControllerViewModel selectedController;

		public DiagnosisViewModel(ISite site)
		{
			this.site = site;

			SourceControllers = new ObservableCollection<IControllerViewModel>();
		}

		private EtherCatDiagnosisViewModel etherCatDiagnosisViewModel;

		public EtherCatDiagnosisViewModel EtherCatDiagnosisViewModel
		{
			get { return etherCatDiagnosisViewModel; }
			set
			{
				etherCatDiagnosisViewModel = value;
				FirePropertyChanged("EtherCatDiagnosisViewModel");
			}
		}


		/// <summary>
		/// Gets or sets the selected controller.
		/// </summary>
		public IControllerViewModel SelectedController
		{
			get
			{
				return selectedController;
			}
			set
			{
				selectedController = value;
				// The old model is disposed and cleared before the null check, so picking null
				// leaves no model and listeners see the change.
				EtherCatDiagnosisViewModel?.Dispose();
				EtherCatDiagnosisViewModel = null;
				if (selectedController != null)
				{
					EtherCatDiagnosisViewModel = new EtherCatDiagnosisViewModel(selectedController.DeviceInfo.BaseAddress,
						GetPorts(),
						Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
				}
				FirePropertyChanged("SelectedController");
			}
		}


		/// <summary>
		/// Gets or sets the source controllers.
		/// </summary>
		/// <value>
		/// The source controllers.
		/// </value>
		public ObservableCollection<IControllerViewModel> SourceControllers { get; set; }

		/// <summary>
		/// Returns an empty map when the configuration service is missing or the section is not an
		/// array of entries.
		/// </summary>
		private Dictionary<MasterInstanceId, string> GetPorts()
		{
			var ret = new Dictionary<MasterInstanceId, string>();
			var cs = site.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
			if (cs == null)
				return ret;
			var sectionValue = cs.ReadConfiguration(EtherCatDiagnosisConfiguration.SectionName);
			var diagnosisConfiguration = sectionValue as EtherCatDiagnosisConfiguration[];
			if (diagnosisConfiguration != null)
			{
				foreach (var diagnosisEntry in diagnosisConfiguration)
				{
					MasterInstanceId id;
					// Entries whose Type does not parse are skipped, and a repeated type keeps the
					// port of its last entry.
					if (Enum.TryParse<MasterInstanceId>(diagnosisEntry.Type, out id))
						ret[id] = diagnosisEntry.Port.ToString();
				}
			}
			return ret;
		}
	}
}
