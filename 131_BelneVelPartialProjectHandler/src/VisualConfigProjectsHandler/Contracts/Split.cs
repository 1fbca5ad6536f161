/*
 * Wraps a split XML element without parsing anything from it, so it only keeps the element for
 * ToXElement.
 */
using BelneVel.Atoms.Device;
using System.Xml.Linq;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    public sealed class Split
      : ParsedXElement, ISplit, IXElement
    {
        public Split(XElement xmlElement) : base(xmlElement)
        {
            Initialize();
        }

        protected override void Initialize() { }
    }
}
