using System;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Extensions
{
    public static class PositionFrameExtensions
    {
        #region Transformation was changed

        /// <summary>
        ///     Gets the object that exposes events for changes (from inside the Create 3D view)
        ///     to the <see cref="IPositionFrame.Transformation"/> of this <see cref="IPositionFrame"/>.
        /// </summary>
        /// <param name="positionFrame">The position frame.</param>
        /// <returns></returns>
        public static EventSetAccessor<IPositionFrame> TransformationHasChanged(
            this IPositionFrame positionFrame)
        {
            // The frame is checked here, but a missing aggregator or event set gives null rather
            // than an exception.
            if (positionFrame == null)
                throw new ArgumentNullException(nameof(positionFrame));

            // The accessor is scoped to this frame, so subscribers receive only its transformation
            // changes.
            return IoC.Get<IEventAggregator3DTransformationChanging>()?
                      .PositionTransformationHasChanged?.GetAccessor(positionFrame);
        }

        #endregion
    }
}
