/*
 * Holds the description of one cyclic task: its id, comment, cycle time and the slaves it serves,
 * each slave given by address and sync unit. ToString renders these for display.
 */
using System.Collections.Generic;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    internal class CyclicTaskSlave
    {
        public uint Address { get; set; }
        public int SyncUnit { get; set; }
    }

    internal class CyclicTask
    {
        public uint TaskId { get; set; }
        public string Comment { get; set; }
        public uint CycleTime { get; set; }

        public List<CyclicTaskSlave> Slaves { get; set; }

        public CyclicTask()
        {
            Slaves = new List<CyclicTaskSlave>();
        }

        /// <summary>
        /// Slaves are joined as "Address:SyncUnit" pairs split by ", ", and a null Comment prints
        /// as "unknown". For example, TaskId 3 with no comment and slaves (1001,0) and (1002,1)
        /// gives "unknown (3) -&gt; Slaves: 1001:0, 1002:1". With no slaves it gives just "unknown
        /// (3)".
        /// </summary>
        public override string ToString()
        {
            var slaveString = "";
            foreach( var cycSlave in Slaves)
            {
                if (slaveString.Length > 0)
                {
                    slaveString += ", ";
                }
                slaveString += string.Format("{0}:{1}", cycSlave.Address, cycSlave.SyncUnit);
            }
            if (slaveString.Length > 0)
            {
                return string.Format("{0} ({1}) -> Slaves: {2}", Comment ?? "unknown", TaskId, slaveString);
            }
            else
            {
                return string.Format("{0} ({1})", Comment ?? "unknown", TaskId);
            }
        }
    }
}
