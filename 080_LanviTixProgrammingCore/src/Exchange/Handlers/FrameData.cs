/*
 * Snapshots a robot controller's tool and base frames, skipping frames marked as imported, so they
 * can be recreated elsewhere. Each stored frame records a NodeEntry locating its parent node, its
 * transformation, interpolation mode, name and description; tool frames also record selected
 * physical properties. The current tool and base are kept as indices, -1 when none is selected.
 */
using System.Linq;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
    class FrameData
    {
        /// <summary>
        /// Tool frames also store these property values when the frame has them; missing properties
        /// are skipped.
        /// </summary>
        readonly static List<string> ToolPropertiesToStore = new List<string>(new[] { "Mass", "CenterOfGravity", "Inertia" });
        /// <summary>
        /// Empty, so base frames store no extra properties.
        /// </summary>
        readonly static List<string> BasePropertiseToStore = new List<string>();

        public int CurrentBaseIndex { get; }
        public int CurrentToolIndex { get; }
        public IList<FrameEntry> Tools { get; }
        public IList<FrameEntry> Bases { get; }

        FrameData(IList<FrameEntry> tools, int currentToolIndex, IList<FrameEntry> bases, int currentBaseIndex)
        {
            Tools = tools;
            CurrentToolIndex = currentToolIndex;
            Bases = bases;
            CurrentBaseIndex = currentBaseIndex;
        }

        public static FrameData Create(IRobotController controller, NodeContext nodeContext)
        {
            // bases before tools desired in the future
            var tools = StoreFrames(controller.Tools, nodeContext, ToolPropertiesToStore);
            var bases = StoreFrames(controller.Bases, nodeContext, BasePropertiseToStore);
            
            // The index is looked up in the controller's full list, which also contains the
            // imported frames that StoreFrames skips.
            var currentToolIndex = controller.CurrentTool != null ? controller.Tools.IndexOf(controller.CurrentTool) : -1;
            var currentBaseIndex = controller.CurrentBase != null ? controller.Bases.IndexOf(controller.CurrentBase) : -1;

            return new FrameData(tools, currentToolIndex, bases, currentBaseIndex);
        }

        /// <summary>
        /// Node entries come from sourceContext, so a frame on the robot chain is stored by chain
        /// position rather than by node reference.
        /// </summary>
        static List<FrameEntry> StoreFrames(IEnumerable<IRobotFrame> sourceFrames, NodeContext sourceContext, List<string> propertiesToStore)
        {
            var frameEntries = new List<FrameEntry>();

            foreach (var frame in sourceFrames.Where(i => !i.IsImported))
            {
                var node = frame.Node;
                var entry = new FrameEntry { NodeEntry = sourceContext.CreateNodeEntry(node) };

                // HACK: Fixed by 38943: node is null (but only if there is no payload selected), thereby connecting the frame to the world!
                if (node == null)
                {
                    // CreateNodeEntry marks a null node as off-chain, with index and chain length
                    // -1, and the entry then carries the inverse of the robot world transformation
                    // captured in sourceContext.
                    entry.NodeEntry.Transformation = sourceContext.RobotWorld.Inverse();
                }

                // Null when the frame has no Description property or it is not a string property,
                // which leaves FrameDescription null.
                var textProperty = frame.GetProperty("Description") as IStringProperty;

                entry.Transformation = frame.TransformationInReference;
                entry.InterpolationMode = frame.IpoMode;
                entry.FrameName = frame.Name;
                entry.FrameDescription = textProperty?.Value;

                // Values are stored keyed by property name, as returned by the property at this
                // moment.
                propertiesToStore?.ForEach(propertyName =>
                {
                    var property = frame.GetProperty(propertyName);

                    if (property != null)
                    {
                        entry.Properties[propertyName] = property.Value;
                    }
                });

                frameEntries.Add(entry);
            }

            return frameEntries;
        }
    }

    class FrameEntry
    {
        public IDictionary<string, object> Properties { get; }
        public NodeEntry NodeEntry { get; set; }
        public Matrix Transformation { get; set; }
        public RobotFrameIpoMode InterpolationMode { get; set; }
        public string FrameName { get; set; }
        public string FrameDescription { get; set; }

        public FrameEntry()
        {
            Properties = new Dictionary<string, object>();
        }
    }
}
