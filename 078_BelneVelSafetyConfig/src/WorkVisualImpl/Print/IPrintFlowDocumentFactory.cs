using System.Collections.Generic;
using System.Windows.Documents;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print
{
    /// <summary>
    /// The PrintFlowDocumentFactory Interface.
    /// </summary>
    public interface IPrintFlowDocumentFactory
    {
        /// <summary>
        /// Create functions to print the FlowDocument
        /// </summary>
        /// <param name="printData">
        /// the IEnumerable List with its Print Information 
        ///</param>
        /// <returns>
        /// FlowDocument:the list with its Print Information
        /// </returns>
        FlowDocument Create(IEnumerable<PrintItem> printData);
    }
}
