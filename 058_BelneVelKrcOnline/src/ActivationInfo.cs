using System;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.AtomsServices.Interfaces.Activation;


namespace BelneVel.KrcOnline
{
    /// <summary>
    /// <para>Holds the current activation information for selected controller and is able to raise events
    /// depending on activation process state.</para>
    /// (Singleton)
    /// </summary>
    internal class ActivationInfo : IActivationInfoService
    {
        #region Singleton

        private static ActivationInfo instance;

        public static ActivationInfo Instance
        {
            // The instance is created on first access, and every caller of Instance shares the
            // same Activated and ActivationFailed subscribers.
            get { return instance ?? ( instance = new ActivationInfo() ); }
        }

        #endregion

        #region Add events (public)

        public event EventHandler<ActivationEventArgs> Activated;
        public event EventHandler<ActivationEventArgs> ActivationFailed;
        

        #endregion

        #region Raise Events (internal)

        /// <summary>
        /// Raises the activated event (internal, because Atoms.Device doesn't need to know ActivationInfo).
        /// </summary>
        internal void RaiseActivated( IDeviceController controller, FullDeviceInfo deviceInfo )
        {
            // The controller and its device info are packed into one ActivationEventArgs, so
            // subscribers receive both together.
            this.RaiseActivated( new ActivationEventArgs( controller, deviceInfo ) );
        }

        /// <summary>
        /// Raises the activation failed event (internal, because Atoms.Device doesn't need to know ActivationInfo).
        /// </summary>
        internal void RaiseActivationFailed( IDeviceController controller, FullDeviceInfo deviceInfo )
        {
            this.RaiseActivationFailed( new ActivationEventArgs( controller, deviceInfo ) );
        }

        #endregion

        #region Private Event Raisers

        private void RaiseActivationFailed( ActivationEventArgs e )
        {
            // The delegate is copied to a local first. A subscriber removed between the null check
            // and the call therefore cannot cause a NullReferenceException.
            var handler = this.ActivationFailed;
            if ( handler != null )
            {
                handler( this, e );
            }
        }

        private void RaiseActivated( ActivationEventArgs e )
        {
            var handler = this.Activated;
            if ( handler != null )
            {
                handler( this, e );
            }
        }

        #endregion
    }

}
