/*
 * Report snapshot of a cell: its display name and its controllers, serialized as Controller items
 * inside Controllers. Create copies from an ICell and converts each device controller through
 * Controller.Create.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class Cell
    {
        public string Name
        {
            get; set;
        }

        [XmlArray("Controllers")]
        [XmlArrayItem("Controller")]
        public List<Controller> Controllers
        {
            get; set;
        }

        public Cell()
        {
            // When the source has no device controllers, Create keeps this empty list, so
            // Controllers is not null after either construction path.
            Controllers = new List<Controller>();
        }

        internal static Cell Create(ICell source)
        {
            var cell = new Cell
            {
                Name = source.DisplayName
            };

            if (source.DeviceControllers != null)
            {
                // One Controller per device controller, in source order.
                cell.Controllers = source.DeviceControllers.Select(Controller.Create).ToList();
            }

            return cell;
        }
    }
}
