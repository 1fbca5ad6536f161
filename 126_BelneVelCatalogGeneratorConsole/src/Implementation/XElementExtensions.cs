/*
 * Reads frame and load data from the attributes of a named child element. When the child is
 * absent, GetFrame returns Frame.Zero and GetLoadData returns LoadData.Empty. When it is present,
 * both go through GetFrameData, which builds a Frame from X, Y, Z, A, B and C, passing 0 as the
 * default for each.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
	using JetBrains.Annotations;
	using Configuration;
	using BelneVel.Atoms.Kinematic;
	using BelneVel.Atoms.PhysicalObject;
	using CoreUtil.ExtensionMethods;
	using System.Xml.Linq;

	internal static class XElementExtensions
    {
        [CanBeNull]
        internal static Frame GetFrame(this XElement element, string elementName)
        {
            XElement frameElement = element.Element(elementName);
            if (frameElement == null)
            {
                return Frame.Zero;
            }

            return GetFrameData(frameElement);
        }

        [CanBeNull]
        internal static LoadData GetLoadData(this XElement element, string elementName)
        {
            XElement loadDataElement = element.Element(elementName);
            if (loadDataElement == null)
            {
                return LoadData.Empty;
            }

            // Load the mass.
            double mass = loadDataElement.GetAttributeValue("Mass", 0d);

            // Load the mass center Frame.
            Frame massCenterFrame = GetFrameData(loadDataElement);

            return new LoadData { Mass = mass, MassCenterPoint = massCenterFrame };
        }

        /// <summary>
        /// X, Y and Z form the position and A, B and C the orientation, each read with 0 passed as
        /// its default.
        /// </summary>
        private static Frame GetFrameData(XElement element)
        {
            // Load the position parameters.
            double x = element.GetAttributeValue("X", 0d);
            double y = element.GetAttributeValue("Y", 0d);
            double z = element.GetAttributeValue("Z", 0d);

            // Load the orientation parameters.
            double a = element.GetAttributeValue("A", 0d);
            double b = element.GetAttributeValue("B", 0d);
            double c = element.GetAttributeValue("C", 0d);

            return new Frame { X = x, Y = y, Z = z, A = a, B = b, C = c };
        }
    }
}
