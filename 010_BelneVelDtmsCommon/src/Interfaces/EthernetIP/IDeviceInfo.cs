using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Common.Interfaces.EthernetIP
{
    /// <summary>
    /// Provides information about the devices hosted by this DeviceType.
    /// </summary>
    [Guid("6C8F2E74-6054-4DF0-9A33-FE0B6F7B337F")]
    [ComVisible(true)]
    [ComImport]
    public interface IDeviceInfo
    {
        /// <summary>
        /// Get the number of Devices hosted by this DeviceType.
        /// </summary>
        /// <returns>Number of Devices.</returns>
        [return: MarshalAs(UnmanagedType.U4)]
        uint GetNumberOfDevices();

        /// <summary>
        /// Gets the information about device number.
        /// </summary>
        /// <param name="number">Index into, list of Devices hosted by this DeviceType. 0 based.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceNumber">EtherNet/IP address of the device.</param>
        /// <param name="isActive">Indicates whether the device is to be activated at Start Up.</param>
        /// <param name="enableBusErrorBit">Indicates whether bus error bit is to be sent to IEC-61131 logic.</param>
        /// <param name="busErrorBitOffset">Offset from the beginning of Input data to the bus error bit.</param>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetDeviceInfo(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.BStr)] out string deviceName,
            [MarshalAs(UnmanagedType.U4)] out uint deviceNumber,
            [MarshalAs(UnmanagedType.VariantBool)] out bool isActive,
            [MarshalAs(UnmanagedType.VariantBool)] out bool enableBusErrorBit,
            [MarshalAs(UnmanagedType.U4)] out uint busErrorBitOffset);
    }

    /// <summary>
    /// Provides information about the devices hosted by this DeviceType.
    /// </summary>
    [Guid("269428CB-2544-4B11-902D-F298E9707615")]
    [ComVisible(true)]
    [Obsolete("Use IDeviceInfo3")]
    [ComImport]
    public interface IDeviceInfo2
    {
        /// <summary>
        /// Get the number of Devices hosted by this DeviceType.
        /// </summary>
        /// <returns>Number of Devices.</returns>
        [return: MarshalAs(UnmanagedType.U4)]
        uint GetNumberOfDevices();

        /// <summary>
        /// Gets the information about device number.
        /// </summary>
        /// <param name="number">Index into, list of Devices hosted by this DeviceType. 0 based.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceNumber">EtherNet/IP address of the device.</param>
        /// <param name="isActive">Indicates whether the device is to be activated at Start Up.</param>
        /// <param name="enableBusErrorBit">Indicates whether bus error bit is to be sent to IEC-61131 logic.</param>
        /// <param name="busErrorBitOffset">Offset from the beginning of Input data to the bus error bit.</param>
        /// <param name="isSafeDevice">
        /// Indicates whether its a safety device, here means its an device only in StartUp
        /// will read the configuration from the assemblies designated below. Also indicated
        /// that this device is to be treated as a safety device and additional assemblies have
        /// to be downloaded to NetX when the Safety Programm is compiled and loaded into the
        /// control.
        /// </param>
        /// <param name="outputAssemblyNumber">Assembly number for output transformation of device-specific data.</param>
        /// <param name="outputByteSize">Number of output bytes being sent to Device.</param>
        /// <param name="inputAssemblyNumber">Assembly number for input transformation of device-specific data.</param>
        /// <param name="inputByteSize">Number of Input bytes being read from this device.</param>
        /// <param name="configurationAssemblyNumber">Assembly number for transforming device-specific configuration parameters.</param>
        /// <param name="configurationByteSize">Number of configuration bytes being sent to device at start-up.</param>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetDeviceInfo(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.BStr)] out string deviceName,
            [MarshalAs(UnmanagedType.U4)] out uint deviceNumber,
            [MarshalAs(UnmanagedType.VariantBool)] out bool isActive,
            [MarshalAs(UnmanagedType.VariantBool)] out bool enableBusErrorBit,
            [MarshalAs(UnmanagedType.U4)] out uint busErrorBitOffset,
            [MarshalAs(UnmanagedType.VariantBool)] out bool isSafeDevice,
            [MarshalAs(UnmanagedType.U4)] out uint outputAssemblyNumber,
            [MarshalAs(UnmanagedType.U4)] out uint outputByteSize,
            [MarshalAs(UnmanagedType.U4)] out uint inputAssemblyNumber,
            [MarshalAs(UnmanagedType.U4)] out uint inputByteSize,
            [MarshalAs(UnmanagedType.U4)] out uint configurationAssemblyNumber,
		    [MarshalAs(UnmanagedType.U4)] out uint configurationByteSize);
    }

    /// <summary>
    /// Provides information about the devices hosted by this DeviceType.
    /// </summary>
    [Guid("7F8709C5-03BE-4071-9007-D4DBAC15099A")]
    [ComVisible(true)]
    [ComImport]
    public interface IDeviceInfo3
    {
        /// <summary>
        /// Get the number of Devices hosted by this DeviceType.
        /// </summary>
        /// <returns>Number of Devices.</returns>
        [return: MarshalAs(UnmanagedType.U4)]
        uint GetNumberOfDevices();

        /// <summary>
        /// Gets the information about device number.
        /// </summary>
        /// <param name="number">Index into, list of Devices hosted by this DeviceType. 0 based.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceNumber">EtherNet/IP address of the device.</param>
        /// <param name="isActive">Indicates whether the device is to be activated at Start Up.</param>
        /// <param name="enableBusErrorBit">Indicates whether bus error bit is to be sent to IEC-61131 logic.</param>
        /// <param name="busErrorBitOffset">Offset from the beginning of Input data to the bus error bit.</param>
        /// <param name="isSafeDevice">
        /// Indicates whether its a safety device, here means its an device only in StartUp
        /// will read the configuration from the assemblies designated below. Also indicated
        /// that this device is to be treated as a safety device and additional assemblies have
        /// to be downloaded to NetX when the Safety Programm is compiled and loaded into the
        /// control.
        /// </param>
        /// <param name="outputAssemblyNumber">Assembly number for output transformation of device-specific data.</param>
        /// <param name="outputByteSize">Number of output bytes being sent to Device.</param>
        /// <param name="inputAssemblyNumber">Assembly number for input transformation of device-specific data.</param>
        /// <param name="inputByteSize">Number of Input bytes being read from this device.</param>
        /// <param name="configurationAssemblyNumber">Assembly number for transforming device-specific configuration parameters.</param>
        /// <param name="configurationByteSize">Number of configuration bytes being sent to device at start-up.</param>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetDeviceInfo(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.BStr)] out string deviceName,
            [MarshalAs(UnmanagedType.U4)] out uint deviceNumber,
            [MarshalAs(UnmanagedType.VariantBool)] out bool isActive,
            [MarshalAs(UnmanagedType.VariantBool)] out bool enableBusErrorBit,
            [MarshalAs(UnmanagedType.U4)] out uint busErrorBitOffset,
            [MarshalAs(UnmanagedType.VariantBool)] out bool isSafeDevice,
            [MarshalAs(UnmanagedType.U4)] out uint outputAssemblyNumber,
            [MarshalAs(UnmanagedType.U4)] out uint outputByteSize,
            [MarshalAs(UnmanagedType.U4)] out uint inputAssemblyNumber,
            [MarshalAs(UnmanagedType.U4)] out uint inputByteSize,
            [MarshalAs(UnmanagedType.U4)] out uint configurationAssemblyNumber,
            [MarshalAs(UnmanagedType.U4)] out uint configurationByteSize);

        /// <summary>
        /// Called by the host directly after creation and also when device has stopped communication
        /// due to errors or exceptions. If a transaction is currently in progress, this transaction
        /// will be rolled.
        /// </summary>
        /// <returns>
        /// TRUE - Device has been fully initialized.
        /// FALSE - Device configuration not complete. Host may reload data.
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool BeginTransaction();

        /// <summary>
        /// Called by the host after all elements defining the device have been loaded into the Device
        /// Available persistent data is complete.
        /// </summary>
        /// <returns>
        /// TRUE - Availability of data complete.
        /// FALSE - Device configuration not complete. Host may reload data.
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CommitTransaction();

        /// <summary>
        /// Called by the host to indicate a fatal error has occurred during the transaction.
        /// </summary>
        /// <returns>
        /// TRUE - Rollback Successfull.
        /// FALSE - Rollback failed.
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool RollbackTransaction();

        /// <summary>
        /// Called by the host to send the modified device name to the device
        /// </summary>
        /// <param name="number">Address which is being changed.</param>
        /// <param name="deviceName">New device name.</param>
        /// <returns>
        /// TRUE - Name is successfully updated
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SetDeviceName(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.BStr)] string deviceName);

        /// <summary>
        /// Called by the host to send the modified deviceis active flag to the device
        /// </summary>
        /// <param name="number">Address which is being changed.</param>
        /// <param name="isActive">New flag.</param>
        /// <returns>
        /// TRUE - Is Active is successfully updated
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SetIsActive(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.VariantBool)] bool isActive);

        /// <summary>
        /// Called by the host to update the Output Device Byte Size
        /// to the device
        /// </summary>
        /// <param name="number">Address which is being changed.</param>
        /// <param name="outputByteSize">New number of output bytes.</param>
        /// <returns>
        /// TRUE - Output Byte Size is successfully updated
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SetOutputByteSize(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.U4)] uint outputByteSize);

        /// <summary>
        /// Called by the host to update the Input Device Byte Size
        /// to the device
        /// </summary>
        /// <param name="number">Address which is being changed.</param>
        /// <param name="inputByteSize">New number of input bytes.</param>
        /// <returns>
        /// TRUE - Input Byte Size is successfully updated
        /// </returns>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool SetInputByteSize(
            [MarshalAs(UnmanagedType.U4)] uint number,
            [MarshalAs(UnmanagedType.U4)] uint inputByteSize);
    }
}
