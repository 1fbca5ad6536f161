using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Service
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using LanviTix.MotionSimulationInterface.RrsMotion;

    /// <summary>
    /// Event arguments with new data for SweptVolume rendering service.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "All in one file.")]
    public class SweptVolumeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SweptVolumeEventArgs"/> class.
        /// </summary>
        /// <param name="dataCollection">Interpolation data.</param>
        public SweptVolumeEventArgs(IRrsInterpolationDataCollection dataCollection)
        {
            // The collection reference is kept as given, not copied, so later changes to it show
            // through to every handler reading the event.
            this.DataCollection = dataCollection;
        }

        /// <summary>
        /// Gets Interpolation data.
        /// </summary>
        /// <value>
        /// The interpolation data.
        /// </value>
        public IRrsInterpolationDataCollection DataCollection { get; }
    }
}
