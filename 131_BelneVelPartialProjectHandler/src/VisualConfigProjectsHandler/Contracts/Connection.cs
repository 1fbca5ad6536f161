/*
 * Wraps an XML connection element that links two signals, parsing its Signal1 and Signal2 children
 * into Signal objects that refer back to this connection. ReParent builds a fresh Connection on
 * the same XML element and rewrites each FDT signal whose device lies in the old DTM's subtree,
 * first to the new DTM and then to the partner that the callback returns. ConflictsWith detects
 * connections that share a signal system name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    public sealed class Connection
      : ParsedXElement, IConnection<ISignal>, IXElement
    {
        public Connection(XElement xmlConnection)
          : base(xmlConnection)
        {
            Initialize();
        }
        public ISignal Signal1 { get; set; }
        public ISignal Signal2 { get; set; }
        public bool ConflictsWith(Connection connection)
        {
            // Two connections conflict when any of their four signal system names coincide; for
            // example A=>B and B=>C share B.
            return new List<String> { Signal1.SystemName, Signal2.SystemName }.Intersect(
              new List<String> { connection.Signal1.SystemName, connection.Signal2.SystemName }).Any();
        }

        public IConnection<ISignal> ReParent(IDtmProxy oldDtm, IDtmProxy newDtm, Func<string, bool, bool, IDtmProxy> getPartner)
        {
            // The new Connection wraps the same XElement, so the signal rewrites below change XML
            // that this instance also references.
            var connection = new Connection(XmlElement);
            // A signal is re-parented only if it is an FDT signal and its device name equals the
            // system tag of oldDtm or of one of its descendants.
            if (connection.Signal1.IsFdtSignal && FindDtm(oldDtm, connection.Signal1.FdtDeviceName) != null)
            {
                connection.Signal1.ReParent(oldDtm, newDtm);
                // The partner lookup then rewrites the signal again; it runs even when the first
                // step returned false.
                connection.Signal1.ReParent(getPartner);
            }
            if (connection.Signal2.IsFdtSignal && FindDtm(oldDtm, connection.Signal2.FdtDeviceName) != null)
            {
                connection.Signal2.ReParent(oldDtm, newDtm);
                connection.Signal2.ReParent(getPartner);
            }
            return connection;
        }

        private IDtmProxy FindDtm(IProjectNode dtm, string fdtDeviceName)
        {
            if (dtm == null) return null;
            // Recursive depth-first search over Children using ordinal equality of the system tag
            // and the device name.
            if (String.Equals(dtm.SystemTag, fdtDeviceName)) return dtm as IDtmProxy;
            foreach (var child in dtm.Children)
            {
                var found = FindDtm(child, fdtDeviceName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:Specify IFormatProvider")]
        public override string ToString()
        {
            return string.Format("{0} => {1}", Signal1, Signal2);
        }

        public void UpdateGroupSignalDisplayName(Signal signal, Group groupRef)
        {
            // Signals are compared by reference; any signal that is not Signal1 updates Signal2.
            if (Signal1 == signal)
            {
                Signal1.SetGroupDisplayName(groupRef.DisplayName);
            }
            else
            {
                Signal2.SetGroupDisplayName(groupRef.DisplayName);
            }
        }
        protected override void Initialize()
        {
            // Runs from the constructor; each signal gets this connection as its owner.
            Signal1 = new Signal(XmlElement.Element("Signal1"), this);
            Signal2 = new Signal(XmlElement.Element("Signal2"), this);
        }
    }
}
