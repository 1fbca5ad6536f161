/*
 * Wraps a native VrcInstance pointer in a disposable managed object. Each command method or
 * property forwards to a matching Module1.vrc_* function and passes the pointer read through
 * VrcInstancePtr, which throws ObjectDisposedException once the stored pointer is null. After each
 * native call, GC.KeepAlive(this) keeps the wrapper reachable until that call has returned.
 * Notifications travel the other way: private On* callbacks, whose signatures match the private
 * delegate types at the end of the class, build event-argument objects and raise the public events
 * with this wrapper as sender. Instances come from Wrap, and both Dispose and Destroy go through
 * CleanUp.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using std;

namespace TelveVo.Rrs2
{
    public partial class VrcInstanceWrapper : IDisposable
    {
        /// <summary>
        /// The value is passed through unchecked, so any range rule for the interval belongs to the
        /// native function.
        /// </summary>
        public unsafe void SetJointReportInterval(int value)
        {
            Module1.vrc_vrcSetJointReportInterval(VrcInstancePtr, value);
            // Without this call, the wrapper could become unreachable as soon as VrcInstancePtr
            // has been read, while native code is still working on the pointer; every native call
            // below ends the same way.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Boot, Connect and Disconnect return nothing, so the outcome of the native call is not
        /// surfaced by these methods.
        /// </summary>
        public unsafe void Boot()
        {
            Module1.vrc_vrcBoot(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        public unsafe void Connect()
        {
            Module1.vrc_vrcConnect(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        public unsafe void Disconnect()
        {
            Module1.vrc_vrcDisconnect(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The delete request is sent, but _vrcInstance is left set, so VrcInstancePtr keeps
        /// returning the same pointer afterwards; only clearing _vrcInstance makes later calls
        /// throw ObjectDisposedException.
        /// </summary>
        public unsafe void DeleteInstance()
        {
            Module1.vrc_vrcDeleteInstance(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Each read makes a fresh native call; nothing is cached in the wrapper.
        /// </summary>
        public unsafe bool IsVirtualTimeSupported
        {
            // U1 marshals the bool as a single byte, matching a one-byte native bool instead of
            // the four-byte default.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var returnValue = Module1.vrc_vrcIsVirtualTimeSupported(VrcInstancePtr);
                GC.KeepAlive(this);
                return returnValue;
            }
        }
        /// <summary>
        /// The native bool result is returned unchanged to the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool EnterSimulationMode()
        {
            var returnValue = Module1.vrc_vrcEnterSimulationMode(VrcInstancePtr);
            GC.KeepAlive(this);
            return returnValue;
        }
        public unsafe void LeaveSimulationMode()
        {
            Module1.vrc_vrcLeaveSimulationMode(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        public unsafe void StartProgram()
        {
            Module1.vrc_vrcStartProgram(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        public unsafe void StopProgram()
        {
            Module1.vrc_vrcStopProgram(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// timeSlice is forwarded unchanged; the wrapper does not interpret its unit or range.
        /// </summary>
        public unsafe void Run(int timeSlice)
        {
            Module1.vrc_vrcRun(VrcInstancePtr, timeSlice);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Convenience overload that always passes true as the second argument to the two-argument
        /// SetControllerConfig.
        /// </summary>
        public void SetControllerConfig(string config) 
        {
            SetControllerConfig(config, true);
        }
        public unsafe void PutCellModel()
        {
            Module1.vrc_vrcPutCellModel(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        public unsafe void InformVrc()
        {
            Module1.vrc_vrcInformVrc(VrcInstancePtr);
            GC.KeepAlive(this);
        }
        public unsafe void DeleteObject(int objectHandle)
        {
            Module1.vrc_vrcDeleteObject(VrcInstancePtr, objectHandle);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Returns the native call's int result, the same kind of int handle that GetObject,
        /// DeleteObject, AcceptChange and AcceptRejection take.
        /// </summary>
        public unsafe int CreateObject(CdObjectWrapper cdObject)
        {
            if (cdObject == null) throw new ArgumentNullException("cdObject");
            // The null check runs before VrcInstancePtr is read, so a disposed wrapper given a
            // null cdObject throws ArgumentNullException, not ObjectDisposedException.
            var returnValue = Module1.vrc_vrcCreateObject(VrcInstancePtr, cdObject.GetObject());
            GC.KeepAlive(this);
            return returnValue;
        }
        /// <summary>
        /// A null native result becomes a null return; otherwise a new CdObjectWrapper is built
        /// around the pointer. Both branches keep this wrapper alive before returning.
        /// </summary>
        public unsafe CdObjectWrapper GetObject(int objectHandle)
        {
            var returnValue = Module1.vrc_vrcGetObject(VrcInstancePtr, objectHandle);
            if (returnValue != null)
            {
                // Wrap is only reached with a non-null pointer, so its own null test never fires
                // here.
                var wrapper = CdObjectWrapper.Wrap(returnValue);
                GC.KeepAlive(this);
                return wrapper;
            }
            else
            {
                GC.KeepAlive(this);
                return null;
            }
        }
        /// <summary>
        /// Same order as CreateObject: the argument check comes first, then the native object from
        /// GetObject() is handed to the native call.
        /// </summary>
        public unsafe void ModifyObject(CdObjectWrapper cdObject)
        {
            if (cdObject == null) throw new ArgumentNullException("object");
            Module1.vrc_vrcModifyObject(VrcInstancePtr, cdObject.GetObject());
            GC.KeepAlive(this);
        }
        public unsafe void AcceptChange(int objectHandle)
        {
            Module1.vrc_vrcAcceptChange(VrcInstancePtr, objectHandle);
            GC.KeepAlive(this);
        }
        public unsafe void AcceptRejection(int objectHandle)
        {
            Module1.vrc_vrcAcceptRejection(VrcInstancePtr, objectHandle);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The InstanceState value comes straight from the native call on every read.
        /// </summary>
        public unsafe InstanceState State
        {
            get
            {
                var returnValue = Module1.vrc_vrcGetState(VrcInstancePtr);
                GC.KeepAlive(this);
                return returnValue;
            }
        }
        /// <summary>
        /// Each public event is paired with a protected raise_ method. That method copies the
        /// delegate into a local before the null test, so a handler removed between the test and
        /// the call cannot cause a NullReferenceException.
        /// </summary>
        public event EventHandler<InstanceConnectedEventArgs> Connected;
        /// <summary>
        /// Unlike the private On* callbacks, raise_ methods take the sender as a parameter instead
        /// of always passing this.
        /// </summary>
        protected void raise_Connected(object value0, InstanceConnectedEventArgs value1)
        {
            EventHandler<InstanceConnectedEventArgs> field = Connected;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<InstanceCreatedEventArgs> Created;
        protected void raise_Created(object value0, InstanceCreatedEventArgs value1)
        {
            EventHandler<InstanceCreatedEventArgs> field = Created;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<InstanceDeletedEventArgs> Deleted;
        protected void raise_Deleted(object value0, InstanceDeletedEventArgs value1)
        {
            EventHandler<InstanceDeletedEventArgs> field = Deleted;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<InstanceBootedEventArgs> Booted;
        protected void raise_Booted(object value0, InstanceBootedEventArgs value1)
        {
            EventHandler<InstanceBootedEventArgs> field = Booted;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<ProgramActivatedEventArgs> ProgramActivated;
        protected void raise_ProgramActivated(object value0, ProgramActivatedEventArgs value1)
        {
            EventHandler<ProgramActivatedEventArgs> field = ProgramActivated;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<ProgramDeactivatedEventArgs> ProgramDeactivated;
        protected void raise_ProgramDeactivated(object value0, ProgramDeactivatedEventArgs value1)
        {
            EventHandler<ProgramDeactivatedEventArgs> field = ProgramDeactivated;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<ProgramChangedEventArgs> ProgramChanged;
        protected void raise_ProgramChanged(object value0, ProgramChangedEventArgs value1)
        {
            EventHandler<ProgramChangedEventArgs> field = ProgramChanged;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<ProgramEndedEventArgs> ProgramEnded;
        protected void raise_ProgramEnded(object value0, ProgramEndedEventArgs value1)
        {
            EventHandler<ProgramEndedEventArgs> field = ProgramEnded;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        /// <summary>
        /// Plain EventArgs: this notification carries no data.
        /// </summary>
        public event EventHandler<EventArgs> ConsistencyDataChangedByVrc;
        protected void raise_ConsistencyDataChangedByVrc(object value0, EventArgs value1)
        {
            EventHandler<EventArgs> field = ConsistencyDataChangedByVrc;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<InstanceShutdownEventArgs> Shutdown;
        protected void raise_Shutdown(object value0, InstanceShutdownEventArgs value1)
        {
            EventHandler<InstanceShutdownEventArgs> field = Shutdown;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<JointValuesChangedEventArgs> JointValuesChanged;
        protected void raise_JointValuesChanged(object value0, JointValuesChangedEventArgs value1)
        {
            EventHandler<JointValuesChangedEventArgs> field = JointValuesChanged;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<MotionStoppedEventArgs> MotionStopped;
        protected void raise_MotionStopped(object value0, MotionStoppedEventArgs value1)
        {
            EventHandler<MotionStoppedEventArgs> field = MotionStopped;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<NextTargetEventArgs> NextTarget;
        protected void raise_NextTarget(object value0, NextTargetEventArgs value1)
        {
            EventHandler<NextTargetEventArgs> field = NextTarget;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<TargetReachedEventArgs> TargetReached;
        protected void raise_TargetReached(object value0, TargetReachedEventArgs value1)
        {
            EventHandler<TargetReachedEventArgs> field = TargetReached;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<ToolChangedEventArgs> ToolChanged;
        protected void raise_ToolChanged(object value0, ToolChangedEventArgs value1)
        {
            EventHandler<ToolChangedEventArgs> field = ToolChanged;

            if (field != null)
            {
                field(value0, value1);
            }
        }
        public event EventHandler<OuputChangedEventArgs> OutputChanged;
        protected void raise_OutputChanged(object value0, OuputChangedEventArgs value1)
        {
            EventHandler<OuputChangedEventArgs> field = OutputChanged;
            if (field != null)
            {
                field(value0, value1);
            }
        }
        /// <summary>
        /// Matches VoidBoolDelegate. The one-byte ok flag is wrapped in InstanceConnectedEventArgs
        /// and raised with this as sender. The args object is built even when no handler is
        /// attached.
        /// </summary>
        private unsafe void OnConnected([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var connectedEventArgs = new InstanceConnectedEventArgs(ok);
            var handler = Connected;
            if (handler != null)
            {
                handler(this, connectedEventArgs);
            }
        }
        private unsafe void OnCreated([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var createdEventArgs = new InstanceCreatedEventArgs(ok);
            var handler = Created;
            if (handler != null)
            {
                handler(this, createdEventArgs);
            }
        }
        private unsafe void OnDeleted([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var deletedEventArgs = new InstanceDeletedEventArgs(ok);
            var handler = Deleted;
            if (handler != null)
            {
                handler(this, deletedEventArgs);
            }
        }
        /// <summary>
        /// Same pattern as OnConnected; only the event-args type and the event differ.
        /// </summary>
        private unsafe void OnBooted([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var bootedEventArgs = new InstanceBootedEventArgs(ok);
            var handler = Booted;
            if (handler != null)
            {
                handler(this, bootedEventArgs);
            }
        }
        private unsafe void OnProgramActivated([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var activatedEventArgs = new ProgramActivatedEventArgs(ok);
            var handler = ProgramActivated;
            if (handler != null)
            {
                handler(this, activatedEventArgs);
            }
        }
        private unsafe void OnProgramDeactivated([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var deactivatedEventArgs = new ProgramDeactivatedEventArgs(ok);
            var handler = ProgramDeactivated;
            if (handler != null)
            {
                handler(this, deactivatedEventArgs);
            }
        }
        /// <summary>
        /// EventArgs.Empty is a shared instance, so no object is allocated per notification.
        /// </summary>
        private unsafe void OnConsistencyDataChangedByVrc()
        {
            var empty = EventArgs.Empty;
            var handler = ConsistencyDataChangedByVrc;
            if (handler != null)
            {
                handler(this, empty);
            }
        }
        private unsafe void OnShutdown([MarshalAs(UnmanagedType.U1)] bool ok)
        {
            var shutdownEventArgs = new InstanceShutdownEventArgs(ok);
            var handler = Shutdown;
            if (handler != null)
            {
                handler(this, shutdownEventArgs);
            }
        }
        /// <summary>
        /// Matches VoidIntDelegate; timeStamp is placed unchanged into the event args.
        /// </summary>
        private unsafe void OnMotionStopped(int timeStamp)
        {
            var motionStoppedEventArgs = new MotionStoppedEventArgs(timeStamp);
            var handler = MotionStopped;
            if (handler != null)
            {
                handler(this, motionStoppedEventArgs);
            }
        }
        private unsafe void OnProgramEnded(int timeStamp)
        {
            var endedEventArgs = new ProgramEndedEventArgs(timeStamp);
            var handler = ProgramEnded;
            if (handler != null)
            {
                handler(this, endedEventArgs);
            }
        }
        /// <summary>
        /// Not marked unsafe because the signature holds only ints; matches TargetReachedDelegate,
        /// and all three values go unchanged into the args.
        /// </summary>
        private void OnTargetReached(int timeStamp, int mechanism, int targetHandle)
        {
            var reachedEventArgs = new TargetReachedEventArgs(timeStamp, mechanism, targetHandle);
            var handler = TargetReached;
            if (handler != null)
            {
                handler(this, reachedEventArgs);
            }
        }
        /// <summary>
        /// Single gate for every native call in this class. It returns _vrcInstance or throws, so a
        /// wrapper whose pointer has been cleared fails with a managed exception instead of passing
        /// null to native code.
        /// </summary>
        private unsafe VrcInstance* VrcInstancePtr
        {
            get
            {
                var result = this._vrcInstance;
                // For example, once the pointer is null, Boot() throws here before vrc_vrcBoot is
                // reached.
                if (result == null)
                {
                    throw new ObjectDisposedException("VrcInstanceWrapper");
                }
                return result;
            }
        }
        /// <summary>
        /// Set through the private constructor used by Wrap; the members shown read it only via
        /// VrcInstancePtr.
        /// </summary>
        private unsafe VrcInstance* _vrcInstance;
        /// <summary>
        /// A null native pointer maps to a null wrapper rather than to a wrapper whose every call
        /// would throw. Each non-null call creates a new object, so wrapping the same pointer twice
        /// yields two distinct wrappers.
        /// </summary>
        public static unsafe VrcInstanceWrapper Wrap(VrcInstance* instance)
        {
            if (instance != null)
            {
                return new VrcInstanceWrapper(instance);
            }
            return null;
        }

        /// <summary>
        /// Shares CleanUp with Dispose(bool), so both paths end in the same teardown.
        /// </summary>
        private void Destroy()
        {
            CleanUp();
        }

        /// <summary>
        /// Callback delegates stored in fields stay reachable for as long as the wrapper does. This
        /// matters if native code calls them through function pointers, because the garbage
        /// collector does not track such pointers.
        /// </summary>
        private VoidBoolDelegate _createdDelegate;
        
        private VoidBoolDelegate _connectedDelegate;
        
        private VoidBoolDelegate _deletedDelegate;
        
        private VoidBoolDelegate _bootedDelegate;

        private VoidBoolDelegate _programActivatedDelegate;

        private VoidBoolDelegate _programDeactivatedDelegate;

        /// <summary>
        /// Program-change text arrives as a raw NativeString pointer, not a marshalled string.
        /// </summary>
        private VoidStringDelegate _programChangedDelegate;
        
        private VoidDelegate _consistencyDataChangedByVrcDelegate;
        
        private VoidBoolDelegate _shutdownDelegate;
        
        /// <summary>
        /// Joint values arrive as a raw NativeCopyValue pointer together with the time stamp and
        /// the mechanism number.
        /// </summary>
        private JointValuesChangedDelegate _jointValuesChangedDelegate;
        
        private VoidIntDelegate _motionStoppedDelegate;
        
        private VoidIntDelegate _programEndedDelegate;
        
        private TargetReachedDelegate _targetReachedDelegate;
        
        private NextTargetDelegate _nextTargetDelegate;
        
        private ToolChangedDelegate _toolChangedDelegate;
        
        private OuputChangedDelegate _outputChangedDelegate;

        /// <summary>
        /// The attribute lets this method handle corrupted-state exceptions on .NET Framework. The
        /// disposing flag does not change behaviour: both values run CleanUp.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			CleanUp();
		}

        /// <summary>
        /// Standard dispose pattern: runs Dispose(true), then asks the GC to skip finalization
        /// because cleanup has already run. KeepAlive keeps the object reachable until
        /// SuppressFinalize returns.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
		
		/// <summary>
		/// Delegate signatures mirror the native callback parameters. Raw pointers such as
		/// NativeCopyValue* and NativeString* stay unmarshalled, and bool parameters are marked U1
		/// to match a one-byte native bool.
		/// </summary>
		private unsafe delegate void JointValuesChangedDelegate(NativeCopyValue* jointValues, int timeStamp, int mechanism);

        private unsafe delegate void NextTargetDelegate(int timeStamp, int mechanism, int targetHandle, NativeCopyValue* values);

        /// <summary>
        /// global:: selects the Signal type in the global namespace, not any Signal type reachable
        /// from TelveVo.Rrs2.
        /// </summary>
        private unsafe delegate void OuputChangedDelegate(global::Signal* signal);

        private delegate void TargetReachedDelegate(int timeStamp, int mechanism, int targetHandle);

        private unsafe delegate void ToolChangedDelegate(int timeStamp, int mechanism, int toolHandle, NativeCopyValue* values);

        private delegate void VoidBoolDelegate([MarshalAs(UnmanagedType.U1)] bool ok);

        private delegate void VoidDelegate();

        private delegate void VoidIntDelegate(int timeStamp);

        private unsafe delegate void VoidStringDelegate(NativeString* text);
    }
}
