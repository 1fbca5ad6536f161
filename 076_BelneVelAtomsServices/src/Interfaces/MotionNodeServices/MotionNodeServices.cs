using Syritia.ObjectStore;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServices.Interfaces.MotionNodeServices
{
  /// <summary>
  /// Services for one motion node of the object store.
  /// </summary>
  public class MotionNodeServices : IMotionNodeServices
  {
    private readonly IObjectStore objectStore;

    private readonly IMotionNode motionNode;

    /// <summary>
    /// Initializes a new instance of the <see cref="MotionNodeServices"/> class.
    /// </summary>
    /// <param name="objectStore">the object store</param>
    /// <param name="motionNode">the motion node</param>
    public MotionNodeServices(IObjectStore objectStore, IMotionNode motionNode)
    {
      this.objectStore = objectStore;
      this.motionNode = motionNode;
    }
  }
}
