using System;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// ViewModel class for couplings
  /// </summary>
  public class NodeViewModel
  {
    /// <summary>
    /// The IKinematicNode property is also used for the Identifier, which is unique.
    /// </summary>
    public NodeViewModel(IKinematicNode node)
    {
      Node = node;
    }

    /// <summary>
    /// Gets the unique identifier of the IKinematicNode.
    /// </summary>
    public String NodeIdentifier
    {
      get
      {
        if (Node != null)
        {
          return Node.GetIdentifier();
        }
        // Fallback text so the list can still show an entry for a wrapper without a node.
        return @"<NoNode>";
      }
    }

    /// <summary>
    /// Gets or sets the coupling node.
    /// </summary>
    public IKinematicNode Node { get; set; }
  }
}
