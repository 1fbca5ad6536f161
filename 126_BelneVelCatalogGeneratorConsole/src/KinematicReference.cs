namespace BelneVel.CatalogGeneratorConsole
{
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// A kinematic of the references file: its transformation name, its preferred RDC and the
    /// additional components it needs.
    /// </summary>
    [DebuggerDisplay("Identifier={Identifier}, RDC={RDC}")]
    public class KinematicReference
    {
        /// <summary>
        /// Gets or sets the transformation name that identifies the kinematic
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the preferred RDC
        /// </summary>
        public string RDC { get; set; }

        /// <summary>
        /// Gets or sets the additional components
        /// </summary>
        public List<string> Components { get; set; }
    }
}
