/*
 * Represents one corner of a controller's cell space in the editor's list. It holds the corner's X
 * and Y, sends edits to the app service and takes back accepted or validated positions through
 * CornerPositionChanged. Selecting and hovering publish messages on the event aggregator keyed by
 * corner id and controller id. The cell space editor creates these objects and disposes them
 * whenever it rebuilds the list. Dispose removes the event subscription and restores valid values.
 */
using System;
using System.Windows.Input;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.Utils.Commands;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.CellSpace
{
    public sealed class CornerViewModel : InputErrorAware, IDisposable
    {
        private readonly ICellSpaceAppServiceOptionProxy appService;
        private readonly string controllerId;
        private readonly uint cornerId;
        private readonly IEventAggregator eventAggregator;
        private bool isSelected;
        private ICommand removeButtonClick;
        private string xUnit;
        private double xVal;
        private string yUnit;
        private double yVal;

        public CornerViewModel(
            ICellSpaceCornerDto corner,
            IEventAggregator eventAggregator,
            string controllerId,
            ICellSpaceAppServiceOptionProxy appService
        )
        {
            this.eventAggregator = eventAggregator;
            this.controllerId = controllerId;
            this.appService = appService;
            cornerId = corner.CornerId;
            // Backing fields are set directly, so building the view model does not send a position
            // to the app service.
            xVal = corner.XCoordinate.Value;
            yVal = corner.YCoordinate.Value;
            XUnit = corner.XCoordinate.Unit;
            YUnit = corner.YCoordinate.Unit;

            appService.CornerPositionChanged += AppService_CornerPositionChanged;
        }

        public void Dispose()
        {
            appService.CornerPositionChanged -= AppService_CornerPositionChanged;
            RestoreValidValues();
        }

        public bool IsSelected
        {
            get => isSelected;
            // Only the change to true publishes a selection message. Deselecting only raises the
            // notification. The equality check stops a repeated assignment from publishing the
            // message twice.
            set
            {
                if (value == isSelected)
                {
                    return;
                }

                isSelected = value;
                if (isSelected)
                {
                    eventAggregator.Publish(new CellSpaceCornerListSelectionMessage(cornerId, controllerId));
                }

                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        /// <summary>
        /// Shown numbers start at 1: CornerId 0 is displayed as 1. The editor's SetSelectedCorner
        /// relies on this offset.
        /// </summary>
        public uint Number => cornerId + 1;

        public ICommand RemoveButtonClick => removeButtonClick ??= new RelayCommand(RemoveCorner, true);

        public double X
        {
            get => xVal;
            set
            {
                if (Equals(value, xVal))
                {
                    return;
                }

                xVal = value;
                // The service takes both coordinates together, so the current Y is sent along with
                // it. Example: setting X to 5 while Y is 3 calls SetCornerPosition(5, 3, cornerId,
                // controllerId).
                appService.SetCornerPosition(value, Y, cornerId, controllerId);
                NotifyOfPropertyChange(() => X);
            }
        }

        public string XUnit
        {
            get => xUnit;
            private set
            {
                if (value == xUnit)
                {
                    return;
                }

                xUnit = value;
                NotifyOfPropertyChange(() => XUnit);
            }
        }

        public double Y
        {
            get => yVal;
            set
            {
                if (Equals(value, yVal))
                {
                    return;
                }

                yVal = value;
                appService.SetCornerPosition(X, value, cornerId, controllerId);
                NotifyOfPropertyChange(() => Y);
            }
        }

        public string YUnit
        {
            get => yUnit;
            private set
            {
                if (value == yUnit)
                {
                    return;
                }

                yUnit = value;
                NotifyOfPropertyChange(() => YUnit);
            }
        }

        public void PublishCornerHighlighted()
        {
            eventAggregator.Publish(
                new CellSpaceCornerListHighlightMessage(cornerId, controllerId, true)
            );
        }

        public void PublishCornerNotHighlighted()
        {
            eventAggregator.Publish(
                new CellSpaceCornerListHighlightMessage(cornerId, controllerId, false)
            );
        }

        public void SelectCorner()
        {
            IsSelected = true;
        }

        private void AppService_CornerPositionChanged(object sender, CellSpaceCornerEventArgs e)
        {
            // Every corner in the list subscribes to the same event, so each one ignores events
            // for other corner ids or other controllers.
            if (e.CornerId != cornerId || !e.ControllerId.Equals(controllerId))
            {
                return;
            }

            // With no validation info, the sender is taken as the accepted corner. Fields are
            // written directly so the position is not sent back to the service. A sender that is
            // not an ICellSpaceCornerDto is ignored.
            if (e.ValidationInfo == null)
            {
                if (!(sender is ICellSpaceCornerDto cornerDto))
                {
                    return;
                }

                xVal = cornerDto.XCoordinate.Value;
                yVal = cornerDto.YCoordinate.Value;
                XUnit = cornerDto.XCoordinate.Unit;
                YUnit = cornerDto.YCoordinate.Unit;

                NotifyOfPropertyChange(() => X);
                NotifyOfPropertyChange(() => Y);
                return;
            }

            // Validation results are attached under the bound property names, then the validated
            // coordinates replace the typed ones. The units are updated after the X and Y
            // notifications.
            this.CheckValidationResult(nameof(X), e.ValidationInfo.XValidation);
            this.CheckValidationResult(nameof(Y), e.ValidationInfo.YValidation);
            xVal = e.ValidationInfo.XValidation.ValidatedValue;
            yVal = e.ValidationInfo.YValidation.ValidatedValue;

            NotifyOfPropertyChange(() => X);
            NotifyOfPropertyChange(() => Y);
            XUnit = e.ValidationInfo.XValidation.Unit;
            YUnit = e.ValidationInfo.YValidation.Unit;
        }

        /// <summary>
        /// Only asks the service to delete the corner. The list is rebuilt by the editor's
        /// CornerDeleted handler, which also disposes this view model.
        /// </summary>
        private void RemoveCorner(object obj)
        {
            appService.DeleteCorner(cornerId, controllerId);
        }
    }
}
