using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts
{
	public class RunDataEnvironment
	{
		/// <summary>
		/// Keyed by plan instance, so the same plan is validated at most once per project
		/// environment.
		/// </summary>
		private readonly Dictionary<InspectionPlan, InspectionPlanValidationResult> validatedInspectionPlans;

		private string projectName;

		public RunDataEnvironment()
		{
			this.validatedInspectionPlans =
				new Dictionary<InspectionPlan, InspectionPlanValidationResult>();

			// Starts as an empty read-only list so readers never meet null, matching the NotNull
			// contract.
			this.DeviceControllers = new ReadOnlyCollection<IReadOnlyDeviceController>(new List<IReadOnlyDeviceController>());
		}

		[NotNull]
		public Dictionary<InspectionPlan, InspectionPlanValidationResult> ValidatedInspectionPlans
		{
			get { return this.validatedInspectionPlans; }
		}

		[CanBeNull]
		public string ProjectPath { get; set; }

		/// <summary>
		/// Name of the project this run environment belongs to. If not explicitly set, this property defaults to the project name of <see cref="ProjectPath"/>.
		/// </summary>
		[CanBeNull]
		public string ProjectName
		{
			// An explicit name wins; otherwise "C:\p\Cell1.sub" gives "Cell1". With both unset the
			// result is null.
			get { return projectName ?? Path.GetFileNameWithoutExtension(ProjectPath); }
			set { projectName = value; }
		}

		/// <summary>
		/// Gets or sets the function folder path of the used inspection function path (e.g. FrameDiscovery).
		/// </summary>
		/// <value>
		/// The function folder path of the used inspection function path (e.g. FrameDiscovery).
		/// </value>
		[CanBeNull]
		public string FunctionFolderPath { get; set; }

		/// <summary>
		/// Gets or sets the object store.
		/// </summary>
		/// <value>
		/// The object store.
		/// </value>
		[CanBeNull]
		public IReadOnlyObjectStore ObjectStore { get; set; }

		/// <summary>
		/// Gets or sets the device controllers.
		/// </summary>
		/// <value>
		/// The device controllers.
		/// </value>
		[NotNull]
		public ReadOnlyCollection<IReadOnlyDeviceController> DeviceControllers { get; set; }
	}
}
