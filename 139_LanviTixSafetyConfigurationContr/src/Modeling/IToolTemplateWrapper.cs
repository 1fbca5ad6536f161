using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.Modeling 
{ 
    /// <summary>
    /// Provides primitive management and modifications for the safety monitoring tools
    /// </summary>
    public interface IToolTemplateWrapper : IComponentTemplateWrapper
    {
        /// <summary>
        /// The destination tool number and controller are given explicitly and may differ from the
        /// template's source.
        /// </summary>
        void ApplyTo(uint destinationToolNumber, string destinationControllerId);

        IToolSphereTemplateWrapper CreateSphere();

        /// <summary>
        /// GetTcp returns a single TCP, while spheres come back as a sequence.
        /// </summary>
        IToolTcpTemplateWrapper CreateTcp();

        IEnumerable<IToolSphereTemplateWrapper> GetSpheres();

        IToolTcpTemplateWrapper GetTcp();
    }
}
