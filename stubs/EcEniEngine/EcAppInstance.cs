// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.IO;
using EcEniEngine;

namespace EcCore
{
    /// <summary>The configuration application instance: slaves, devices and the notifications of the engine.</summary>
    public partial class EcAppInstance
    {
        /// <summary>An instance without error handler or file access.</summary>
        public EcAppInstance()
            : this(null, null)
        {
        }

        /// <summary>An instance reporting to the handler; the first file access given becomes the global one.</summary>
        public EcAppInstance(IErrorHandler errorHandler, EcDefaultFileIo ioManager)
        {
            this.ErrorHandler = errorHandler;
            if (ioManager != null && GlobalIoManager == null)
            {
                GlobalIoManager = ioManager;
            }

            this.EniEngine = new EcEniEngineCore(ioManager ?? GlobalIoManager);
            this.Configuration = new EcConfiguration(this);
            this.EniFile = new EcEniFile(errorHandler as EcEniFile.IErrorHandler, ioManager) { Device = new EcDevice(this, new EcEmi()) };
        }

        /// <summary>The file access of the first instance that was given one.</summary>
        public static EcDefaultFileIo GlobalIoManager { get; private set; }

        /// <summary>Receives the engine's notifications.</summary>
        public IErrorHandler ErrorHandler { get; }

        /// <summary>The engine (ESI access) of this instance.</summary>
        public EcEniEngineCore EniEngine { get; }

        /// <summary>The devices of this instance.</summary>
        public EcConfiguration Configuration { get; }

        /// <summary>The ENI file of this instance with its own device.</summary>
        public EcEniFile EniFile { get; }

        /// <summary>Finds ESI files of slaves; null: the ESI cache.</summary>
        public IEcEsiFinder EsiFinder { get; set; }

        public partial interface IErrorHandler
        {
            /// <summary>A notification of the configuration core.</summary>
            void HandleCoreNotification(EcCoreCode code, params object[] args);

            /// <summary>A notification of the ENI engine.</summary>
            void HandleEniEngineNotification(EcEniEngineCode code, params object[] args);
        }
    }

    /// <summary>The devices of an application instance, saved and loaded as an ENI.</summary>
    public class EcConfiguration
    {
        private readonly EcAppInstance appInstance;

        internal EcConfiguration(EcAppInstance appInstance)
        {
            this.appInstance = appInstance;
        }

        /// <summary>The devices.</summary>
        public List<EcDevice> Devices { get; } = new List<EcDevice>();

        /// <summary>A new device with a copy of the EMI's groups; it is not added.</summary>
        public EcDevice CreateDevice(EcEmi emi)
        {
            var device = new EcDevice(this.appInstance, new EcEmi());
            if (emi != null)
            {
                foreach (var name in new[] { "IPAddress", "Port", "MasterInstance" })
                {
                    device.Emi.RemoteSystemGrp[name].Value = emi.RemoteSystemGrp[name].Value;
                }

                device.Emi.MasterGrp["ProcessImageWithHeaders"].Value = emi.MasterGrp["ProcessImageWithHeaders"].Value;
            }

            return device;
        }

        /// <summary>Adds a device.</summary>
        public void AddDevice(EcDevice device)
        {
            device.AppInstance = this.appInstance;
            this.Devices.Add(device);
        }

        /// <summary>Writes the first device as ENI; false when there is none.</summary>
        public bool Save(Stream stream, bool indent)
        {
            if (this.Devices.Count == 0)
            {
                return false;
            }

            var eni = new EcEniFile(null, null).Write(this.Devices[0]);
            stream.Write(eni, 0, eni.Length);
            return true;
        }

        /// <summary>Reads an ENI into a new device of this configuration; false when it is no ENI.</summary>
        public bool Load(Stream stream, string name)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            try
            {
                var device = new EcEniFile(null, null).Read(memory.ToArray());
                if (device == null)
                {
                    return false;
                }

                this.AddDevice(device);
                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }
    }
}
