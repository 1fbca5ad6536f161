/*
 * Client facade for the remote project info service at the "RemoteProjectInfoService" endpoint
 * path. Each member gets a new channel from GetClient and routes one service call through the
 * Using extension, returning the value that the service call produces. No value is cached, so each
 * access is a separate remote round trip.
 */
using BelneVel.Test.TestServiceComponent.Contracts;

namespace BelneVel.Test.TestServiceComponent
{
    public class RemoteProjectInfoFacade : RemoteFacadeBase<IRemoteProjectInfoService>
    {
        public RemoteProjectInfoFacade(string hostAddress) :base (hostAddress, "RemoteProjectInfoService") { }

        public string SolutionName
        {
            get
            {
                // Reading this property makes a remote call every time.
                return  GetClient().Using(m => m.GetSolutionName());
            }
        }

        public ControllerInfo GetActiveDeviceController()
        {
            return  GetClient().Using(m => m.GetActiveDeviceController());
        }

        public CellInfo GetCellInfo()
        {
            return  GetClient().Using(m => m.GetCellInfo());
        }

        public byte[] GetExternalFileChecksum(string controllerName, string filePath)
        {
            return  GetClient().Using(m => m.GetExternalFileChecksum(controllerName, filePath));
        }

        public FdtInfo GetFdtInfo()
        {
            return  GetClient().Using(m => m.GetFdtInfo());
        }

        public bool HasActiveController()
        {
            return GetClient().Using(m => m.HasActiveController());
        }

        /// <summary>
        /// The timeout is passed to the service unchanged; the returned bool comes straight from
        /// the remote call.
        /// </summary>
        public bool WaitForActiveDeviceControllerChanged(int timeoutInMilliseconds)
        {
            return GetClient().Using(m => m.WaitForActiveDeviceControllerChanged(timeoutInMilliseconds));
        }
    }
}
