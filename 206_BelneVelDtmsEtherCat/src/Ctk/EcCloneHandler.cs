/*
 * Tracks device DTMs that may be clones of one another and copies an EtherCAT slave for each
 * clone. AddPossibleClone keeps a bounded list of recent DTMs keyed by system tag.
 * ImportPossibleClonedSlave records a DTM as pending when its LastKnownSystemTag matches a
 * different DTM. ImportPendingClonedSlaves then copies that source DTM's slave under a given
 * parent port, gives the copy the new DTM's address and name, and attaches it to the communication
 * DTM. Every public method holds the global sync object from EcCtk, so the three collections are
 * only touched under that lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EcCore;

namespace BelneVel.Dtms.EtherCat.Ctk {
    internal class EcCloneHandler {

        /// <summary>
        /// The oldest entry is dropped only when the count exceeds this value, so the list holds at
        /// most 49 entries.
        /// </summary>
        private const uint MaxPossibleClones = 48;

        /// <summary>
        /// Maps each newly imported DTM (key) to the source DTM whose slave it will copy; entries
        /// are removed only after a successful import.
        /// </summary>
        private readonly Dictionary<GenericEtherCatDeviceDtm, GenericEtherCatDeviceDtm> pendingClonedDtms =
            new Dictionary<GenericEtherCatDeviceDtm, GenericEtherCatDeviceDtm>();

        /// <summary>
        /// Ordered oldest first; re-registering a tag moves its entry to the end.
        /// </summary>
        private readonly List<EcCloneHandlerEntry> possibleClonedDtms = new List<EcCloneHandlerEntry>();

        /// <summary>
        /// Communication DTMs that have received at least one copied slave; no duplicates.
        /// </summary>
        private readonly List<EtherCatCommunicationDtm> hasImportedClonedDtms = new List<EtherCatCommunicationDtm>();

        public void AddPossibleClone( GenericEtherCatDeviceDtm dtm) {
            lock (EcCtk.GetGlobalSyncObject()) {
                // DTMs without a slave cannot act as a clone source, so they are never listed.
                if (dtm.EcDeviceDtm.GetSlave() == null) {
                    return;
                }

                var existingEntry = possibleClonedDtms.FirstOrDefault(d => d.SystemTag.Equals(dtm.SystemTag));
                if (existingEntry == null) {
                    // Example: with 49 entries, 49 > 48 removes index 0, then the add brings the
                    // count back to 49.
                    if (possibleClonedDtms.Count > MaxPossibleClones) {
                        possibleClonedDtms.RemoveAt(0);
                    }

                    possibleClonedDtms.Add(new EcCloneHandlerEntry {
                        SystemTag = dtm.SystemTag,
                        Dtm = dtm
                    });
                } else {
                    // The entry is moved to the end so it counts as most recent, and the DTM is
                    // replaced because one tag maps to one current DTM.
                    possibleClonedDtms.Remove(existingEntry);
                    possibleClonedDtms.Add(existingEntry);
                    existingEntry.Dtm = dtm;
                }
            }
        }

        public bool ContainsImportedClonedSlaves( EtherCatCommunicationDtm commDtm) {
            lock (EcCtk.GetGlobalSyncObject()) {
                return hasImportedClonedDtms.Any(d => d == commDtm);
            }
        }

        public bool ImportPendingClonedSlaves( EcCommunicationDtm commDtm, EcDeviceDtm newDtm, EcSlave parentSlave, EcSlave.SlavePort parentPort) {
            lock (EcCtk.GetGlobalSyncObject()) {
                if (!pendingClonedDtms.ContainsKey(newDtm.GetDtm())) {
                    return false;
                }

                EcCtk.Trace(newDtm.GetDtm(), "ImportPendingClonedSlaves");
                EcDeviceDtm dstDtm = pendingClonedDtms[newDtm.GetDtm()].EcDeviceDtm;
                // The source slave must still belong to its device; if not, the import fails and
                // the pending entry stays.
                if (dstDtm.GetSlave().Device.Slaves.All(s => s != dstDtm.GetSlave())) {
                    return false;
                }

                MemoryStream stream = new MemoryStream();
                // The import is abandoned if saving the source configuration fails.
                if (!dstDtm.GetSlave().Device.AppInstance.Configuration.Save(stream, true)) {
                    return false;
                }

                EcSlave referenceSlave = dstDtm.GetSlave();
                EcSlave copiedSlave = CopySlave(parentSlave, parentPort, referenceSlave);
                if (copiedSlave == null) {
                    return false;
                }

                copiedSlave.Address = newDtm.GetAddress();
                copiedSlave.Name = newDtm.GetName();

                newDtm.SetCommunicationDtm(commDtm);
                newDtm.SetSlave(copiedSlave);
                // Aligns the two tags so a later ImportPossibleClonedSlave call does not treat
                // this DTM as a clone again.
                newDtm.GetDtm().LastKnownSystemTag = newDtm.GetDtm().SystemTag;
                commDtm.Dtms.Add(newDtm);
                commDtm.UpdateDependencies();

                pendingClonedDtms.Remove(newDtm.GetDtm());
                if (!hasImportedClonedDtms.Any(d => d == commDtm.GetDtm())) {
                    hasImportedClonedDtms.Add(commDtm.GetDtm());
                }

                return true;
            }
        }

        /// <summary>
        /// Returns the single new slave created under parentSlave, or null if any copy step fails.
        /// </summary>
        private static EcSlave CopySlave( EcSlave parentSlave, EcSlave.SlavePort parentPort, EcSlave slave) {

            List<EcSlave> slavesToBeCopied = new List<EcSlave> { slave };
            if (!parentSlave.CanCopySlaves(slavesToBeCopied)) {
                return null;
            }

            var copySubTree = EcTree.BuildSubTreeOfSingleSlaves(slavesToBeCopied);
            if (copySubTree == null) {
                return null;
            }

            var possiblePortConnections = parentSlave.Device.GetPossiblePortConnections(
                parentSlave, slavesToBeCopied, copySubTree, false);
            if (possiblePortConnections.Count == 0) {
                return null;
            }

            // Prefers the connection whose input port matches the requested parent port, and
            // otherwise takes the first one offered.
            var desiredPortConnection =
                possiblePortConnections.FirstOrDefault(c => c.InputPort.PortName == parentPort.Name) ??
                possiblePortConnections[0];

            EcTreeDevice desiredOutSlave = null;
            // These stay at -1 and null when the chosen connection has no output ports.
            var desiredOutPortName = (EcSlave.SlavePort.PortName)(-1);

            var desiredInPortName = desiredPortConnection.InputPort.PortName;

            if (desiredPortConnection.OutputPorts.Count > 0) {
                desiredOutSlave = desiredPortConnection.OutputPorts[0].Slave;
                desiredOutPortName = desiredPortConnection.OutputPorts[0].PortName;
            }

            // Snapshot taken before copying, so the new slave is found as the first one missing
            // from it.
            var curSlaves = parentSlave.Device.Slaves.ToList();
            if (!parentSlave.CopySlaves(slavesToBeCopied, copySubTree,
                    desiredInPortName, desiredOutSlave, desiredOutPortName)) {
                return null;
            }

            return parentSlave.Device.Slaves.FirstOrDefault(s => !curSlaves.Contains(s));
        }

        public bool ImportPossibleClonedSlave(GenericEtherCatDeviceDtm dtm) {
            lock (EcCtk.GetGlobalSyncObject()) {
                // Excludes the DTM itself so a DTM is never paired with its own entry.
                // Dictionary.Add throws if the DTM is already pending.
                var existingEntry = possibleClonedDtms.FirstOrDefault(d => d.SystemTag.Equals(dtm.LastKnownSystemTag) && d.Dtm != dtm);
                if (existingEntry != null) {
                    pendingClonedDtms.Add(dtm, existingEntry.Dtm);
                    return true;
                }

                // Falls back to searching the communication DTM's device DTMs for the same last
                // known tag.
                var commDtm = dtm.EcDeviceDtm.FindCommunicationDtm();
                if (commDtm != null) {
                    var commDtmRef = commDtm.GetDtms().FirstOrDefault(d => d.GetSystemTag().Equals(dtm.LastKnownSystemTag));
                    if (commDtmRef != null && commDtmRef.GetDtm() != dtm) {
                        pendingClonedDtms.Add(dtm, commDtmRef.GetDtm());
                        return true;
                    }
                }

                return false;
            }
        }

    }
}
