/*
 * Defines dependency nodes that compare by value: an abstract base implementing IEquatable and two
 * kinds, one naming an option and one naming a controller type with an optional version. Because
 * the base implements IEquatable, List operations such as Contains, IndexOf and Remove over these
 * nodes use these Equals methods.
 */
using System;
using System.Diagnostics;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Data
{
    public abstract class DependencyNodeData : IEquatable<DependencyNodeData>
    {
        public abstract bool Equals(DependencyNodeData other);
    }


    [DebuggerDisplay("Option = {Option}")]
    public class OptionDependencyNodeData : DependencyNodeData
    {
        public OptionDependencyNodeData(string option)
        {
            this.Option = option;
        }

        /// <summary>
        /// Null or any other node subtype compares unequal; option names compare case-insensitively
        /// under the invariant culture.
        /// </summary>
        public override bool Equals(DependencyNodeData other)
        {
            var optionDependencyNodeData = other as OptionDependencyNodeData;

            return optionDependencyNodeData != null &&
                   string.Equals(this.Option, optionDependencyNodeData.Option, StringComparison.InvariantCultureIgnoreCase);
        }

        public string Option { get; set; }
    }

    [DebuggerDisplay("Controller = {ControllerType} / Version = {Version}")]
    public class PlatformDependencyNodeData : DependencyNodeData
    {
        public PlatformDependencyNodeData(ControllerType controllerType, string version = null)
        {
            this.ControllerType = controllerType;
            this.Version = version;
        }

        /// <summary>
        /// Requires the same controller type and a case-insensitive match of Version; two null
        /// versions are equal, but null against "1.0" is not.
        /// </summary>
        public override bool Equals(DependencyNodeData other)
        {
            var foundNode = other as PlatformDependencyNodeData;

            if (foundNode != null)
            {
                if (this.ControllerType.Equals(foundNode.ControllerType))
                {
                    return string.Equals(this.Version, foundNode.Version, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            return false;
        }

        public ControllerType ControllerType { get; set; }

        public string Version { get; set; }
    }
}
