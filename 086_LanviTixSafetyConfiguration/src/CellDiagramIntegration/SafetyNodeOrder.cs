/*
 * Holds the fixed sort values for the safety nodes as named instances. The constructor is private,
 * so these ten are the only values that exist.
 */
namespace LanviTix.SafetyConfiguration.CellDiagramIntegration
{
    internal class SafetyNodeOrder
    {
        /// <summary>
        /// The sections are spaced by 100, from CellSpace at 100 up to Communication at 900, and
        /// Default at 10000 lies above all of them. The fields are listed alphabetically, not by
        /// value.
        /// </summary>
        public static readonly SafetyNodeOrder AxisMonitoring = new SafetyNodeOrder(300);
        public static readonly SafetyNodeOrder BrakingBefore = new SafetyNodeOrder(700);
        public static readonly SafetyNodeOrder CellSpace = new SafetyNodeOrder(100);
        public static readonly SafetyNodeOrder Communication = new SafetyNodeOrder(900);
        public static readonly SafetyNodeOrder Default = new SafetyNodeOrder(10000);
        public static readonly SafetyNodeOrder HardwareOptions = new SafetyNodeOrder(800);
        public static readonly SafetyNodeOrder ReferencePosition = new SafetyNodeOrder(600);
        public static readonly SafetyNodeOrder SpaceMonitoring = new SafetyNodeOrder(500);
        public static readonly SafetyNodeOrder ToolMonitoring = new SafetyNodeOrder(400);
        public static readonly SafetyNodeOrder VelocityMonitoring = new SafetyNodeOrder(200);

        private SafetyNodeOrder(uint value)
        {
            Value = value;
        }

        public uint Value { get; }
    }
}
