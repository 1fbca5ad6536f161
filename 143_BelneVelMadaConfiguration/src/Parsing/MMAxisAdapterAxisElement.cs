using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This class represents an MMAxisAdapter Axis.
    /// </summary>
    public class MMAxisAdapterAxisElement : IHaveSlaves
    {
        /// <summary>
        /// This field stores the element this instance represents.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// This field stores the internal list of slaves.
        /// </summary>
        private ReadOnlyCollection<SlaveElement> slaves;

        /// <summary>
        /// Initializes a new instance of the <see cref="MMAxisAdapterAxisElement"/> class.
        /// </summary>
        /// <param name="element">
        /// The element this instance represents.
        /// </param>
        public MMAxisAdapterAxisElement(XElement element)
        {
            // There is no null check here, so a null element fails only when ID or Slaves is first
            // read.
            this.element = element;
        }

        /// <summary>
        /// Gets the axis/drive number.
        /// </summary>
        /// <value>
        /// The axis number.
        /// </value>
        public int ID
        {
            get
            {
                return element.GetAttributeValue<int>("ID");
            }
        }

        /// <summary>
        /// Gets all Slaves, belonging to the axis/drive.
        /// </summary>
        public ReadOnlyCollection<SlaveElement> Slaves
        {
            get
            {
                if (slaves == null)
                {
                    List<SlaveElement> slavesList = new List<SlaveElement>();

                    // Union removes duplicates by reference and keeps the order torque, tension,
                    // position. Slave elements of any other name are ignored.
                    foreach (XElement childElement in element.Elements("TorqueSlave")
                        .Union(element.Elements("TensionSlave"))
                        .Union(element.Elements("PositionSlave")))
                    {
                        slavesList.Add(new SlaveElement(childElement));
                    }

                    slaves = new ReadOnlyCollection<SlaveElement>(slavesList);
                }

                return slaves;
            }
        }

        /// <summary>
        /// Finds a drive that is linked to the given axis.
        /// </summary>
        /// <param name="axisNumber">
        /// The axis we are searching the drive for.
        /// </param>
        /// <returns>
        /// A slave to the given axis.
        /// </returns>
        public IHaveSlaves FindSlave(int axisNumber)
        {
            // Depth-first search: a direct match at one level is returned before deeper slaves are
            // searched. The first matching ID wins when IDs repeat.
            foreach (SlaveElement slave in Slaves)
            {
                // A slave that matches is returned whole and its own children are not searched.
                if (slave.ID.Equals(axisNumber))
                {
                    return slave;
                }
                else if (slave.Slaves.Count > 0)
                {
                    // A null result just means this branch had no match, so the search goes on
                    // with the next sibling.
                    IHaveSlaves childSlave = slave.FindSlave(axisNumber);

                    if (childSlave != null)
                    {
                        return childSlave;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        /// <returns>
        /// The string representation of this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                "Axis ID={0}({1} Slaves)",
                ID,
                Slaves.Count);
        }

        /// <summary>
        /// Converts the element to the corresponding <see cref="XElement"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="XElement"/> this instance represents.
        /// </returns>
        public XElement ToXElement()
        {
            return element;
        }

        /// <summary>
        /// Adds the given <see cref="SlaveElement"/> as a child element to the current node.
        /// </summary>
        /// <param name="slaveElement">The slave element.</param>
        public void AddSlave(SlaveElement slaveElement)
        {
            // Clears the cached list so the next read of Slaves picks up the added element.
            // Without this the new slave would stay invisible.
            slaves = null;
            element.Add(slaveElement.ToXElement());
        }
    }
}
