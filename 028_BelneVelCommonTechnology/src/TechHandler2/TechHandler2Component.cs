using Syritia.Components;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// The component hosting the technology handler; gives the handler and the component itself to
    /// code that is not handed them.
    /// </summary>
    public class TechHandler2Component : SyritiaComponent
    {
        public TechHandler2Component()
        {
            Component = this;
        }

        public static TechHandler2Component Component { get; private set; }

        /// <summary>
        /// The technology handler of the editor currently open.
        /// </summary>
        public static TechnologyHandler Handler { get; set; }
    }
}
