/*
 * Reads and writes per-device settings of the devices listed by a DTM that implements
 * IDeviceInfo3, each device addressed by slaveIndex. Each getter makes one full GetDeviceInfo call
 * and keeps a single out value chosen by its position, so reading several settings makes several
 * calls. Each setter wraps its one change in BeginTransaction and CommitTransaction and returns
 * false as soon as a step fails. The wrapped interface is set only in the constructor.
 */
using Syritia.Fdt.Container;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Common.Interfaces.EthernetIP;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Util
{
    internal class DeviceInfo
    {
        /// <summary>
        /// Set once in the constructor; it is never null afterwards, because the constructor throws
        /// rather than store a missing interface.
        /// </summary>
        private readonly IDeviceInfo3 deviceInfo;

        /// <summary>
        /// Throws DtmException when the proxy's encapsulated object does not implement
        /// IDeviceInfo3.
        /// </summary>
        public DeviceInfo(IDtmProxy dtmProxy)
        {
            if (!(dtmProxy.EncapsulatedObject is IDeviceInfo3 deviceInfo))
            {
                throw new DtmException("EncapsulatedObject");
            }

            this.deviceInfo = deviceInfo;
        }

        /// <summary>
        /// The value is picked purely by position among the twelve out parameters, here the fifth.
        /// Every getter depends on this order, so a change to GetDeviceInfo's parameter order would
        /// make it return a different field without any error.
        /// </summary>
        public uint GetBusErrorBitOffset(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out uint busErrorBitOffset,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            return busErrorBitOffset;
        }

        /// <summary>
        /// Keeps the eleventh out parameter.
        /// </summary>
        public uint GetConfigurationAssemblyNumber(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out uint configurationAssemblyNumber,
                out _);

            return configurationAssemblyNumber;
        }

        /// <summary>
        /// Keeps the twelfth and last out parameter.
        /// </summary>
        public uint GetConfigurationByteSize(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out uint configurationSize);

            return configurationSize;
        }

        /// <summary>
        /// Keeps the first out parameter, which is the only string among the twelve.
        /// </summary>
        public string GetDeviceName(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out string name,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            return name;
        }

        public uint GetDeviceNumber(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out uint deviceNumber,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            return deviceNumber;
        }

        /// <summary>
        /// Keeps the fourth out parameter; the third and sixth are the other bool values.
        /// </summary>
        public bool GetEnableBusErrorBit(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out bool enableBusErrorBit,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            return enableBusErrorBit;
        }

        public uint GetInputAssemblyNumber(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out uint inputAssemblyNumber,
                out _,
                out _,
                out _);

            return inputAssemblyNumber;
        }

        public uint GetInputByteSize(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out uint inputByteSize,
                out _,
                out _);

            return inputByteSize;
        }

        public bool GetIsActive(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out bool isActive,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            return isActive;
        }

        public bool GetIsSafeDevice(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out bool isSafeDevice,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _);

            return isSafeDevice;
        }

        /// <summary>
        /// Returns the count directly; no method here checks slaveIndex against it, so out-of-range
        /// indexes are handled, or not, by the wrapped interface.
        /// </summary>
        public uint GetNumberOfDevices()
        {
            return this.deviceInfo.GetNumberOfDevices();
        }

        public uint GetOutputAssemblyNumber(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out uint outputAssemblyNumber,
                out _,
                out _,
                out _,
                out _,
                out _);

            return outputAssemblyNumber;
        }

        public uint GetOutputByteSize(uint slaveIndex)
        {
            this.deviceInfo.GetDeviceInfo(
                slaveIndex,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out _,
                out uint outputByteSize,
                out _,
                out _,
                out _,
                out _);

            return outputByteSize;
        }

        /// <summary>
        /// Returns false at the first of begin, set or commit that fails, and the later steps are
        /// not called; it returns true only when all three succeed.
        /// </summary>
        public bool SetDeviceName(uint slaveIndex, string name)
        {
            if (!this.deviceInfo.BeginTransaction())
            {
                return false;
            }

            if (!this.deviceInfo.SetDeviceName(slaveIndex, name))
            {
                return false;
            }

            if (!this.deviceInfo.CommitTransaction())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same begin, set and commit sequence as SetDeviceName, with one transaction per
        /// call.
        /// </summary>
        public bool SetInputByteSize(uint slaveIndex, uint byteSize)
        {
            if (!this.deviceInfo.BeginTransaction())
            {
                return false;
            }

            if (!this.deviceInfo.SetInputByteSize(slaveIndex, byteSize))
            {
                return false;
            }

            if (!this.deviceInfo.CommitTransaction())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same begin, set and commit sequence, so one call changes exactly one device's
        /// active flag.
        /// </summary>
        public bool SetIsActive(uint slaveIndex, bool value)
        {
            if (!this.deviceInfo.BeginTransaction())
            {
                return false;
            }

            if (!this.deviceInfo.SetIsActive(slaveIndex, value))
            {
                return false;
            }

            if (!this.deviceInfo.CommitTransaction())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same begin, set and commit sequence as SetInputByteSize, applied to the output
        /// size.
        /// </summary>
        public bool SetOutputByteSize(uint slaveIndex, uint byteSize)
        {
            if (!this.deviceInfo.BeginTransaction())
            {
                return false;
            }

            if (!this.deviceInfo.SetOutputByteSize(slaveIndex, byteSize))
            {
                return false;
            }

            if (!this.deviceInfo.CommitTransaction())
            {
                return false;
            }

            return true;
        }
    }
}
