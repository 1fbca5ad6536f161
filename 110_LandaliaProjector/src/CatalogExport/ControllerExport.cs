/*
 * Reads device controllers from one catalog file with a fixed name under catalogPath, and writes
 * controller lists as a ControllerInfoList in JSON or protobuf form. GetFromCatalog builds the
 * file path and hands it to GetControllersFromCatalog. That method opens a CatalogReader and keeps
 * one ControllerInfo per distinct controller name, recording only the name. Export does not depend
 * on the reading side and accepts any sequence of ControllerInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using Landalia.Logging;
using Landalia.MachineConfig.Model;
using Landalia.Projector.Commands.ExportCatalog;
using Landalia.Projector.Model;
using Exception = System.Exception;

namespace Landalia.Projector.CatalogExport
{
    public class ControllerExport : ICatalogExport<ControllerInfo>
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ControllerExport>();
        private readonly string catalogPath;
        private readonly IObjectStoreManager objectStoreManager;

        public ControllerExport(string catalogPath, IObjectStoreManager objectStoreManager)
        {
            this.catalogPath = catalogPath;
            this.objectStoreManager = objectStoreManager;
        }

        public void Export(IEnumerable<ControllerInfo> data, string filePath, FileFormat format)
        {
            var controllers = new ControllerInfoList();
            controllers.Controller.AddRange(data);
            switch (format)
            {
                case FileFormat.Json:
                    controllers.WriteFormattedJsonToFile(filePath);
                    break;
                case FileFormat.Proto:
                    controllers.WriteToFile(filePath);
                    break;
                // Any FileFormat value other than Json or Proto is rejected here, before anything
                // is written to filePath.
                default:
                    throw new ArgumentOutOfRangeException(nameof(format), "Unknown file format");
            }
        }

        public List<ControllerInfo> GetFromCatalog()
        {
            // This local constant shadows the field of the same name, so the directory comes from
            // this.catalogPath and the file name comes from this constant.
            const string catalogPath = "LandaliaControllers.afc";
            var controllerCatalogPath = new FileInfo(Path.Combine(this.catalogPath, catalogPath));
            Logger.Info("Processing catalog " + controllerCatalogPath.FullName);
            var infoList = new List<ControllerInfo>();
            infoList.AddRange(GetControllersFromCatalog(controllerCatalogPath));
            return infoList;
        }

        private List<ControllerInfo> GetControllersFromCatalog(FileInfo file)
        {
            // Keyed by controller name. When several controllers share a name, only the first one
            // creates an entry, so duplicates collapse into one ControllerInfo.
            var catalogInfos = new Dictionary<string, ControllerInfo>();
            using (var reader = new CatalogReader(objectStoreManager, file))
            {
                var allControllers = reader.GetElementsFromCatalog<IDeviceController>().ToList();
                foreach (var controller in allControllers)
                {
                    if (!catalogInfos.ContainsKey(controller.Name))
                    {
                        var controllerInfo = new ControllerInfo
                        {
                            Name = controller.Name
                        };

                        catalogInfos.Add(controllerInfo.Name, controllerInfo);
                    }
                }
            }

            return catalogInfos.Values.ToList();
        }
    }
}
