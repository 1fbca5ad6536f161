using System.Linq;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
  /// <summary>
  /// since firstnode.secondnode.thirdnode.param and firstnode\secondnode\thirdnode\param are translted into the same
  /// the only possibility to specify firstnode.secondnode.thirdnode\param is by "secondnode.thirdnode\param"
  /// conversely appling SetRootPath to common base the result will again be firstnode.secondnode.thirdnode.param
  /// However one should then insert the path fragment again at param "common.path" results in "inserter.path.param"
  /// So no hierarchical inmplementation is allowed for servoparameters as this would lead to non transparent behavior
  /// This is enshured as this class derived from nodeparameters
  /// </summary>
  public class ServoParameters : NodeParameters, IServoParameters
  {
    /// <summary>
    /// Created lazily and cached; the list resolves entries named ServoExpression below the
    /// Mada\ServoExpressions node.
    /// </summary>
    private IPropertiesNodeList<IServoExpression> expressions;
    /// <summary>
    /// The backslash path keeps the node segments distinct from a dotted parameter name, which the
    /// class summary says would otherwise be read the same way.
    /// </summary>
    public IPropertiesNodeList<IServoExpression> Expressions => this.expressions ?? (this.expressions = new PropertiesNodeList<IServoExpression>(PropertiesAccessor, CreateServoExpression, @"Mada\ServoExpressions", "ServoExpression"));

    public ServoParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
      : base(propertiesAccessor, accessRightsManager, context)
    {
    }

    /// <summary>
    /// Factory the list calls once per found node; each expression gets its own accessor bound to
    /// that node but shares the rights manager and context.
    /// </summary>
    private IServoExpression CreateServoExpression(IPropertiesNode node)
    {
      return new ServoExpression(this.PropertiesAccessor.GetNodeAccessor(node), this.accessRightsManager, this.Context);
    }
  }
}
