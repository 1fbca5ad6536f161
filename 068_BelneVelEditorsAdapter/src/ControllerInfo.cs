/*
 * Immutable value that holds a controller's firmware version, controller type and option names;
 * the debugger shows it as "Type : Version".
 */
using System.Diagnostics;

namespace BelneVel.EditorsAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.EditorsAdapter.Common;

    [DebuggerDisplay("{" + nameof(Type) + "} : {" + nameof(Version) + "}")]
    public class ControllerInfo : IControllerInfo
    {
        /// <summary>
        /// Uses KR_C4 as the type and an empty option list.
        /// </summary>
        public ControllerInfo(Version version)
        : this(version, ControllerType.KR_C4, Enumerable.Empty<string>())
        {

        }

        public ControllerInfo(Version version, ControllerType type, IEnumerable<string> options)
        {
            this.Version = version;
            this.Type = type;
            // ToArray takes a snapshot of the options, so later changes to the source sequence are
            // not seen; a null sequence throws.
            this.Options = options.ToArray();
        }

        public IReadOnlyCollection<string> Options { get; }

        public ControllerType Type { get; }

        public Version Version { get; }
    }
}
