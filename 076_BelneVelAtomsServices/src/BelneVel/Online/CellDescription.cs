/*
 * Describes a cell by id, name and description, built either from a device record or from explicit
 * strings, and copyable through Clone.
 */
using System;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Online
{
    [Serializable]
    public class CellDescription : ICloneable
    {
        /// <summary>
        /// Copies the cell fields of the device; only the device itself is checked for null here.
        /// </summary>
        public CellDescription(FullDeviceInfo device)
        {
            if (device == null)
                throw new ArgumentNullException("device");
            Id = device.CellId;
            Name = device.CellName;
            Description = device.CellDescription;
        }

        public CellDescription(string id, string name, string description)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            if (name == null)
                throw new ArgumentNullException("name");

            Id = id;
            Name = name;
            Description = description;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Clone goes through the string constructor, so a null Description becomes an empty string
        /// in the copy.
        /// </summary>
        public object Clone()
        {
            // The following uses the "??" string default value
            // just in case the null protection is ever wrong.
            return new CellDescription(
                Id ?? "",
                Name ?? "",
                Description ?? "");
        }
    }
}
