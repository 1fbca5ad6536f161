/*
 * Implements the managed side of the wrappers around the native VRC library. Rrs2Wrapper opens a
 * VrcManagerWrapper, which lists software versions and instances and creates VrcInstanceWrappers.
 * Each wrapper holds one native pointer, frees it once in its release method and then nulls the
 * field. Strings go through a marshal_context that frees them on dispose, and GC.KeepAlive after
 * each native call keeps the wrapper, and so its pointer, from being finalized mid-call. Instance
 * events arrive through delegates registered in a fixed order and are turned into event arguments
 * holding managed copies of the native values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using msclr.interop;
using std;

namespace TelveVo.Rrs2
{
    public partial class CdObjectWrapper
    {
        private unsafe void ReleaseObject()
        {
            // Makes a second release a no-op through the null check and the cleared field.
            if (this._object != null)
            {
                Module1.CdObjectDestruct(this._object);
                // Runs the destructor first, then frees the storage; delete does not use the size.
                Module1.delete(this._object, 320uL);
                this._object = null;
            }
        }
    }

    public partial class Rrs2Wrapper
    {
        /// <summary>
        /// Opens the manager of the VRC instances on hostName for the calling program; the caller
        /// owns and disposes the result.
        /// </summary>
        public unsafe VrcManagerWrapper CreateManager(string clientName, string hostName, ProgramID programId, int programVersion, string targetName)
        {
            using (var context = new marshal_context())
            {
                // Keeps the native call inside the using block, because the converted strings live
                // only until the context is disposed.
                var manager = Module1.CreateManager(this._rrs2Manager, ToNative(context, clientName), ToNative(context, hostName), (int)programId, programVersion, ToNative(context, targetName));
                // Keeps this wrapper, and so _rrs2Manager, from being finalized while the native
                // call runs.
                GC.KeepAlive(this);
                return VrcManagerWrapper.Wrap(manager);
            }
        }

        internal static unsafe char* ToNative(marshal_context context, string text)
        {
            char* result;
            // Sets result through its address via the entry added to the context's cleanup list.
            // The context frees the text when disposed, so the returned pointer is valid only
            // inside the caller's using block.
            context._clean_up_list.AddLast(new UnicodeStringPointer(&result, text));
            return result;
        }

        private unsafe void ReleaseManager()
        {
            if (this._rrs2Manager != null)
            {
                Module1.Rrs2ManagerDestruct(this._rrs2Manager);
                Module1.delete(this._rrs2Manager, 16uL);
                this._rrs2Manager = null;
            }
        }
    }

    public partial class VrcManagerWrapper
    {
        public unsafe string HostName
        {
            get { return Marshal.PtrToStringUni(new IntPtr(Module1.HostName(this.VrcManagerPtr))); }
        }

        public unsafe ReadOnlyCollection<string> SoftwareVersions
        {
            get
            {
                var manager = this.VrcManagerPtr;
                // Captures the pointer once, so every index is read from the same manager.
                return ReadNames(Module1.SoftwareVersionCount(manager), i => new IntPtr(Module1.SoftwareVersion(manager, i)));
            }
        }

        /// <summary>
        /// Names of the instances in list order, as GetInstanceFromList takes their index.
        /// </summary>
        public unsafe ReadOnlyCollection<string> ListOfInstances
        {
            get
            {
                var manager = this.VrcManagerPtr;
                return ReadNames(Module1.InstanceCount(manager), i => new IntPtr(Module1.InstanceName(manager, i)));
            }
        }

        private ReadOnlyCollection<string> ReadNames(int count, Func<int, IntPtr> name)
        {
            var names = new List<string>(count);
            for (int i = 0; i < count; i++)
            {
                // Copies each native name into a managed string at once; a null pointer gives
                // null.
                names.Add(Marshal.PtrToStringUni(name(i)));
            }

            // Keeps the wrapper alive until the last name has been read.
            GC.KeepAlive(this);
            return names.AsReadOnly();
        }

        public unsafe VrcInstanceWrapper CreateInstance(string softwareVersion, string hostName)
        {
            using (var context = new marshal_context())
            {
                var instance = Module1.CreateInstance(this.VrcManagerPtr, Rrs2Wrapper.ToNative(context, softwareVersion), Rrs2Wrapper.ToNative(context, hostName));
                GC.KeepAlive(this);
                return VrcInstanceWrapper.Wrap(instance);
            }
        }

        private unsafe void ReleaseManager()
        {
            if (this._vrcManager != null)
            {
                // Releases the manager through the library rather than delete; nothing here frees
                // its storage.
                Module1.ReleaseManager(this._vrcManager);
                this._vrcManager = null;
            }
        }
    }

    public partial class VrcInstanceWrapper
    {
        private unsafe VrcInstanceWrapper(VrcInstance* instance)
        {
            this._vrcInstance = instance;
            // Stores the delegates in fields so the garbage collector cannot collect them while
            // the native library holds their function pointers.
            this._createdDelegate = this.OnCreated;
            this._connectedDelegate = this.OnConnected;
            this._deletedDelegate = this.OnDeleted;
            this._bootedDelegate = this.OnBooted;
            this._programActivatedDelegate = this.OnProgramActivated;
            this._programDeactivatedDelegate = this.OnProgramDeactivated;
            this._programChangedDelegate = this.OnProgramChanged;
            this._consistencyDataChangedByVrcDelegate = this.OnConsistencyDataChangedByVrc;
            this._shutdownDelegate = this.OnShutdown;
            this._jointValuesChangedDelegate = this.OnJointValuesChanged;
            this._motionStoppedDelegate = this.OnMotionStopped;
            this._programEndedDelegate = this.OnProgramEnded;
            this._targetReachedDelegate = this.OnTargetReached;
            this._nextTargetDelegate = this.OnNextTarget;
            this._toolChangedDelegate = this.OnToolChanged;
            this._outputChangedDelegate = this.OnOutputChanged;
            // Passes the pointers by position only, so the order of this array decides which
            // native event reaches which handler.
            var callbacks = new Delegate[]
            {
                this._createdDelegate, this._connectedDelegate, this._deletedDelegate, this._bootedDelegate,
                this._programActivatedDelegate, this._programDeactivatedDelegate, this._programChangedDelegate,
                this._consistencyDataChangedByVrcDelegate, this._shutdownDelegate, this._jointValuesChangedDelegate,
                this._motionStoppedDelegate, this._programEndedDelegate, this._targetReachedDelegate,
                this._nextTargetDelegate, this._toolChangedDelegate, this._outputChangedDelegate
            };
            var pointers = Array.ConvertAll(callbacks, Marshal.GetFunctionPointerForDelegate);
            Module1.vrc_vrcRegisterCallbacks(instance, pointers, pointers.Length);
        }

        ~VrcInstanceWrapper()
        {
            // Disposes from the finalizer with false as the argument.
            this.Dispose(false);
        }

        public unsafe void SetControllerConfig(string config, bool apply)
        {
            using (var context = new marshal_context())
            {
                Module1.vrc_vrcSetControllerConfig(this.VrcInstancePtr, Rrs2Wrapper.ToNative(context, config), apply);
            }

            GC.KeepAlive(this);
        }

        public unsafe void SetInputValue(int timeStamp, SignalType signalType, int signalIndex, bool value)
        {
            // Sends inputs as doubles: true becomes 1.0 and false becomes 0.0.
            Module1.vrc_vrcSetInputValue(this.VrcInstancePtr, timeStamp, signalType, signalIndex, value ? 1.0 : 0.0);
            GC.KeepAlive(this);
        }

        public unsafe ReadOnlyCollection<double> GetJointsPositions()
        {
            NativeCopyValue values;
            // Has the native call fill a vector in this stack frame. The values are copied and the
            // vector is destroyed in finally, even if copying throws.
            Module1.vrc_vrcGetJointsPositions(this.VrcInstancePtr, &values);
            try
            {
                return new ReadOnlyCollection<double>(ReadValues(&values));
            }
            finally
            {
                NativeCopyValue.Destroy(&values);
                GC.KeepAlive(this);
            }
        }

        private unsafe void CleanUp()
        {
            if (this._vrcInstance != null)
            {
                // Clears the field after the native release, so CleanUp releases the instance at
                // most once.
                Module1.vrc_vrcRelease(this._vrcInstance);
                this._vrcInstance = null;
            }
        }

        /// <summary>
        /// The native value is a vector of doubles: its first two words point at the first and
        /// one past the last element.
        /// </summary>
        private static unsafe List<double> ReadValues(NativeCopyValue* values)
        {
            var result = new List<double>();
            if (values != null)
            {
                var bounds = (double**)values;
                // Walks a half-open range of pointers: if bounds[0] is p and bounds[1] is p + 3,
                // three doubles are copied. Equal bounds give an empty list, and so does a null
                // pointer.
                for (var value = bounds[0]; value < bounds[1]; value++)
                {
                    result.Add(*value);
                }
            }

            return result;
        }

        private unsafe void OnProgramChanged(NativeString* text)
        {
            // Copies the native null-terminated byte string into a managed string before raising
            // the event.
            raise_ProgramChanged(this, new ProgramChangedEventArgs(new string(Module1.StringText(text))));
        }

        private unsafe void OnJointValuesChanged(NativeCopyValue* jointValues, int timeStamp, int mechanism)
        {
            // Copies the joint values through ReadValues, so handlers keep no pointer into native
            // memory.
            raise_JointValuesChanged(this, new JointValuesChangedEventArgs(timeStamp, mechanism, ReadValues(jointValues)));
        }

        private unsafe void OnNextTarget(int timeStamp, int mechanism, int targetHandle, NativeCopyValue* values)
        {
            raise_NextTarget(this, new NextTargetEventArgs(timeStamp, mechanism, targetHandle, ReadValues(values)));
        }

        private unsafe void OnToolChanged(int timeStamp, int mechanism, int toolHandle, NativeCopyValue* values)
        {
            raise_ToolChanged(this, new ToolChangedEventArgs(timeStamp, mechanism, toolHandle, ReadValues(values)));
        }

        private unsafe void OnOutputChanged(global::Signal* signal)
        {
            var type = Module1.SignalType(signal);
            var value = Module1.SignalValue(signal);
            // Converts Binary values to bool, with any nonzero value as true. Integer values are
            // truncated to int, so 2.9 gives 2, and other types stay double.
            object boxed = type == SignalType.Binary ? value != 0 : type == SignalType.Integer ? (object)(int)value : value;
            raise_OutputChanged(this, new OuputChangedEventArgs(Module1.SignalTimeStamp(signal), Module1.SignalIndex(signal), type, boxed));
        }
    }
}
