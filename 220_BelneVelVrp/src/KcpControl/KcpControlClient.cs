/*
 * Wraps calls into the native control library for a controller connection. Each public request
 * runs its native call through Request, which turns a false result, or a missing or unloadable
 * library, into that request's failure event. Events the native side reports come back through a
 * callback that Connect registers until registration succeeds, and are raised as KcpControlEvent
 * with the address decoded from a 32-bit value. Addresses cross the boundary as their four IPv4
 * bytes read in machine byte order.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using BelneVel.Common.Tracing;

namespace BelneVel.Vrp.KcpControl
{
    /// <summary>
    /// The pendant control connection to the controllers (native library <c>vrpctrldll.dll</c>):
    /// connect, focus, active/passive, keys, operation mode, USB drives and the RDP credentials.
    /// Each request's outcome comes back as <see cref="KcpControlEvent"/>; where the native library
    /// cannot be loaded (it exists on Windows only) a request fails with its failure event.
    /// </summary>
    public class KcpControlClient
    {
        private const uint TimeoutMs = 5000;

        /// <summary>Releases before this one use the legacy protocol.</summary>
        private static readonly Version LegacyModeBelow = new Version(8, 6);

        private readonly PrettyTraceSource trace;

        /// <summary>
        /// Held in a field for the client's lifetime, so the delegate handed to the native library
        /// is not collected while the library can still call it.
        /// </summary>
        private readonly NativeMethods.CallbackDelegate callback;

        /// <summary>
        /// Set only after a successful registration, so a failed registration is retried on the
        /// next Connect.
        /// </summary>
        private bool callbackSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="KcpControlClient"/> class.
        /// </summary>
        public KcpControlClient(PrettyTraceSource trace)
        {
            this.trace = trace;
            this.callback = this.OnNativeCallback;
        }

        /// <summary>
        /// Raised for each outcome of a request and for each event the controller reports.
        /// </summary>
        public event EventHandler<KcpControlEventArgs> KcpControlEvent;

        public void Connect(IPAddress address, Version releaseVersion)
        {
            // A null version means the current protocol. For example, 8.5 is below 8.6 and
            // connects in legacy mode, while 8.6 does not.
            bool legacy = releaseVersion != null && releaseVersion < LegacyModeBelow;
            // EnsureCallback runs inside the lambda, so a library missing at registration also
            // ends in ConnectFailed, and connect is not attempted when registration fails.
            this.Request(address, KcpControlEventType.ConnectFailed,
                () => this.EnsureCallback() && NativeMethods.vrpctrl_connect(ToUInt32(address), legacy, TimeoutMs));
        }

        public void Disconnect(IPAddress address)
        {
            this.Request(address, KcpControlEventType.DisconnectFailed,
                () => NativeMethods.vrpctrl_disconnect(ToUInt32(address)));
        }

        public void SetFocus(IPAddress address)
        {
            this.Request(address, KcpControlEventType.SetActiveFailed,
                () => NativeMethods.vrpctrl_setFocus(ToUInt32(address)));
        }

        public void SetActive(IPAddress address, Version releaseVersion)
        {
            // The active request is sent only when the focus change succeeded; a failure of either
            // raises SetActiveFailed.
            this.Request(address, KcpControlEventType.SetActiveFailed,
                () => NativeMethods.vrpctrl_setFocus(ToUInt32(address)) && NativeMethods.vrpctrl_doActiveRequest(TimeoutMs));
        }

        public void SetKey(uint key, bool pressed, Version releaseVersion)
        {
            this.Request(null, KcpControlEventType.BadConnectionStart,
                () => pressed ? NativeMethods.vrpctrl_keyPressed(key) : NativeMethods.vrpctrl_keyReleased(key));
        }

        public void SetOperationMode(uint mode, Version releaseVersion)
        {
            this.Request(null, KcpControlEventType.BadConnectionStart,
                () => NativeMethods.vrpctrl_setOpMode(mode));
        }

        public void ConnectUSBDevice(string path, string serialNumber)
        {
            // No failure type is given, so a failed mount raises no event.
            this.Request(null, null, () => NativeMethods.vrpctrl_mountUSB(path, serialNumber));
        }

        public void DisconnectUSBDevice(string path, string serialNumber)
        {
            this.Request(null, null, () => NativeMethods.vrpctrl_unmountUSB(path, serialNumber));
        }

        /// <summary>
        /// Reads the RDP logon the connected controller offers.
        /// </summary>
        public bool TryGetRdpServerCredentials(out string userName, out string password)
        {
            // Cleared first, so both are null on every path that returns false.
            userName = null;
            password = null;
            try
            {
                IntPtr user, pass;
                if (!NativeMethods.vrpctrl_getRdpServerCredentials(out user, out pass, TimeoutMs))
                {
                    return false;
                }

                // The strings are copied into managed memory before the native buffers are
                // released.
                userName = Marshal.PtrToStringAnsi(user);
                password = Marshal.PtrToStringAnsi(pass);
                NativeMethods.vrpctrl_free(out user);
                NativeMethods.vrpctrl_free(out pass);
                return true;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is BadImageFormatException)
            {
                // Only a missing or unloadable library is caught; other exceptions still reach the
                // caller.
                this.trace.WriteLine(System.Diagnostics.TraceEventType.Warning, "KcpControl: credentials not read: {0}", e.Message);
                return false;
            }
        }

        private bool EnsureCallback()
        {
            if (!this.callbackSet)
            {
                this.callbackSet = NativeMethods.vrpctrl_setCallback(this.callback);
            }

            return this.callbackSet;
        }

        private void Request(IPAddress address, KcpControlEventType? failure, Func<bool> call)
        {
            bool done;
            try
            {
                // Calling inside the try means that a library that cannot be found or loaded on
                // first use ends in the failure event. Any other exception propagates.
                done = call();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is BadImageFormatException)
            {
                this.trace.WriteLine(System.Diagnostics.TraceEventType.Warning, "KcpControl: {0}", e.Message);
                done = false;
            }

            if (!done && failure.HasValue)
            {
                this.Raise(address, failure.Value);
            }
        }

        private void OnNativeCallback(uint ip, int status)
        {
            this.Raise(new IPAddress(BitConverter.GetBytes(ip)), (KcpControlEventType)status);
        }

        private void Raise(IPAddress address, KcpControlEventType eventType)
        {
            this.KcpControlEvent?.Invoke(this, new KcpControlEventArgs(address, eventType));
        }

        private static uint ToUInt32(IPAddress address)
        {
            // Only the first four address bytes are read, so the address must be IPv4. A null
            // address throws out of the request's lambda.
            return BitConverter.ToUInt32(address.GetAddressBytes(), 0);
        }
    }
}
