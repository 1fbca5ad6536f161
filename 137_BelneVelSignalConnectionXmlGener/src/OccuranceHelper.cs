/*
 * Computes a DTM's occurrence index: the number of devices sharing its vendor-id and device-type
 * key that come before it in a walk of the topology under its communication DTM. The walk starts
 * at the root device and follows the children at ports B, C and D depth first. Disconnectable
 * devices are queued rather than entered on that pass; once the main tree is exhausted, each
 * queued device is counted and its ports walked in queue order. The per-call fields are reset by
 * each GetOccurance call, but the flattened child list is built once and kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using JetBrains.Annotations;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.Synchronization;

namespace BelneVel.SignalConnection.XmlGeneration
{
    public class OccuranceHelper
    {
        [NotNull]
        private readonly IList<IDtmProxy> disconntectableNodes = new List<IDtmProxy>();

        private IList<IDtmProxy> allChildren;

        private IDtmProxy communicationDtm;

        private string keyToFind;

        /// <summary>
        /// Starts at -1 so the first matching key, which may be the target itself, yields 0.
        /// </summary>
        private int occurance = -1;

        private IDtmProxy rootDtm;
        
        private string systemTagToFind;
        
        /// <summary>
        /// Each key match increments the counter, and the walk stops at the target. If two same-key
        /// devices precede the target, the counter goes -1, 0, 1, 2 and 2 is returned.
        /// </summary>
        public int GetOccurance(IDtmProxy dtm)
        {
            if(dtm==null)
                throw new ArgumentNullException("dtm");

            // Resetting here lets one helper instance serve several DTMs in turn.
            occurance = -1;
            systemTagToFind = dtm.SystemTag;
            keyToFind=ComputeKey(dtm);
            disconntectableNodes.Clear();
            communicationDtm = GetCommunicationDtm(dtm);
            if(communicationDtm==null)
                throw new InvalidOperationException("No communication dtm found");

            rootDtm = GetRootDtm();
            if(rootDtm==null)
                throw new InvalidOperationException("No rootDtm dtm found");
            
            if (TryComputeOccurance(rootDtm))
                return occurance;

            // Indexes the list instead of using foreach because walking a queued node can append
            // further disconnectable nodes, and Count is re-read on each pass so those are
            // processed in this same loop.
            for (int i = 0; i < disconntectableNodes.Count; i++)
            {
                var dtmProxy = disconntectableNodes[i];
                // Queued nodes were not counted when first reached, so their key is counted here
                // before the target test.
                if(ComputeKey(dtmProxy)==keyToFind)
                    occurance++;
                if (dtmProxy.SystemTag == systemTagToFind)
                    return occurance;
                if (TryComputeOccurance(GetChildAtPort(dtmProxy, "B"))
                    || TryComputeOccurance(GetChildAtPort(dtmProxy, "C"))
                    || TryComputeOccurance(GetChildAtPort(dtmProxy, "D")))
                    return occurance;
            }

            // Reached only when the target was never found in either pass.
            return 0;
        }

        private void AddChildren(IList<IDtmProxy> dtmProxies, IEnumerable<IDtmProxy> childrenToAdd)
        {
            foreach (IDtmProxy childDtm in childrenToAdd)
            {
                dtmProxies.Add(childDtm);
                if(childDtm.DtmChildren.Any())
                    AddChildren(dtmProxies,childDtm.DtmChildren);
            }
        }

        /// <summary>
        /// Key of the form vendor_deviceType: manufacturerId 2 with DeviceTypeId "1234" gives
        /// "2_1234".
        /// </summary>
        private string ComputeKey(IDtmProxy disconntectableNode)
        {
            return string.Format("{0}_{1}", GetVendorId(disconntectableNode), disconntectableNode.DeviceTypeId);
        }

        /// <summary>
        /// Scans the flattened child list and re-parses each child's parameters on every call. It
        /// returns the first child whose ParentGuid equals the node's SystemTag and whose
        /// ParentPort equals the port name.
        /// </summary>
        private IDtmProxy GetChildAtPort(IDtmProxy node, string portName)
        {
            var id = node.SystemTag;
            foreach (IDtmProxy child in AllChildren)
            {
                var childParameter = GetParameters(child);

                if (id == childParameter.ParentGuid && childParameter.ParentPort == portName)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Climbs ParentDtm until a Communication-type DTM is reached, returning null at the top of
        /// the chain.
        /// </summary>
        private IDtmProxy GetCommunicationDtm(IDtmProxy dtmProxy)
        {
            if(dtmProxy.DtmType==DtmType.Communication)
                return dtmProxy;

            if(dtmProxy.ParentDtm==null)
                return null;

            return GetCommunicationDtm(dtmProxy.ParentDtm);
        }

        private EtherCATDeviceParameters GetParameters(IDtmProxy dtmProxy)
        {
            return new EtherCATDeviceParameters(dtmProxy.GetParametersAsString());
        }

        /// <summary>
        /// The root device is the first direct child whose ParentGuid is the communication DTM's
        /// SystemTag, or that has no ParentGuid at all.
        /// </summary>
        private IDtmProxy GetRootDtm()
        {
            foreach (IDtmProxy child in communicationDtm.DtmChildren)
            {
                var par = GetParameters(child);
                if (par.ParentGuid == communicationDtm.SystemTag || par.ParentGuid == null)
                    return child;
            }
            return null;
        }
        
        /// <summary>
        /// Built lazily from communicationDtm as set on first use, flattened in pre-order, and
        /// reused by later GetOccurance calls.
        /// </summary>
        private IEnumerable<IDtmProxy> AllChildren
        {
            get
            {
                if (allChildren == null)
                {
                    allChildren = new List<IDtmProxy>();
                    AddChildren(allChildren, communicationDtm.DtmChildren);
                }
                return allChildren;
            }
        }

        private uint GetVendorId(IDtmProxy dtmProxy)
        {
            var atirbute = XElement.Parse(dtmProxy.XmlDtmInfo).Attribute("manufacturerId");
            if (atirbute == null)
                throw new System.InvalidOperationException("XmlDtmInfo does not contain the manufacturerId attribute");
            return uint.Parse(atirbute.Value);
        }

        /// <summary>
        /// Returns true only once the target is reached. A disconnectable node is queued without
        /// being counted or descended into, which is why the Disconnectable check comes before the
        /// key comparison.
        /// </summary>
        private bool TryComputeOccurance(IDtmProxy dtmProxy)
        {
            if(dtmProxy==null)
                return false;

            if (GetParameters(dtmProxy).Disconnectable)
            {
                disconntectableNodes.Add(dtmProxy);
                return false;
            }
            if (ComputeKey(dtmProxy)==keyToFind)
            {
                occurance++;
            }

            if (dtmProxy.SystemTag == systemTagToFind)
                return true;
            
            var child = GetChildAtPort(dtmProxy, "B");
            if (TryComputeOccurance(child))
                return true;
            child = GetChildAtPort(dtmProxy, "C");
            if (TryComputeOccurance(child)) 
                return true;
            child = GetChildAtPort(dtmProxy, "D");
            if (TryComputeOccurance(child)) 
                return true;
            return false;
        }
    }
}
