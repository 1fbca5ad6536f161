/*
 * Wraps a connection target and turns it into a view object, built on a view model, that describes
 * the target for display. The generic base holds the wrapped target and makes GetDescription the
 * single entry point. The folder subclass reports the last segment and the full text of the
 * connection string. The Krc subclass reports address, host name, name and a
 * type-plus-shortened-firmware version string taken from the target's device info.
 */
using System.IO;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkOnline.Connections;
namespace BelneVel.WorkOnline
{
    public abstract class ConnectionTargetDescriptionWrapper<T>
    {
        protected ConnectionTargetDescriptionWrapper(T connectionTarget)
        {
            OriginalObject = connectionTarget;
        }
        public T OriginalObject { get; set; }
        public abstract object GetDescription();
    }

    public class FolderConnectionTargetDescriptionWrapper : ConnectionTargetDescriptionWrapper<FolderConnectionTarget>
    {
        public FolderConnectionTargetDescriptionWrapper(FolderConnectionTarget connectionTarget) : base(connectionTarget)
        {
        }
        public override object GetDescription()
        {
            // Path.GetFileName keeps only the text after the last directory separator, so a
            // connection string ending in a separator gives an empty name while Path still shows
            // the whole string.
            var name = Path.GetFileName(OriginalObject.ConnectionString);
            var path = OriginalObject.ConnectionString;
            return new ConnectionTargetDescriptionWrapper.FolderConnectionTargetDescriptionView(new ConnectionTargetDescriptionWrapper.FolderConnectionTargetDescriptionViewModel { Name = name, Path = path });
        }
    }

    public class KrcConnectionTargetDescriptionWrapper : ConnectionTargetDescriptionWrapper<KrcConnectionTarget>
    {
        public KrcConnectionTargetDescriptionWrapper(KrcConnectionTarget connectionTarget) : base(connectionTarget)
        {
        }

        public override object GetDescription()
        {
            FullDeviceInfo info = OriginalObject.DeviceInfo;
            return new ConnectionTargetDescriptionWrapper.KrcConnectionTargetDescriptionView(new ConnectionTargetDescriptionWrapper.KrcConnectionTargetDescriptionViewModel
            {
                Address = info.BaseAddress,
                Hostname = info.HostName,
                Name = info.Name,
                Version = string.Format("{0} {1}", info.Type, GetSimpleVersion(info.FirmwareVersion))
            });
        }

        private string GetSimpleVersion(string firmwareVersion)
        {
            try
            {
                var version = new Version(firmwareVersion.TrimStart('V'));
                return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
            }
            catch (System.Exception)
            {
                return firmwareVersion;
            }
        }
    }
}
