/*
 * Holds preformatted details of an archived document for display in a property grid. The Details
 * category groups all five properties, and the internal setters leave filling them to code in this
 * assembly.
 */
using System.ComponentModel;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    internal class DocumentNodeWrapper
    {
        [Category("Details")]
        public string Date { get; internal set; }
        
        [Category("Details")]
        public string Extension { get; internal set; }
        
        [Category("Details")]
        public string Name { get; internal set; }
        
        [Category("Details")]
        public string Size { get; internal set; }
        
        [Category("Details")]
        public string Type { get; internal set; }
    }
}
