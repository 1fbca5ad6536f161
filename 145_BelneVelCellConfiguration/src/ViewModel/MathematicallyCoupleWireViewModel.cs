/*
 * Backs a dashed wire between two kinematic machine nodes in the cell graph. It shows whether the
 * target machine's root frame has been measured and which tools and bases of the source controller
 * refer to that machine. The root frame, the filtered tool and base lists and their description
 * strings are computed lazily on first read and then cached in fields. Two subscriptions, to the
 * source machine's object store and to the target machine's geometric state list, call Refresh,
 * which drops every cache and raises change notifications so bound views read fresh values.
 * Dispose removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Media;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;

namespace BelneVel.CellConfiguration.ViewModel
{
	public class MathematicallyCoupleWireViewModel : WireViewModel, IMathematicallyCoupleGraphLink
	{
		/// <summary>
		/// Names of domain objects whose creation, change or removal makes OnObjectStoreChanged
		/// refresh the wire.
		/// </summary>
		private const string LocalBasePointPathName = "Properties#GeometricStateOffset";
		private const string MeasuredFramePropetyName = "Properties#MeasuredFrame";
		private readonly IKinematicMachine fromKinematicMachine;
		private readonly IObjectStore objectStore;
		private readonly IDomainObjectList<IGeometricState> toGeometricStates;
		private readonly IKinematicMachine toKinematicMachine;
		private readonly IToolBaseManagement toolBaseManagement;
		private string basesDescription;
		/// <summary>
		/// Null means not computed yet; Frame.Zero is cached when no measurement data exists, so
		/// the lookup is not repeated until Refresh clears it.
		/// </summary>
		private Frame? masterRootFrame;
		private string toolsDescription;
		private List<IFrameTcpBaseReference> usedBases;
		private List<IFrameTcpBaseReference> usedTools;

		public MathematicallyCoupleWireViewModel(KinematicMachineNodeViewModel fromNode, KinematicMachineNodeViewModel toNode, IToolBaseManagement toolBaseManagement) : base(fromNode, toNode, WireType.CoupledMathematically)
		{
			this.toolBaseManagement = toolBaseManagement;

			fromKinematicMachine = fromNode.KinematicMachine;
			toKinematicMachine = toNode.KinematicMachine;

			// The store is taken from the source machine, and the event keeps a reference from the
			// store to this wire until Dispose detaches the handler.
			objectStore = fromKinematicMachine.GetService<IObjectStore>();
			objectStore.ObjectStoreChanged += OnObjectStoreChanged;

			// Measurement data is read through the source node's controller and paths of the
			// current cell; GetMasterRootFrame asks it for the target machine's data.
			MeasurementDataAccessor = new MeasurementDataAccessor(FromNode.DeviceController, objectStore, new HashedPathProvider(FromNode.Owner.CurrentCell));

			toGeometricStates = toKinematicMachine.GeometricStates;
			toGeometricStates.ListChanged += OnMasterMachineGeometricStatesListChanged;
		}

		public MadaConfiguration.Interfaces.IMeasurementDataAccessor MeasurementDataAccessor { get; private set; }

		/// <summary>
		/// Returns the cached frame if there is one; otherwise caches Frame.Zero first, then
		/// replaces it with the target machine's measured frame when one is found.
		/// </summary>
		public Frame GetMasterRootFrame()
		{
			if (masterRootFrame != null)
				return masterRootFrame.Value;

			masterRootFrame = Frame.Zero;

			Frame? frame = MeasurementDataAccessor.GetMeasurementData(toKinematicMachine);
			if (frame != null)
				masterRootFrame = frame.Value;

			return masterRootFrame.Value;
		}

		/// <summary>
		/// Builds a new, uncached string on each call, joining entries with a comma and a line
		/// break, whereas BasesDescription uses only Environment.NewLine and is cached.
		/// </summary>
		public string GetUsedBasesDescription()
		{
			return GetDescription(UsedBases, ", \r\n");
		}

		public string GetUsedToolsDescription()
		{
			return GetDescription(UsedTools, ", \r\n");
		}

		public string BasesDescription
		{
			get { return basesDescription ?? (basesDescription = GetDescription(UsedBases, Environment.NewLine)); }
		}

		public bool BasesExists
		{
			get { return UsedBases.Count > 0; }
		}

		public override string InfoText
		{
			get { return WireTypePresentation; }
		}

		public bool IsFrameSet
		{
			get { return !GetMasterRootFrame().IsEmpty; }
		}

		public bool ToolsOrBasesExists
		{
			get { return BasesExists || ToolsExists; }
		}

		public string RootFrameDescription
		{
			get
			{
				if (!IsFrameSet)
					return Properties.Resources.IsNotMeasured;

				return GetMasterRootFrame().ToString();
			}
		}

		/// <summary>
		/// Dark green only when the root frame is set and at least one tool or base refers to the
		/// target machine; red in every other case.
		/// </summary>
		public override Brush Stroke
		{
			get { return IsFrameSet && ToolsOrBasesExists ? Brushes.DarkGreen : Brushes.Red; }
		}

		public override DoubleCollection StrokeDashArray
		{
			// A new collection on each read: dashes of 10 and gaps of 5, in units of the stroke
			// thickness.
			get { return new DoubleCollection { 10, 5 }; }
		}

		public string ToolsDescription
		{
			get { return toolsDescription ?? (toolsDescription = GetDescription(UsedTools, Environment.NewLine)); }
		}

		public bool ToolsExists
		{
			get { return UsedTools.Count > 0; }
		}

		/// <summary>
		/// Bases of the source machine's controller that belong to the target machine, filtered by
		/// FilterByMachine and sorted by Compare; the list is built once and reused until Refresh
		/// clears it.
		/// </summary>
		public IList<IFrameTcpBaseReference> UsedBases
		{
			get
			{
				if (usedBases == null)
				{
					usedBases = toolBaseManagement.GetBases(fromKinematicMachine.Controller).Where(FilterByMachine).ToList();
					usedBases.Sort(Compare);
				}

				return usedBases;
			}
		}

		public IList<IFrameTcpBaseReference> UsedTools
		{
			get
			{
				if (usedTools == null)
				{
					usedTools = toolBaseManagement.GetTools(fromKinematicMachine.Controller).Where(FilterByMachine).ToList();
					usedTools.Sort(Compare);
				}

				return usedTools;
			}
		}

		/// <summary>
		/// Handlers are detached only when disposing managed state; the base class is disposed in
		/// every case.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				objectStore.ObjectStoreChanged -= OnObjectStoreChanged;
				toGeometricStates.ListChanged -= OnMasterMachineGeometricStatesListChanged;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Orders by Index with 0 treated as int.MaxValue, so unnumbered entries go last: indexes
		/// 3, 0, 1 sort to 1, 3, 0.
		/// </summary>
		private static int Compare(IFrameTcpBaseReference x, IFrameTcpBaseReference y)
		{
			int leftIndex = x.Index;
			if (leftIndex == 0)
				leftIndex = int.MaxValue;

			int rightIndex = y.Index;
			if (rightIndex == 0)
				rightIndex = int.MaxValue;

			return leftIndex.CompareTo(rightIndex);
		}

		/// <summary>
		/// Keeps a reference whose object is the target machine itself, or has the target machine
		/// among the physical objects between the world and it; a reference with no object is
		/// dropped.
		/// </summary>
		private bool FilterByMachine(IFrameTcpBaseReference frame)
		{
			if (frame.ReferencedObject == null)
				return false;

			if (ReferenceEquals(frame.ReferencedObject, toKinematicMachine))
				return true;

			return frame.ReferencedObject.GetPhysicalObjectsBetweenWorldAndMe().OfType<IKinematicMachine>().Any(k => ReferenceEquals(k, toKinematicMachine));
		}

		/// <summary>
		/// Returns the NoneDefined resource for an empty collection; otherwise joins the GetName
		/// texts of the entries, putting the separator only between entries.
		/// </summary>
		private static string GetDescription(ICollection<IFrameTcpBaseReference> frameOrTcpReferences, string seperator)
		{
			if (frameOrTcpReferences.Count == 0)
				return Properties.Resources.NoneDefined;

			StringBuilder stringBuilder = new StringBuilder();

			foreach (IFrameTcpBaseReference frameOrTcpReference in frameOrTcpReferences)
			{
				if (stringBuilder.Length > 0)
					stringBuilder.Append(seperator);

				stringBuilder.Append(GetName(frameOrTcpReference));
			}

			return stringBuilder.ToString();
		}

		private static string GetName(IFrameTcpBaseReference frameOrTcpReference)
		{
			// Index 0 is shown as a question mark: index 4 named Gripper gives "4: Gripper", while
			// index 0 with no name gives "?: " followed by the NoName resource.
			string indexText = frameOrTcpReference.Index == 0 ? "?: " : frameOrTcpReference.Index + ": ";
			string name = string.IsNullOrEmpty(frameOrTcpReference.DisplayName) ? Properties.Resources.NoName : frameOrTcpReference.DisplayName;

			return indexText + name;
		}

		private void OnMasterMachineGeometricStatesListChanged(object sender, ListChangedEventArgs listChangedEventArgs)
		{
			Refresh();
		}

		private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
		{
			// Created, changed and removed objects are checked together; the first match refreshes
			// and returns, so one event triggers Refresh at most once.
			foreach (IDomainObject domainObject in e.ChangedDomainObjects.Union(e.CreatedDomainObjects).Union(e.RemovedDomainObjects))
			{
				if (domainObject.Name == MeasuredFramePropetyName || domainObject.Name == LocalBasePointPathName)
				{
					Refresh();
					return;
				}

				var frameOrTcpReference = domainObject as IFrameTcpBaseReference;
				// A tool or base reference that points at the target machine affects the used
				// lists, so they must be rebuilt.
				if (frameOrTcpReference != null && Equals(frameOrTcpReference.ReferencedObject, toKinematicMachine))
				{
					Refresh();
					return;
				}
			}
		}

		/// <summary>
		/// Clears every cache so the next read recomputes it, then notifies all properties derived
		/// from those caches, including Stroke and the description texts.
		/// </summary>
		private void Refresh()
		{
			masterRootFrame = null;
			usedBases = null;
			usedTools = null;

			basesDescription = null;
			toolsDescription = null;

			RaisePropertyChanged("UsedBases", null, null);
			RaisePropertyChanged("UsedTools", null, null);

			RaisePropertyChanged("IsFrameSet", null, null);
			RaisePropertyChanged("BasesExists", null, null);
			RaisePropertyChanged("ToolsExists", null, null);
			RaisePropertyChanged("ToolsOrBasesExists", null, null);
			RaisePropertyChanged("Stroke", null, null);

			RaisePropertyChanged("InfoText", null, null);

			RaisePropertyChanged("RootFrameDescription", null, null);

			RaisePropertyChanged("BasesDescription", null, null);
			RaisePropertyChanged("ToolsDescription", null, null);
		}
	}
}
