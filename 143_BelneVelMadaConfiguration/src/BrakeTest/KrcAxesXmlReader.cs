using BelneVel.CoreUtil.Diagnostics;
using BelneVel.Common.Configuration;
using BelneVel.MadaConfiguration.Parsing;
using System;
using System.Linq;
using System.Xml;

namespace BelneVel.MadaConfiguration.BrakeTest
{
    public class KrcAxesXmlReader : IKrcAxesXmlReader
    {
        /// <summary>
        /// UserConfig Path to KRCAxes.xml
        /// </summary>
        protected readonly string krcAxesPath;

        public KrcAxesXmlReader(IApplicationEnvironment applicationEnvironment)
        {
            krcAxesPath = System.IO.Path.Combine(applicationEnvironment.KrcUserConfigDirectory, @"Common\Mada\KRCAxes.xml");
        }

        /// <summary>
        /// Reads brakeTest element from KRCAxes.xml into KrcAxesBrakeTestElement.
        /// Returns null, if there is not exactly one brakeTest element.
        /// Errors will be handled by caller.
        /// </summary>
        /// <returns></returns>
        public KrcAxesBrakeTestElement ReadBrakeTest()
        {
            var doc = new XmlDocument();
            doc.Load(krcAxesPath);

            // The tag name is matched case-sensitively as "Braketest".
            var nodeCol = doc.GetElementsByTagName("Braketest");
            
            XmlElement node = null;
            var valid = nodeCol.Count == 1;

            if (valid)
            {
                node = nodeCol.OfType<XmlElement>().FirstOrDefault();
            }

            if (!valid || node == null)
            {
                return null; // no data
            }

            // The numbers in the file do not depend on the local culture,
            // so they are always parsed with the invariant culture.
            var return_value = new KrcAxesBrakeTestElement()
                                   {
                Activated = Convert.ToBoolean(node.GetAttribute("Activated")),
                TestCycleTime = double.Parse(node.GetAttribute("TestCycleTime"),
                                             System.Globalization.CultureInfo.InvariantCulture),
                AxesActivated = int.Parse(node.GetAttribute("AxesActivated"),
                                          System.Globalization.CultureInfo.InvariantCulture)
            };

            return return_value;
        }
    }
}
