/*
 * Adapts a VrcInstanceWrapper to IVrcInstanceWrapper, forwarding commands to it and re-raising its
 * events. Lifecycle events are subscribed in the constructor. Joint and output events are
 * subscribed only once the instance reports Booted, so nothing about positions or outputs is
 * raised before boot. Dispose also disposes the wrapped instance.
 */
using System;
using System.Collections.ObjectModel;
using LanviTix.Programming.Online.Connection.ServiceHost;
using BelneVel.KrlController.Core.Signals;
using TelveVo.Rrs2;

// ReSharper disable IdentifierTypo
namespace LanviTix.Programming.Online.Connection.VRC
{
    public class LandaliaVrcInstanceWrapper : IVrcInstanceWrapper
    {
        private readonly VrcInstanceWrapper instanceWrapper;
        private bool disposed;

        public LandaliaVrcInstanceWrapper(VrcInstanceWrapper instanceWrapper)
        {
            this.instanceWrapper = instanceWrapper;
            this.instanceWrapper.Connected += OnConnected;
            this.instanceWrapper.Created += OnCreated;
            this.instanceWrapper.Booted += OnBooted;
        }

        public event EventHandler<InstanceBootedEventArgs> Booted;
        public event EventHandler<InstanceConnectedEventArgs> Connected;
        public event EventHandler<InstanceCreatedEventArgs> Created;
        public event EventHandler<JointValuesChangedEventArgs> JointValuesChanged;
        public event EventHandler<OuputChangedEventArgs> OutputChanged;

        public void WriteSignalToController(Signal signal)
        {
            // The cast throws InvalidCastException unless the signal value is a boxed bool. The
            // value is written as a binary input at the signal's index.
            var value = (bool) signal.Value;
            instanceWrapper.SetInputValue(0, TelveVo.Rrs2.SignalType.Binary, signal.Index, value);
        }

        public InstanceState State => instanceWrapper.State;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ReadOnlyCollection<double> GetJointPositions() => instanceWrapper.GetJointsPositions();

        public void SetJointReportInterval(int i)
        {
            instanceWrapper.SetJointReportInterval(i);
        }

        public void Connect()
        {
            instanceWrapper.Connect();
        }

        public void Boot()
        {
            instanceWrapper.Boot();
        }

        public void Disconnect()
        {
            instanceWrapper.Disconnect();
        }

        public void DeleteInstance()
        {
            instanceWrapper.DeleteInstance();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed & disposing)
            {
                Connected -= OnConnected;
                Booted -= OnBooted;
                Created -= OnCreated;
                JointValuesChanged -= OnJointValuesChanged;
                OutputChanged -= OnOutputChanged;
                
                // The wrapped instance is disposed here, so it belongs to this wrapper.
                instanceWrapper.Dispose();
            }

            disposed = true;
        }

        private void OnBooted(object sender, InstanceBootedEventArgs e)
        {
            // Joint and output forwarding starts here, after boot, instead of in the constructor.
            instanceWrapper.JointValuesChanged += OnJointValuesChanged;
            instanceWrapper.OutputChanged += OnOutputChanged;
            Booted?.Invoke(this, e);
        }

        private void OnConnected(object sender, InstanceConnectedEventArgs e)
        {
            Connected?.Invoke(this, e);
        }

        private void OnCreated(object sender, InstanceCreatedEventArgs e)
        {
            Created?.Invoke(this, e);
        }

        private void OnJointValuesChanged(object sender, JointValuesChangedEventArgs e)
        {
            JointValuesChanged?.Invoke(this, e);
        }
        
        private void OnOutputChanged(object sender, OuputChangedEventArgs e)
        {
            // Re-raised with the original sender rather than this wrapper, unlike the other
            // events.
            OutputChanged?.Invoke(sender, e);
        }
    }
}
