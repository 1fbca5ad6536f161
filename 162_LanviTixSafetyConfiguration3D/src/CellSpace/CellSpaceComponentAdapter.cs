/*
 * Keeps a 3D cell-space component for one controller in step with the cell-space app service. The
 * constructor resolves its services from the IoC container and creates the component and its
 * geometry. It then builds a bottom and a top corner adapter for each corner DTO the service
 * reports, and only after that subscribes to service and robot events. Corner events add or
 * dispose adapters for matching corner ids, while robot world changes and robot exchanges
 * re-attach the component. Dispose unhooks these handlers, disposes the corners and geometry, and
 * deletes the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.CellSpace
{
	public sealed class CellSpaceComponentAdapter : IDisposable
	{
		#region Private Fields

		private readonly IApplication application;
		private readonly ICellSpaceAppServiceOptionProxy appService;
		private readonly string controllerId;
		private readonly List<CellSpaceCornerAdapter> enabledCorners;
		private readonly CellSpaceGeometryAdapter geometryAdapter;
		private readonly IKinematicTracker kinematicTracker;
		private readonly ISafetyConfigRobotExchangeHandler robotExchangeHandler;
		private bool disposed;

		#endregion

		public CellSpaceComponentAdapter(string controllerId)
		{
			this.controllerId = controllerId;
			application = IoC.Get<IApplication>();
			appService = IoC.Get<ICellSpaceAppServiceOptionProxy>();
			kinematicTracker = IoC.Get<IKinematicTracker>();
			robotExchangeHandler = IoC.Get<ISafetyConfigRobotExchangeHandler>();
			enabledCorners = new List<CellSpaceCornerAdapter>(appService.GetCornerDtos(controllerId).Count());
			// CellComponent must exist before the geometry adapter and InitCorners, because both
			// create features from it.
			CellComponent = SafetyCellSpaceComponent.Create(controllerId, application);
			geometryAdapter = new CellSpaceGeometryAdapter(CellComponent.CreateGeometry());
			InitCorners();
			// Subscribing last means the handlers only run once the component and its initial
			// corners exist.
			AddListeners();
		}

		#region Public Properties

		public ISafetyCellSpaceComponent CellComponent { get; private set; }

		#endregion

		#region Public Methods and Operators

		/// <summary>
		///     Calls dispose for corner adapters and cell.
		/// </summary>
		public void Dispose()
		{
			// A second call skips the cleanup, so handlers are not removed twice and the component
			// is not deleted again.
			if (!disposed)
			{
				ClearCorners();
				appService.CornerAdded -= AppService_CornerAdded;
				appService.CornerDeleted -= AppService_CornerDeleted;
				kinematicTracker.RobotWorldNodeChanged -= KinematicTracker_RobotWorldNodeChanged;
				robotExchangeHandler.RobotExchanged -= RobotExchangeHandler_RobotExchanged;
				geometryAdapter.Dispose();

				CellComponent?.DeleteSimComponent();
				CellComponent = null;
			}
			disposed = true;
		}

		#endregion

		#region Methods

		private void AddListeners()
		{
			appService.CornerAdded += AppService_CornerAdded;
			appService.CornerDeleted += AppService_CornerDeleted;
			kinematicTracker.RobotWorldNodeChanged += KinematicTracker_RobotWorldNodeChanged;
			robotExchangeHandler.RobotExchanged += RobotExchangeHandler_RobotExchanged;
		}

		private void AppService_CornerAdded(object sender, CellSpaceCornerEventArgs e)
		{
			if (!controllerId.Equals(e.ControllerId))
			{
				return;
			}
			// The service passes the new corner DTO as the sender. Events for another controller,
			// or whose sender is not a DTO, are ignored.
			var cornerDto = sender as ICellSpaceCornerDto;
			if (cornerDto == null)
			{
				return;
			}
			CreateNewCorners(cornerDto);
		}

		private void AppService_CornerDeleted(object sender, CellSpaceCornerEventArgs e)
		{
			if (!controllerId.Equals(e.ControllerId))
			{
				return;
			}
			// The bottom and top adapters share the deleted corner id, so both are disposed.
			// ToList takes a snapshot of the matches because removing from enabledCorners while
			// enumerating it would throw.
			foreach (var corner in enabledCorners.Where(corner => corner.CornerId == e.CornerId).ToList())
			{
				corner.Dispose();
				enabledCorners.Remove(corner);
			}
			// Afterwards the selection moves to the cell component, but only if its visual object
			// is present and valid.
			var geometryObject = CellComponent?.VisualObject;
			if (geometryObject == null || !geometryObject.IsValid)
			{
				return;
			}
			application.SelectionManager.SetSelection(CellComponent.VisualObject);
		}

		private void ClearCorners()
		{
			foreach (var enabledCorner in enabledCorners)
			{
				enabledCorner.Dispose();
			}
			enabledCorners.Clear();
		}

		private void CreateNewCorners(ICellSpaceCornerDto cornerDto)
		{
			// Each corner DTO yields two features with the same corner id, one wrapped as the
			// bottom corner and one as the top, so enabledCorners holds two adapters per corner.
			ISafetyCellSpaceCornerFeature bottomCell = CellComponent.CreateCorner(cornerDto.CornerId);
			ISafetyCellSpaceCornerFeature topCell = CellComponent.CreateCorner(cornerDto.CornerId);
			var bottomCorner = new BottomCellSpaceCornerAdapter(cornerDto, bottomCell);
			var topCorner = new TopCellSpaceCornerAdapter(cornerDto, topCell);
			enabledCorners.Add(bottomCorner);
			enabledCorners.Add(topCorner);
		}

		private void InitCorners()
		{
			var cornerDtos = appService.GetCornerDtos(controllerId);

			foreach (ICellSpaceCornerDto cornerDto in cornerDtos)
			{
				CreateNewCorners(cornerDto);
			}
		}
		
		private void KinematicTracker_RobotWorldNodeChanged(object sender, RobotWorldNodeChangedEventArgs e)
		{
			// The component's root node is re-parented under the new robot world only for this
			// controller, and only when the service's option check passes for it.
			if (!e.ControllerId.Equals(controllerId) || !appService.EvaluateOption(controllerId))
			{
				return;
			}
			CellComponent.VisualObject.RootNode.AttachTo(e.NewRobotWorld);
		}

		private void RobotExchangeHandler_RobotExchanged(object sender, RobotExchangedEventArgs e)
		{
			if (!e.ControllerIds.Contains(controllerId))
			{
				return;
			}
			// A robot exchange that lists this controller among its ids re-attaches the component
			// to its world node.
			CellComponent.AttachToWorldNode();
		}
		#endregion
	}
}
