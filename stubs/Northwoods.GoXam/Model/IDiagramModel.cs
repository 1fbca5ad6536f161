// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam.Model
{
    /// <summary>A model of nodes and links that a diagram shows.</summary>
    public interface IDiagramModel
    {
        string Name { get; }

        /// <summary>Whether users may change the model (add, remove, relink).</summary>
        bool Modifiable { get; set; }

        /// <summary>Raised after the model changed (data added, removed or replaced).</summary>
        event System.EventHandler<ModelChangedEventArgs> Changed;
    }
}
