/*
 * Base port view model that exposes a port identification's full name and port name and relays its
 * change notifications. Every identification property change is raised again under the same name.
 * A PortName change also raises Name, because Name is read from PortName. A null identification is
 * allowed: Name and FullName then return null and no handler is attached. Dispose(true) detaches
 * the relay handler.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    using System;
    using System.ComponentModel;
    using Interfaces;
    using ModuleEditor.ViewModel;
    using BelneVel.CoreUtil.Windows;

    public class PortViewModel : NotifyPropertyChanged, IPortViewModel
    {
        #region Construction

        protected PortViewModel(IPortIdentification portIdentification)
        {
            this.PortIdentification = portIdentification;
            // Guarded because the identification may be null.
            if (this.PortIdentification != null)
            {
                this.PortIdentification.PropertyChanged += this.PortIdentificationPropertyChanged;
            }
        }

        #endregion

        #region Private methods

        private void PortIdentificationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.FirePropertyChanged(e.PropertyName);
            // Name is read from PortName, so bindings on Name need their own notification.
            if (e.PropertyName == nameof(IPortIdentification.PortName))
            {
                this.FirePropertyChanged(nameof(this.Name));
            }
        }

        #endregion

        #region Public properties

        public string FullName => this.PortIdentification?.FullName;

        public IPortIdentification PortIdentification { get; }

        public string Name => this.PortIdentification?.PortName;

        #endregion

        #region Virtual methods

        /// <summary>
        /// The derived classes shown call this base last, so their own unsubscriptions run before
        /// the identification handler is removed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && this.PortIdentification != null)
            {
                this.PortIdentification.PropertyChanged -= this.PortIdentificationPropertyChanged;
            }
        }
        #endregion Virtual methods

        #region IDisposable implementation

        /// <summary>
        /// Disposes the port view model.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable implementation
    }
}
