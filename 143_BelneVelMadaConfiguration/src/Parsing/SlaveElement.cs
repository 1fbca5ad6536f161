/*
 * Models one node in a tree of slave XML elements, where the element name is the slave type and
 * the attributes hold the ID and optional tuning values. Children are the direct child elements
 * named TorqueSlave, TensionSlave or PositionSlave, wrapped lazily and cached in a read-only list.
 * FindSlave searches that tree depth-first by ID. AddSlave appends a child element and drops the
 * cache so that the next read of Slaves rebuilds it. All properties edit the wrapped element in
 * place, and ToXElement returns that element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SlaveElement : IHaveSlaves
    {
        private XElement element;
        /// <summary>
        /// Cache for Slaves; null means the list must be rebuilt from the XML on the next access.
        /// </summary>
        private ReadOnlyCollection<SlaveElement> slaves = null;

        public SlaveElement(string slaveType, int id)
        {
            this.element = new XElement(slaveType, new XAttribute("ID", id));
        }

        public SlaveElement(XElement slaveElement)
        {
            this.element = slaveElement;
        }

        public int ID
        {
            get 
            {
                return this.element.GetAttributeValue<int>("ID");
            }

            set
            {
                this.element.SetAttributeValue("ID", value);
            }
        }

        /// <summary>
        /// Returns null when the attribute is absent, so callers can tell an unset flag from false.
        /// Assigning null removes the attribute, because XElement.SetAttributeValue deletes an
        /// attribute when given null.
        /// </summary>
        public bool? Reversion
        {
            get 
            {
                if (this.element.Attribute("Reversion") != null)
                {
                    return this.element.GetAttributeValue<bool>("Reversion");
                }
                else
                {
                    return null;
                }
            }

            set
            {
                this.element.SetAttributeValue("Reversion", value);
            }
        }

        public string SlaveType 
        {
             get
             {
                 return this.element.Name.LocalName;
             }

             set
             {
                 // Renaming the element changes the slave type. A parent's Slaves list picks the
                 // node up only if the new name is one of the three child names it looks for, and
                 // only once that parent's cache is rebuilt.
                 this.element.Name = value;
             }
        }

        public ReadOnlyCollection<SlaveElement> Slaves
        {
            get 
            {
                if (this.slaves == null)
                {
                    var slaves = new List<SlaveElement>();

                    // Only direct children are taken, grouped as TorqueSlave first, then
                    // TensionSlave, then PositionSlave, so document order across types is not
                    // kept. For example, children Position then Torque come back as Torque,
                    // Position. Union compares XElement instances by reference, so no distinct
                    // child is dropped.
                    var slaveTypes = this.element.Elements("TorqueSlave").Union(this.element.Elements("TensionSlave")).Union(this.element.Elements("PositionSlave"));

                    foreach (var xElement in slaveTypes)
                    {
                        slaves.Add(new SlaveElement(xElement));
                    }

                    // The cached list is refreshed only through AddSlave, not when the XML is
                    // changed directly.
                    this.slaves = new ReadOnlyCollection<SlaveElement>(slaves);
                }

                return this.slaves;
            }
        }

        public double? SpeedLag
        {
            get 
            {
                if (this.element.Attribute("SpeedLag") != null)
                {
                    return this.element.GetAttributeValue<double>("SpeedLag");
                }
                else
                {
                    return null;
                }
            }

            set
            {
                this.element.SetAttributeValue("SpeedLag", value);
            }
        }

        public double? PositionLag
        {
            get
            {
                if (this.element.Attribute("PositionLag") != null)
                {
                    return this.element.GetAttributeValue<double>("PositionLag");
                }
                else
                {
                    return null;
                }
            }

            set
            {
                this.element.SetAttributeValue("PositionLag", value);
            }
        }

        public double? Tensioning
        {
            get
            {
                if (this.element.Attribute("Tensioning") != null)
                {
                    return this.element.GetAttributeValue<double>("Tensioning");
                }

                return null;
            }

            set
            {
                // Removing the attribute explicitly on null gives the same result as the other
                // setters get by passing null to SetAttributeValue.
                if (value == null)
                {
                    var xAttribute = this.element.Attribute("Tensioning");
                    if (xAttribute != null)
                    {
                        xAttribute.Remove();
                    }
                }
                else
                {
                    this.element.SetAttributeValue("Tensioning", value);
                }
            }
        }

        public double? TorqueRatio
        {
            get
            {
                if (this.element.Attribute("TorqueRatio") != null)
                {
                    return this.element.GetAttributeValue<double>("TorqueRatio");
                }
                else
                {
                    return null;
                }
            }

            set
            {
                this.element.SetAttributeValue("TorqueRatio", value);
            }
        }

        public IHaveSlaves FindSlave(int id)
        {
            foreach (SlaveElement slave in this.Slaves)
            {
                // Each child is checked before its subtree is searched, and the first match in
                // Slaves order wins even if IDs repeat. Example: with child A (ID 5) holding B (ID
                // 7), followed by child C (ID 7), FindSlave(7) returns B.
                if (slave.ID.Equals(id))
                {
                    return slave;
                }

                if (slave.Slaves.Count > 0)
                {
                    var findByID = slave.FindSlave(id);
                    if (findByID != null)
                    {
                        return findByID;
                    }
                }
            }

            // Null when no descendant has the ID; the node FindSlave is called on is never
            // compared itself.
            return null;
        }

        public override string ToString()
        {
            return string.Format("{0} ID={1}({2} Slaves)", this.SlaveType, this.ID, this.Slaves.Count);
        }

        public XElement ToXElement()
        {
            return this.element;
        }

        public void AddSlave(SlaveElement slaveElement)
        {
            // Clearing the cache first makes the next Slaves read include the added child,
            // provided its element name is one of the three slave types.
            this.slaves = null;
            this.element.Add(slaveElement.ToXElement());
        }
    }
}
