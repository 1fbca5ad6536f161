using System.CodeDom;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Defines general properties provided by the DOM.
    /// </summary>
    public interface IConfigurationDom
    {
        /// <summary>
        /// Initializes the dom using an existing xml gereration context and some target object.
        /// </summary>
        /// <param name="context">An existing context that can be reused in order to retrieve runtime information.</param>
        /// <param name="target">May be used to provide some additional meta information that can be used in the build.</param>
        void Initialize(IXmlGenerationContext context, object target);
    }
}
