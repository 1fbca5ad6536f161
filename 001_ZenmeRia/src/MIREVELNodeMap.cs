using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace ZenmeRia
{
    /// <summary>
    /// Reponse code for various events from MIREVELNodeMapper
    /// </summary>
    public enum MIREVELScanCode
    { 
        OK,
        Error,
        Busy,
        InvalidParameter,
        DeviceOffline
    };

    /// <summary>
    /// MIREVELDevice - Minimum set of device propeties 
    /// </summary>
    public class MIREVELDevice
    {
        private PhysicalAddress m_PhysicalAddress;
        private String m_Type;
        private String m_Name;
        private IPAddress m_IPAddress;
        private IPAddress m_Subnet;
        private IPAddress m_Gateway;
        private Object m_Tag;

        #region Properties

        public PhysicalAddress PhysicalAddress { get { return m_PhysicalAddress; } set { m_PhysicalAddress = value; } }
        public String Type { get { return m_Type; } private set { m_Type = value; } }
        public String Name { get { return m_Name; } set { m_Name = value; } }
        public IPAddress Ip { get { return m_IPAddress; } private set { m_IPAddress = Ip; } }
        public IPAddress Subnet { get { return m_Subnet; } private set { m_Subnet = value; } }
        public IPAddress Gateway { get { return m_Gateway; } private set { m_Gateway = value; } }
        public Object Tag { get { return m_Tag; } set { m_Tag = value; } }

        #endregion

        #region Methods

        public MIREVELDevice() { }
        public MIREVELDevice(PhysicalAddress PhysicalAddress, String Type, String Name, IPAddress IPAddress, IPAddress Subnet, IPAddress Gateway, Object Tag )
        {
            m_PhysicalAddress = PhysicalAddress;
            m_Type = Type;
            m_Name = Name;
            m_IPAddress = IPAddress;
            m_Subnet = Subnet;
            m_Gateway = Gateway;
            m_Tag = Tag;

        }

        #endregion

    }

    /// <summary>
    /// MIREVELNodeMapEntry - Container that links a device and a list of siblings in a NodeMap Entry
    /// </summary>
    public class MIREVELNodeMapEntry
    {
        MIREVELDevice m_Device;
        internal MIREVELScanCode m_ScanCode;
        List<MIREVELNodeMapEntry> m_Siblings;

        public List<MIREVELNodeMapEntry> Siblings { get { return m_Siblings; } set { m_Siblings = value; } }
        public MIREVELDevice Device { get { return m_Device; } set { m_Device = value; } }


        /// <summary>
        /// Entries start as OK. The mapper also resets every entry it visits to OK.
        /// </summary>
        public MIREVELNodeMapEntry() { m_ScanCode = MIREVELScanCode.OK; }
        public MIREVELNodeMapEntry(MIREVELDevice Device, List<MIREVELNodeMapEntry> Siblings)
        {
            m_Device = Device;
            m_Siblings = Siblings;
            m_ScanCode = MIREVELScanCode.OK;
        }
    }

    /// <summary>
    /// MIREVELNodeMapperCallBack - called on completion of the Node Map with the built Node Map
    /// </summary>
    /// <param name="NodeMap">Node Map</param>
    public delegate void MIREVELNodeMapperCallBack(List<MIREVELNodeMapEntry> NodeMap);

    /// <summary>
    /// MIREVELNodeMapper - a class that iterates over a device list and builds a Node Map that links each device to a list of siblings. 
    ///                 The Node Map details the layout of the network.
    /// </summary>
    public class MIREVELNodeMapper : INodeMapper
    {
        private Boolean m_bThreadRunning;
        private List<MIREVELNodeMapEntry> m_NodeMap;
        private MIREVELNodeMapperCallBack m_CallBack;

        public MIREVELNodeMapper()
        {
            m_bThreadRunning = false;
        }

        /// <summary>
        /// MapNodesAsync(..) - This method spins up the Node Map analysis thread and returns ASAP.
        /// </summary>
        /// <param name="NodeMap">Unsorted device list to anaylse</param>
        /// <param name="callback">The function to call on completion of the Node Map. Cannot be NULL, but do check return code</param>
        /// <returns>MIREVELScanCode - If this is NOT OK then the Node Map should be recalled with a valid value.</returns>
        public MIREVELScanCode MapNodesAsync(List<MIREVELNodeMapEntry> NodeMap, MIREVELNodeMapperCallBack callback)
        {
            // Only one mapping runs at a time. Callers get Busy until the current run's callback
            // has finished.
            if (m_bThreadRunning)
            {
                return MIREVELScanCode.Busy;
            }

            // A null callback is rejected before the busy flag is set, so a bad call does not
            // block later calls.
            if (callback == null)
            {
                return MIREVELScanCode.InvalidParameter;
            }

            m_bThreadRunning = true;
            // The list is kept by reference and its entries are changed in place on the worker
            // thread. It must not be null, and the caller should leave it untouched until the
            // callback fires.
            m_NodeMap = NodeMap;
            m_CallBack = callback;
            Thread mapperThread = new Thread(MapNodes);
            mapperThread.Start();
            return MIREVELScanCode.OK;

        }

        private void MapNodes()
        {
            // Mapping starts one second after the thread starts.
            Thread.Sleep(1000);
            if (m_CallBack != null)
            {
                // Each entry gets a fresh sibling list holding only the next entry, so the map is
                // a chain. For entries A, B, C this gives A:[B], B:[C], and C is handled below.
                // With one or zero entries, Count - 1 is 0 or -1 and the loop does not run.
                for (int n = 0; n < m_NodeMap.Count - 1; n++)
                {
                    m_NodeMap[n].Siblings = new List<MIREVELNodeMapEntry>();
                    m_NodeMap[n].Siblings.Add(m_NodeMap[n + 1]);
                    m_NodeMap[n].m_ScanCode = MIREVELScanCode.OK;
                }
                // The last entry has no successor and gets an empty sibling list. The guard stops
                // an empty list from indexing -1. An empty input reaches the callback as an empty
                // list.
                if (m_NodeMap.Count > 0)
                {
                    m_NodeMap[m_NodeMap.Count - 1].Siblings = new List<MIREVELNodeMapEntry>();
                    m_NodeMap[m_NodeMap.Count - 1].m_ScanCode = MIREVELScanCode.OK;
                }
                // The callback runs on the mapper thread, not the caller's thread. It receives the
                // same list object that was passed in, now filled in.
                m_CallBack(m_NodeMap);
            }
            // The flag is cleared only after the callback returns, so calling MapNodesAsync from
            // inside the callback returns Busy.
            m_bThreadRunning = false;
        }
    }


    /// <summary>
    /// INodeMapper - interface so you can swap to use your own implementation
    /// </summary>
    public interface INodeMapper
    {
        /// <summary>
        /// Implementations return at once with a scan code, and deliver the finished map through
        /// the callback.
        /// </summary>
        MIREVELScanCode MapNodesAsync(List<MIREVELNodeMapEntry> NodeMap, MIREVELNodeMapperCallBack callback);
    }


}
