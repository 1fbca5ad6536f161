using System.Collections.Generic;
using System.Linq;

using Syritia.SignalConnection;

using JetBrains.Annotations;

using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// The scripting fieldbus implementation.
    /// </summary>
    /// <seealso cref="FieldbusConfiguration.ScriptingFieldbusDevice" />
    /// <seealso cref="FieldbusConfiguration.IScriptingFieldbus" />
    /// <seealso cref="Implementation.ScriptingFieldbusDevice" />
    /// <seealso cref="FieldbusConfiguration.IScriptingFieldbus" />
    internal class ScriptingFieldbus : ScriptingFieldbusDevice, IScriptingFieldbus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingFieldbus" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="originalObject">Underlying signal provider.</param>
        /// <param name="item">Tree item.</param>
        public ScriptingFieldbus([NotNull] IContainer container, [NotNull] ISignalProvider originalObject, ITreeItem item)
            : base(item, container, originalObject)
        {
            var childList = new List<IScriptingFieldbusDevice>();
            // Descendants includes the root item itself, so Devices also contains a wrapper for
            // item. The null check never triggers, because the iterator is never null.
            var children = Descendants(item);

            if (children != null)
            {
                childList.AddRange(children
                    .Select(child => new ScriptingFieldbusDevice(child, container, originalObject))
                    .Cast<IScriptingFieldbusDevice>());
            }

            this.Devices = childList;
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <value>
        /// The list of child devices.
        /// </value>
        public IReadOnlyList<IScriptingFieldbusDevice> Devices { get; }

        private IEnumerable<ITreeItem> Descendants(ITreeItem root)
        {
            // Depth-first with a stack: children are visited in reverse of their SubItems order.
            var nodes = new Stack<ITreeItem>(new[] { root });
            while (nodes.Any())
            {
                ITreeItem node = nodes.Pop();
                yield return node;
                foreach (var n in node.SubItems)
                {
                    nodes.Push(n);
                }
            }
        }
    }
}
