/*
 * Client facade for the remote signal connection service at the "RemoteSignalConnectionService"
 * endpoint path. It covers DTM catalog upkeep, connecting and editing signals, signal lookup,
 * grouping and XML export. Each method opens a new channel from GetClient and makes one call
 * through Using. A method that needs the result assigns it to a local from inside the lambda and
 * returns that local. The three lookup methods poll the service until they get a non-null answer
 * or run out of attempts.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using BelneVel.Test.TestServiceComponent.Contracts;


namespace BelneVel.Test.TestServiceComponent
{
    public class RemoteSignalConnectionFacade : RemoteFacadeBase<IRemoteSignalConnectionService>
    {
        public RemoteSignalConnectionFacade(string hostAddress) : base(hostAddress, "RemoteSignalConnectionService") { }

        /// <summary>
        /// The catalog methods and ExportXmlConfiguration just forward their arguments and return
        /// nothing.
        /// </summary>
        public void UpdateDtmCatalog()
        {
            GetClient().Using(m => m.UpdateDtmCatalog());
        }

        public void CleanDtmCatalog()
        {
            GetClient().Using(m => m.CleanDtmCatalog());
        }

        public void AddDtmToCatalogByProgId(string progId)
        {
            GetClient().Using(m => m.AddDtmToCatalogByProgId(progId));
        }

        public void AddDtmToCatalogByClassId(Guid classId)
        {
            GetClient().Using(m => m.AddDtmToCatalogByClassId(classId));
        }

        public bool ConnectSignals(string sourceAdapterName, string sourceGroupName, string sourceSignalName, string destinationAdapterName, string destinationGroupName, string destinationSiganlName)
        {
            // The initial false is what gets returned if the lambda never assigns a value; the
            // same pattern is used by each edit method below.
            bool success = false;
            GetClient().Using(m => success = m.Connect(sourceAdapterName, sourceGroupName, sourceSignalName, destinationAdapterName, destinationGroupName, destinationSiganlName));
            return success;
        }

        /// <summary>
        /// This and the next two overloads forward to the remote overload with the same parameter
        /// set: calibration factor and data type, data type only, or calibration factor only.
        /// </summary>
        public bool EditAnalogKrcSignal(string groupName, string signalName, ulong calibrationfactor, string dataType)
        {
            bool success = false;
            GetClient().Using(m => success = m.EditAnalogKrcSignal(groupName, signalName, calibrationfactor, dataType));
            return success;
        }

        public bool EditAnalogKrcSignal(string groupName, string signalName, string dataType)
        {
            bool success = false;
            GetClient().Using(m => success = m.EditAnalogKrcSignal(groupName, signalName, dataType));
            return success;
        }

        public bool EditAnalogKrcSignal(string groupName, string signalName, ulong calibrationfactor)
        {
            bool success = false;
            GetClient().Using(m => success = m.EditAnalogKrcSignal(groupName, signalName, calibrationfactor));
            return success;
        }

        public bool SwappFdtSignal(string groupName, string signalName, int bytes)
        {
            bool success = false;
            GetClient().Using(m => success = m.SwappFdtSignal(groupName, signalName, bytes));
            return success;
        }

        public bool EditFdtSignal(string groupName, string orignialSiganlName, string signalName, int bitOffset, int bitLength, string signType)
        {
            bool success = false;
            GetClient().Using(m => success = m.EditFdtSignal(groupName, orignialSiganlName, signalName, bitOffset, bitLength, signType));
            return success;
        }

        public string FindSignal(string adapterName, string groupName, string signalName)
        {
            // Up to 100 attempts with a 100 ms sleep after each null answer, so a signal that
            // never appears blocks the calling thread for at least ten seconds before null is
            // returned; the sleep also runs after the last attempt.
            for (var i = 0; i < 100; i++)
            {
                // The result is reset on each attempt, so a value from an earlier call cannot leak
                // through.
                string result = null;
                GetClient().Using(m => result = m.FindSignal(adapterName, groupName, signalName));
                if (result != null) { return result; }
                Thread.Sleep(100);
            }
            return null;
        }

        public string GetSignalDataType(string adapterName, string groupName, string signalName)
        {
            // Polls in the same way as FindSignal: up to 100 tries, 100 ms apart, returning the
            // first non-null answer.
            for (var i = 0; i < 100; i++)
            {
                string result = null;
                GetClient().Using(m => result = m.GetSignalDataType(adapterName, groupName, signalName));
                if (result != null) { return result; }
                Thread.Sleep(100);
            }
            return null;
        }

        public string GetSignalDirection(string adapterName, string groupName, string signalName)
        {
            // Uses the same 100-try, 100 ms polling as FindSignal.
            for (var i = 0; i < 100; i++)
            {
                string result = null;
                GetClient().Using(m => result = m.GetSignalDirection(adapterName, groupName, signalName));
                if (result != null) { return result; }
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// Unlike the lookups this makes a single call with no retry, so a null reply is returned
        /// immediately.
        /// </summary>
        public string GroupSignals(string adapterName, string groupName, List<string> signalNames, string dataType)
        {
            string result = null;
            GetClient().Using(m => result = m.GroupSignals(adapterName, groupName, signalNames, dataType));
            return result;
        }

        public void ExportXmlConfiguration(string pathToExport)
        {
            GetClient().Using(m => m.ExportXmlConfiguration(pathToExport));
        }
    }
}
