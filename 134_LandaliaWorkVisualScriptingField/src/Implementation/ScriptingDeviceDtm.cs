/*
 * Wraps a container DTM proxy so scripts can read and rename a device, move its parameters as XML,
 * export its device description and, for Profinet devices only, list and apply replacement
 * devices. Every member reads or writes through InternalDtmProxy. Replacement and export also cast
 * the proxy's encapsulated object to a Profinet or generic device DTM class.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.Function.ReplaceProfinetDevice;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingDeviceDtm : IScriptingDeviceDtm
    {
        internal ScriptingDeviceDtm(IDtmProxy internalDtmProxy)
        {
            InternalDtmProxy = internalDtmProxy;
        }

        public IEnumerable<IScriptingDeviceDtm> GetDevicesToReplaceWith()
        {
            var replaceableDevices = new List<IScriptingDeviceDtm>();
            // A null proxy or any non-Profinet encapsulated object yields an empty list rather
            // than an exception.
            var genericDtm = InternalDtmProxy?.EncapsulatedObject as GenericProfinetDeviceDtm;
            if (genericDtm == null)
            {
                return replaceableDevices;
            }

            // The vendor ID comes from the DTM and the product ID from the proxy's type ID. A type
            // ID such as "42" parses to 42, while a non-numeric one leaves the list empty.
            if (uint.TryParse(InternalDtmProxy.DeviceTypeId, out var productId))
            {
                // Each candidate proxy found is wrapped in a new ScriptingDeviceDtm.
                DeviceReplacer
                    .GetDevicesToReplaceWith(genericDtm, InternalDtmProxy.SyritiaFdtContainer, genericDtm.VendorID, productId)
                    .ForEach(x => replaceableDevices.Add(new ScriptingDeviceDtm(x)));
            }

            return replaceableDevices;
        }

        public IScriptingDeviceDtm Replace(IScriptingDeviceDtm newDevice)
        {
            var device = InternalDtmProxy?.EncapsulatedObject as GenericProfinetDeviceDtm;
            if (device == null)
            {
                throw new InvalidOperationException("Device is no profinet device");
            }

            var func = new FunctionReplaceProfinetDevice(null);
            func.ReplaceProfinetDevice(newDevice.InternalDtmProxy, device, InternalDtmProxy.SyritiaFdtContainer);
            // The result wraps the replacement device's proxy, not this device's.
            return new ScriptingDeviceDtm(newDevice.InternalDtmProxy);
        }

        public IDtmProxy InternalDtmProxy { get; }

        public string DisplayName
        {
            get => InternalDtmProxy.Name;
            set => InternalDtmProxy.Name = value;
        }

        public string OriginalName => InternalDtmProxy.OriginalName;

        public string SystemTag => InternalDtmProxy.SystemTag;

        public string ExportDeviceDescription(string directory)
        {
            // Only devices whose DTM derives from GenericDeviceDtmBase can export; others get a
            // DtmException naming the device.
            if (!(InternalDtmProxy.EncapsulatedObject is GenericDeviceDtmBase deviceDescriptionProvider))
            {
                throw new DtmException($"Failed to export the device description. {InternalDtmProxy.Name} does not support this.");
            }

            try
            {
                return deviceDescriptionProvider.ExportDeviceDescription(directory);
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a DtmException that carries only the original message
                // text.
                throw new DtmException($"Failed to export the device description. {e.Message}");
            }
        }

        public string GetParametersAsString()
        {
            return InternalDtmProxy.GetParametersAsString();
        }

        public void SetParameters(string parametersXml)
        {
            InternalDtmProxy.SetParameters(parametersXml);
        }
    }
}
