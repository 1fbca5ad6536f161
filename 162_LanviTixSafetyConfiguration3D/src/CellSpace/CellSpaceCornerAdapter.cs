/*
 * Base adapter that binds one cell-space corner feature in the 3D view to its corner DTO in the
 * app service, keeping their positions in step both ways. Position changes from the service move
 * the feature in X and Y but keep its Z. Moving the feature's frame writes X and Y back to the
 * service when they differ by more than 0.1. Derived classes handle cell-space height changes,
 * using SetZ. The adapter also applies highlight messages from the event aggregator. Invalidating
 * the frame disposes the adapter and, when the service option allows, deletes the corner in the
 * service.
 */
using System;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.CellSpace
{
	public class CellSpaceCornerAdapter :
		IHandle<CellSpaceCornerListHighlightMessage>,
		IDisposable
	{
		#region Private Fields

		private readonly ISafetyCellSpaceCornerFeature cornerFeature;
		protected readonly ICellSpaceAppServiceOptionProxy AppService;
		protected readonly string ControllerId;
		private readonly IEventAggregator eventAggregator;
		private readonly IRenderService renderService;

		#endregion

		#region Constructors and Destructors

		protected CellSpaceCornerAdapter(ICellSpaceCornerDto cornerDto, ISafetyCellSpaceCornerFeature cornerFeature)
		{
			this.cornerFeature = cornerFeature;
			ControllerId = cornerFeature.ControllerId;
			CornerId = cornerFeature.CornerId;
			AppService = IoC.Get<ICellSpaceAppServiceOptionProxy>();
			eventAggregator = IoC.Get<IEventAggregator>();
			renderService = IoC.Get<IRenderService>();
			// The feature is placed from the DTO before any handler is attached.
			SetFrameCoordinates(cornerDto);
			this.cornerFeature.VisualObject.TransformationChanged += OnFrameMoved;
			this.cornerFeature.VisualObject.ObjectInvalidated += OnFrameDeleted;
			AppService.CornerPositionChanged += AppService_CornerPositionChanged;
			AppService.CellSpaceHeightChanged += AppService_CellSpaceHeightChanged;
			eventAggregator.Subscribe(this);
		}

		#endregion

		#region Public Properties

		public uint CornerId { get; }

		#endregion

		#region Public Methods and Operators

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Caliburn.Micro 5 delivers published messages through HandleAsync.
		public System.Threading.Tasks.Task HandleAsync(CellSpaceCornerListHighlightMessage message, System.Threading.CancellationToken cancellationToken)
		{
			Handle(message);
			return System.Threading.Tasks.Task.CompletedTask;
		}

		public void Handle(CellSpaceCornerListHighlightMessage message)
		{
			// Only a message for this controller and corner id changes the highlight, after which
			// a render is requested.
			if (!message.ControllerId.Equals(ControllerId) || !(message.CornerId == CornerId))
			{
				return;
			}
			cornerFeature.IsHighlighted = message.IsHighlighted;
			renderService.RequestRender();
		}

		public IFrameFeature GetFrame()
		{
			// Returns null when the visual object is not a frame feature.
			return cornerFeature.VisualObject as IFrameFeature;
		}

		public bool HasFrame(IFrameFeature frameFeature)
		{
			return cornerFeature.VisualObject.Equals(frameFeature);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Derived corner adapters must override this; the base version throws when a height change
		/// arrives.
		/// </summary>
		protected virtual void AppService_CellSpaceHeightChanged(object sender, CellSpaceEventArgs e)
		{
			throw new NotImplementedException("Method must be overridden.");
		}

		protected virtual void Dispose(bool disposing)
		{
			// Removes every subscription made in the constructor, then deletes the feature.
			eventAggregator.Unsubscribe(this);
			AppService.CornerPositionChanged -= AppService_CornerPositionChanged;
			AppService.CellSpaceHeightChanged -= AppService_CellSpaceHeightChanged;
			cornerFeature.VisualObject.TransformationChanged -= OnFrameMoved;
			cornerFeature.VisualObject.ObjectInvalidated -= OnFrameDeleted;
			cornerFeature.DeleteFeature();
		}

		protected virtual void OnFrameMoved(object sender, EventArgs e)
		{
			// Example: a frame at Px 100.05, Py 50.0 against a stored corner at 100.0, 50.0
			// differs by at most 0.1 on both axes, so nothing is written back. Px 100.2 would call
			// SetCornerPosition. Z is never sent.
			Matrix frameLocation = cornerFeature.VisualObject.TransformationInReference;
			ICellSpaceCornerDto cornerFromSafetyCell = AppService.GetCornerDto(CornerId, ControllerId);
			if (Math.Abs(frameLocation.Px - cornerFromSafetyCell.XCoordinate.Value) <= 0.1 &&
			    Math.Abs(frameLocation.Py - cornerFromSafetyCell.YCoordinate.Value) <= 0.1)
			{
				return;
			}
			AppService.SetCornerPosition(frameLocation.Px, frameLocation.Py, CornerId, ControllerId);
		}

		protected void SetZ(double z)
		{
			Vector3 pos = cornerFeature.GetPosition();
			// Differences under 0.1 are ignored. Otherwise only Z changes, and X and Y are kept.
			if (Math.Abs(pos.Z - z) < 0.1)
			{
				return;
			}
			var newPos = new Vector3(pos.X, pos.Y, z);
				cornerFeature.SetPosition(newPos);
		}

		private void AppService_CornerPositionChanged(object sender, CellSpaceCornerEventArgs e)
		{
			if (!ControllerId.Equals(e.ControllerId) || CornerId != e.CornerId)
			{
				return;
			}
			// As with corner additions, the updated DTO arrives as the sender.
			var cornerDto = sender as ICellSpaceCornerDto;
			if (cornerDto == null)
			{
				return;
			}
			SetFrameCoordinates(cornerDto);
		}

		private void OnFrameDeleted(object sender, EventArgs e)
		{
			// The adapter detaches first. The service-side deletion only follows when the
			// controller's option check passes.
			Dispose();
			if (AppService.EvaluateOption(ControllerId))
			{
				AppService.DeleteCorner(CornerId, ControllerId);
			}
		}

		private void SetFrameCoordinates(ICellSpaceCornerDto cornerDto)
		{
			Vector3 position = cornerFeature.GetPosition();
			// Z comes from the feature's current position, so a DTO update never changes the
			// height; that is left to SetZ.
			var targetPos = new Vector3(cornerDto.XCoordinate.Value, cornerDto.YCoordinate.Value, position.Z);
			if (position.EqualsThreshold(targetPos, 0.1))
			{
				return;
			}
			cornerFeature.SetPosition(targetPos);
		}

		#endregion
	}
}
