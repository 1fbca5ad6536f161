using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.Modeling 
{ 
    /// <summary>
    /// Provides primitive management and modifications for the safety monitoring spaces
    /// </summary>
    public interface ISpaceTemplateContainerWrapper : IComponentTemplateWrapper
    {
        /// <summary>
        /// Spaces are applied per controller without a space number, unlike tools, which take a
        /// destination tool number.
        /// </summary>
        void ApplyTo(string controllerId);

        ISpaceCartesianTemplateWrapper CreateCartesianSpace();

        IEnumerable<ISpaceCartesianTemplateWrapper> GetCartesianSpaces();
    }
}
