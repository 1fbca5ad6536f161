/*
 * Creates empty file models for a controller's configuration files, choosing the model type from
 * the requested generic argument. The controller's firmware version, parsed by GetVersion, fills
 * each model's version header. For the KNet model it also picks between the pre-8.3 layout and the
 * 8.3 layout. Each of the other models gets a fixed schema location and a header built by
 * GetDefaultVersion.
 */
using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.FileModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class FileModelFactory : IFileModelFactory
    {
        public T GetFileModel<T>(IDeviceController controller)
        {
            // GetVersion parses FirmwareVersion, so a malformed firmware string throws before any
            // type is checked.
            var version = controller.GetVersion();

            // Any T not matched below falls through to default(T), which is null for reference
            // types.
            object fileModel = default(T);
            if (typeof(T) == typeof(ConnectionChain))
            {
                fileModel = new ConnectionChain
                                {
                                    noNamespaceSchemaLocation =
                                        "/ROBOTER/Config/System/Common/Schemes/connectionchain.xsd",
                                    Version = GetDefaultVersion(version)
                                };
            }
            else if (typeof(T) == typeof(ModuleList))
                {
                    fileModel = new ModuleList
                    {
                        noNamespaceSchemaLocation = "/ROBOTER/Config/System/Common/Schemes/Modules.xsd",
                        Version = GetDefaultVersion(version)
                    };
                }
            else if (typeof(T) == typeof(TimeSync))
            {
                fileModel = new TimeSync
                    {
                        noNamespaceSchemaLocation = "/Roboter/Config/System/Common/Schemes/TimeSync.xsd",
                        Version = GetDefaultVersion(version)
                    };
            }
            else if (typeof(T) == typeof(SysBusDriver))
            {
                fileModel = new SysBusDriver
                    {
                        noNamespaceSchemaLocation = "/Roboter/Config/System/Common/Schemes/SysBusDriver.xsd",
                        Version = GetDefaultVersion(version)
                    };
            }
            else if (typeof(T) == typeof(IKnetModel))
            {
                // Firmware below 8.3, such as 8.2.5, gets the 8.2 KNet layout; 8.3 and later get
                // the 8.3 layout.
                if (version < new System.Version(8, 3))
                {
                    fileModel = new KNetModel82(new BelneVel.RoboTeam.FileModel.KSS82.KNet(), new XmlHandler());
                }
                else
                {
                    fileModel = new KNetModel83(new BelneVel.RoboTeam.FileModel.KSS83.KNet(), new XmlHandler());
                }
            }

            // The cast holds because each branch builds only the type whose typeof check matched.
            return (T)fileModel;
        }

        /// <summary>
        /// A new KNet in the current (8.3) format.
        /// </summary>
        public IKnetModel GetKNet()
        {
            return new KNetModel83(new BelneVel.RoboTeam.FileModel.KSS83.KNet(), new XmlHandler());
        }

        /// <summary>
        /// A new KNet configuration, which holds no shared memory addresses yet.
        /// </summary>
        public IKNetConfigModel GetKNetConfig()
        {
            return new Import.KNetConfigModel(string.Empty);
        }

        /// <summary>
        /// Only major and minor go into the Info version, so 8.3.7 yields "LANDALIA V8.3"; the
        /// schema version is always "1".
        /// </summary>
        private static Version GetDefaultVersion(System.Version version)
        {
            return new Version
                       {
                           Label = string.Empty,
                           Info = new Info { Version = string.Format("LANDALIA V{0}.{1}", version.Major, version.Minor) },
                           Schema = new Schema { Version = "1" }
                       };
        }
    }
}
