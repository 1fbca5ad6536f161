using LANDALIA.klib.kcore;
using LANDALIA.klib.kgeo;
using LANDALIA.klib.kkin;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.kLibModules.ActionProperties;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;


namespace UX.LanviTix.ProcessLayer.kLibModules.Converter
{
[Export(typeof(IKLibConverter))]
[PartCreationPolicy(CreationPolicy.Shared)]
internal class KLibConverter : IKLibConverter, IDisposable
{

  #region Variables

  //<<"ComponentRootNodeID", "JointNodeID", "JointName", joint value, min joint limit, max joint limit, joint unit>>
  private IList<(string, string, string, double, double, double, JointUnit)> _allJoints;

  private GeometricNode _compNode;

  private IList<Context> _context;

  private Context _activeContext;

  //<<"ComponentRootNodeID", "JointNodeID", joint, expression-text>>
  private IList<(string, string, ExpressionJoint, string)> _expressionJoints;

  private JointRefVector _joints;

  private KinematicsStructureRefVector _kinematics;

  private readonly IMessageService _messageService;

  private GeometricNode _rootNode;

  private ISimComponent _simCompNode;

  private readonly IApplication _application;

  private readonly Dictionary<JointAxis, string> axisExpressions =
  new Dictionary<JointAxis, string>
  {
    { JointAxis.X, "x(" },
    { JointAxis.Y, "y(" },
    { JointAxis.Z, "z(" },
    { JointAxis.NegativeX, "x(-" },
    { JointAxis.NegativeY, "y(-" },
    { JointAxis.NegativeZ, "z(-" },
  };

  private bool _disposedValue;

  private bool _convertExpressions;

  #endregion

  #region Construction / destruction

  [ImportingConstructor]
  protected KLibConverter([Import] IApplication application,
                          [Import] IMessageService messageService)
  {
    _application = application;
    _messageService = messageService;
  }

  #endregion

  #region Public interface

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Searches for root sim nodes of the given components and converts them to a kLib PhysicsScene trying to mimic each character of the RobotSystemProperties.
  /// For each root sim node a kLib GeometricNode is generated.
  /// Then for each child node of the root node a Geometric node is generated, and its transformation is modified relative to its parent node.
  /// Thereby child sim nodes with available Dof are converted to actual kLib joints instead of Geometric nodes, and the geometric nodes transformation is defined by the loaded joint.
  /// Then for each node and each geometric set rigidBodies are generated and added to the Geometric node.
  /// Which rigidBodies are used can be changed by modifying the ActionProperties, which are listed in message log and can be changed while the action is not running.
  /// All Joints are added to KinematicsStructure, which define e pose for the kLib operations and are stored in the argument kinematics.
  /// </summary>
  public PhysicsScene ConvertSimComponents(
     IList<ISimComponent> components,
     bool convertExpressions = true)
  {
    _convertExpressions = convertExpressions;
    ConvertSimComponentsInTask(components);
    // Only meaningful after conversion; if components is null the fields from an earlier call, or
    // null, are used.
    return PhysicsScene.createRef(_rootNode, _kinematics);
  }

  #endregion

  #region Methods

  /// <summary>
  /// Adds all geometry sets to the geometric node, if they are defined visible.
  /// </summary>
  protected virtual void AddGeometrySetsAsRigidBodyToGeometricNode(
    ISimNode simNode,
    GeometricNode geometricNode)
  {
    if (simNode == null || geometricNode == null)
    {
      return;
    }

    // A missing setting defaults to false, so invisible nodes are skipped unless it is enabled.
    var convertInvisibleNodes =
      KLibProperties.GetInstance().GetValue(
        KLibProperties.ConvertInvisibleNodes,
        false);

    // A node is converted when both node and component are visible, or when invisible conversion
    // is on.
    if ((simNode.IsVisible && simNode.Component.IsVisible) || convertInvisibleNodes)
    {
      if (simNode.Geometry.GeometrySets.Count > 0)
      {
        foreach (var geometrySet in simNode.Geometry.GeometrySets)
        {
          AddGeometrySetAsRigidBodyToGeometricNode(
            geometrySet,
            geometricNode,
            convertInvisibleNodes);
        }
      }
    }
  }

  /// <summary>
  /// Checks whether expression can be evaluated to allow error handling, since the conversion
  /// of expression may be very complicated.
  /// </summary>
  protected virtual bool CanEvaluateExpression(Expression expression)
  {
    if (expression == null)
    {
      return false;
    }
    try
    {
      // Evaluation with all joint variables at 0 detects unknown names or invalid syntax; any
      // exception counts as failure.
      expression.evaluate(Scope.createRef(_activeContext));
    }
    catch
    {
      return false;
    }
    return true;
  }

  protected void ConvertSimComponentsInTask(IList<ISimComponent> components)
  {
    if (components == null)
    {
      return;
    }

    // Drops components whose root node is a child of another given component, so nested components
    // are converted only inside their parent tree.
    var rootSimNodes = FilterComponents(components);
    // Must run before recursion: it creates the contexts and joint variables the expression parser
    // needs.
    InitializeVariablesBeforeConversion(components);

    foreach (var rootSimNode in rootSimNodes)
    {
      try
      {
        var geometricNode = GeometricNode.createRef(rootSimNode.ToGNodeID());
        geometricNode.setTransform(rootSimNode.Component.TransformationInWorld.ToHMatrix());
        _simCompNode = rootSimNode.Component;
        _compNode = geometricNode;
        // Sets the component context before recursion; nested component roots may replace both
        // fields during the walk.
        RecurseChildNodes(new List<ISimNode>{rootSimNode}, new List<GeometricNode>{geometricNode});
        _rootNode.addChild(geometricNode);
        // Builds the kinematic of the last component reached in this tree.
        CreateKinematicFromJoints();
      }
      catch (Exception e)
      {
        this._messageService.AppendMessage(
          "KLibConverter: Exception during conversion for sim node " + rootSimNode.Name + " with message " +
          e.Message + ".",
          MessageLevel.Warning,
          true);
      }
    }
  }

  protected virtual GeometricNode
    CreateCustomJointFromSimNode(ISimNode simNode,
                                 GeometricNode geometricNode)
  {
    if (simNode == null || geometricNode == null)
    {
      return geometricNode;
    }
    var expressionProperty =
      simNode.Dof.Properties.FirstOrDefault(
        x => x.Name == "Joint") as IExpressionProperty;
    // Without a custom "Joint" expression, a formula like "Rz(J1)" is built from the Dof type,
    // axis and name.
    var expressionFormula = expressionProperty == null ?
      GetExpressionFormulaForNoneCustomJoints(simNode) : expressionProperty.Expression;

    var jointExpression = CreateExpressionFromProperty(simNode, expressionFormula);

    Expression expressionPivot = null;
    var pivotExpressionProperty =
      simNode.Dof.Properties.FirstOrDefault(
        x => x.Name == "Pivot") as IExpressionProperty;
    if (pivotExpressionProperty != null)
    {
      expressionPivot =
        CreateExpressionFromProperty(simNode, pivotExpressionProperty.Expression).expression;
    }

    // The joint expression may be null when no formula could be built; the warning was logged
    // before.
    var joint = ExpressionJoint.createRef(jointExpression.expression,
      expressionPivot,
      _activeContext,
      geometricNode);

    if (simNode.Dof.PropertyNames.Contains("MaxAcceleration"))
    {
      joint.setAcceleration(simNode.Dof.GetPropertyValue<double>("MaxAcceleration"));
    }

    // Stores the formula text so later grouping can find which joint names it references.
    _expressionJoints.Add((_simCompNode.RootNode.ToGNodeID(), simNode.ToGNodeID(), joint, jointExpression.expstr));

    var jointNode = GeometricNode.createRef(simNode.ToGNodeID() + "_expressionJointNode");
    jointNode.addChild(geometricNode);
    return jointNode;
  }

  private GeometricNode CreateRevoluteJointFromSimNode(ISimNode simNode, GeometricNode geometricNode)
  {
    var axis = simNode.Dof.JointAxis.ToVector3();
    // Sim limits are degrees, kLib revolute limits radians, e.g. 90 deg -> about 1.5708.
    var limits =
      RealInterval.hull(
      simNode.Dof.MinLimit * kcore.DEG2RAD,
      simNode.Dof.MaxLimit * kcore.DEG2RAD);
    var joint = RevoluteJoint.createRef(axis, geometricNode, limits);
    if (simNode.Dof.PropertyNames.Contains("MaxAcceleration"))
    {
      joint.setAcceleration(simNode.Dof.GetPropertyValue<double>("MaxAcceleration"));
    }

    // Resets the sim Dof to zero so the node transform matches the joint's zero pose.
    simNode.Dof.Value = 0.0;

    _joints.Add(joint);
    var jointNode = GeometricNode.createRef(simNode.ToGNodeID() + "_revoluteJointNode");
    jointNode.addChild(geometricNode);
    return jointNode;
  }

  private GeometricNode CreatePrismaticJointFromSimNode(
    ISimNode simNode,
    GeometricNode geometricNode)
  {
    // FirstOrDefault yields null when the component has no "JogInfo" behavior.
    var jointBehavior = simNode.Component.Behaviors.FirstOrDefault(x => x.Name == "JogInfo");
    var axis = simNode.Dof.JogDegreeOfFreedom;
    // Prismatic limits are taken unconverted, unlike revolute limits.
    var limits = RealInterval.hull(simNode.Dof.MinLimit, simNode.Dof.MaxLimit);
    var joint = PrismaticJoint.createRef(axis.ToVector3(), geometricNode, limits);
    if (simNode.Dof.PropertyNames.Contains("MaxAcceleration"))
    {
      joint.setAcceleration(simNode.Dof.GetPropertyValue<double>("MaxAcceleration"));
    }
    simNode.Dof.Value = 0.0;

    _joints.Add(joint);
    var jointNode = GeometricNode.createRef(simNode.ToGNodeID() + "_prismaticJointNode");
    jointNode.addChild(geometricNode);
    return jointNode;
  }

  protected virtual (Expression expression, string expstr)
    CreateExpressionFromProperty(
     ISimNode simNode,
     string expressionFormula)
  {
    if (simNode == null || expressionFormula.IsNullOrEmpty())
    {
      return (null, "");
    }
    // Step 1: Get constants.
    expressionFormula =
      ReplaceConstantsInExpressionFormula(simNode, expressionFormula);

    // Step 2: Turn into kLib expression.
    Expression expression = new Parser(_activeContext).parse(expressionFormula);
    if (!CanEvaluateExpression(expression))
    {
      _messageService.AppendMessage(
        "KLibConverter: Can not evaluate joint expression " + expressionFormula + " on sim node " +
        simNode.Name + ".",
        MessageLevel.Warning,
        true);
    }

    return (expression, expressionFormula);
  }

  /// <summary>
  /// Checks if current joints can be converted into a kinematic structure and sets the kinematics as output.
  /// </summary>
  protected virtual void CreateKinematicFromJoints()
  {
    if (!_convertExpressions)
    {
      // Without expressions, all revolute and prismatic joints collected since the last call form
      // one kinematic on the current component node.
      if (_joints.Count > 0)
      {
        var kinematic = KinematicsStructure.createRef(_compNode, _joints);
        _joints.Clear();
        _kinematics.Add(kinematic);
      }
      return;
    }
    
    if (_expressionJoints.Count == 0)
    {
      return;
    }

    var jointsHierarchy = new ExpressionJointVector();
    var jointVector = new JointRefVector();

    // Iterates all servo controller joints of every component; each one that has an expression
    // joint in the current component becomes one KSimJoint, keeping servo controller order.
    foreach (var currentJoint in _allJoints)
    {
      // The default tuple has a null Item3, so joints without an expression joint on this link are
      // skipped.
      var unchangedExpressionJoint = _expressionJoints.FirstOrDefault(x => x.Item2 == currentJoint.Item2).Item3;
      if (unchangedExpressionJoint != null)
      {
        jointsHierarchy.Add(unchangedExpressionJoint);

        // Add joint sorting, valid for dependencies from one joint to multiple joints of this component.
        foreach (var simCompJointExp in _expressionJoints)
        {
          if (Regex.IsMatch(simCompJointExp.Item4, @"(?<!\w)" + Regex.Escape(currentJoint.Item3) + @"(?!\w)") && 
            simCompJointExp.Item1 == currentJoint.Item1 &&
            simCompJointExp.Item2 != currentJoint.Item2)
          {
            jointsHierarchy.Add(simCompJointExp.Item3);
          }
        }

        if (jointsHierarchy.Count > 0)
        {
          var limits = RealInterval.hull(currentJoint.Item5, currentJoint.Item6);
          // Limits, value and unit come from the servo controller, already converted to the kLib
          // unit, not from the Dof.
          var customJoint =
            KSimJoint.createRef(currentJoint.Item3, limits, _activeContext, jointsHierarchy, currentJoint.Item7);
          customJoint.setValue(currentJoint.Item4);
          jointVector.Add(customJoint);
          // The coupled joint takes the acceleration of its first (own) expression joint.
          jointVector.Last().setAcceleration(jointsHierarchy.First().getAcceleration());
          // Cleared so each KSimJoint gets only its own group.
          jointsHierarchy.Clear();
        }
      }
    }

    if (jointVector.Count > 0)
    {
      var kinematic = KinematicsStructure.createRef(_compNode, jointVector);
      // Each servo controller component got its own context in the order of components; after one
      // kinematic is built the next context becomes active. IndexOf returns -1 when no context
      // exists, giving index 0, which is then out of range on an empty list and leaves the active
      // context unchanged.
      var contextIndex = _context.IndexOf(_activeContext) + 1;
      if (contextIndex < _context.Count)
      {
        _activeContext = _context[contextIndex];
      }
      _kinematics.Add(kinematic);
    }

    // Clearing keeps expression joints of this component out of the next component's kinematic.
    _expressionJoints.Clear();
  }

  protected virtual void Dispose(bool disposing)
  {
    if (!_disposedValue)
    {
      if (disposing)
      {
        // Both fields are set only during conversion and may still be null.
        _kinematics?.Dispose();
        _rootNode?.Dispose();
      }

      _disposedValue = true;
    }
  }

  /// <summary>
  /// Creates a Flat List with all root sim nodes of the component.
  /// </summary>
  protected virtual IList<ISimNode> FilterComponents(IList<ISimComponent> allComponents)
  {
    // select root sim nodes
    var compRootSimNodes = allComponents.Select(x => x.RootNode).ToList();

    var allChildSimNodes = new List<ISimNode>();

    foreach (var compRootSimNode in compRootSimNodes)
    {
      allChildSimNodes.AddRange(compRootSimNode.AllChildNodes());
    }
    return compRootSimNodes.Except(allChildSimNodes).ToList();
  }

  protected virtual string GetExpressionFormulaForNoneCustomJoints(ISimNode simNode)
  {
    string expressionStr = "";

    if (simNode?.Dof != null)
    {
      switch (simNode.Dof.JointType)
      {
        case JointType.Rotational:
          expressionStr = GetExpressionFormulaForRotationalAndTranslationalJoint(simNode, "R");
          break;
        case JointType.Translational:
          expressionStr = GetExpressionFormulaForRotationalAndTranslationalJoint(simNode, "T");
          break;
        default:
          this._messageService.AppendMessage(
          string.Format("{0}: Joint type {1} is not supported and axis will not be moveable for node {2} in component {3}",
          nameof(KLibConverter), simNode.Dof.JointType, simNode.Name, simNode.Component.Name),
          MessageLevel.Warning,
          true);
          break;
      }
    }
		return expressionStr;
  }

  /// <summary>
  /// Initialize all variables needed, incl. converting and adding all joints to the context.
  /// </summary>
  protected virtual void InitializeVariablesBeforeConversion(IList<ISimComponent> components)
  {
    _rootNode = GeometricNode.createRef("componentsRoot");
    _kinematics = new KinematicsStructureRefVector();
    _joints = new JointRefVector();
    _expressionJoints =
     new List<(string compRootNodeID, string jointNodeID, ExpressionJoint expJoint, string expstr)>();
    _context = new List<Context>();
    _allJoints =
      new List<(string compRootNodeID, string jointNodeID,
          string, double, double, double, JointUnit)>();

    if (components != null)
    {
      foreach (var component in components)
      {
        var servoController =
          component.Behaviors.FirstOrDefault(b => b is IServoController) as IServoController;

        if (servoController != null)
        {
          var newContext = ContextDefaultFactory.createDefaultRef();

          // Get all kLib joints of the task and convert them to expressions with 0d value.
          var jointElements = servoController?.Joints;
          jointElements?.ForEach(joint =>
          {
            var jointUnit = joint.Type.ToKLibJointUnit();
            _allJoints.Add((component.RootNode.ToGNodeID(), joint.Dof.Link.ToGNodeID(), joint.Name,
              joint.Value.ToConvertedUnitValue(jointUnit),
              joint.MinValue.ToConvertedUnitValue(jointUnit),
              joint.MaxValue.ToConvertedUnitValue(jointUnit),
              jointUnit));
            newContext.defineVariable(joint.Name, ValueFactory.from(0.0));
          });

          _context.Add(newContext);
        }
      }
      _activeContext = _context.FirstOrDefault();
    }
  }

  /// <summary>
  /// Recursive method to add Geometric Nodes for the sim nodes.
  /// Beginning with the root SimNode, a defined Geometric node is added as root geometric node of the named component.
  /// For each child sim node of the root sim node a new Geometric node is created and the method is recursively called.
  /// At the new recursive call the geometric node is added as child to the root geometric node.
  /// As long as the recursion is not completed the root sim node remains, so later joint expressions get stored with the according component root node.
  /// Backwards from the recursion end the geometric nodes are added also as rigid bodys as children of their according geometric nodes, if they contain geometric sets.
  /// </summary>
  protected virtual void RecurseChildNodes(IList<ISimNode> simNodeLevelOld, IList<GeometricNode> geometricNodeLevelOld)
  {
    if (simNodeLevelOld == null || geometricNodeLevelOld == null)
    {
      return;
    }

    // The parallel lists keep sim nodes and geometric nodes at the same index; both lists must
    // stay the same length.
    List<ISimNode> simNodeLevelNew = new List<ISimNode>();
    List<GeometricNode> geometricNodeLevelNew = new List<GeometricNode>();

    for (var nodeCounter = 0; nodeCounter < simNodeLevelOld.Count; nodeCounter++)
    {
      var simNode = simNodeLevelOld[nodeCounter];
      var geometricNode = geometricNodeLevelOld[nodeCounter];

      if (simNode.IsComponentRoot)
      {
        // A nested component root that owns servo joints closes the kinematic of the component
        // seen so far before switching to the new component, so joints are not mixed between
        // components.
        if (_allJoints.Select(x => x.Item1).Contains(simNode.ToGNodeID()))
        {
          CreateKinematicFromJoints();
          _compNode = geometricNode; // save compNode for adding kinematics to it
          _simCompNode = simNode.Component; // save simCompNode for future reference
        }
      }

      // Geometry is added before children are visited; processing is breadth first, one tree level
      // per recursion.
      AddGeometrySetsAsRigidBodyToGeometricNode(simNode, geometricNode);

      foreach (var simChildNode in simNode.Children)
      {
        var geometricChildNode = GeometricNode.createRef(simChildNode.ToGNodeID());
        // A joint node wraps the child node when a joint is created. The child node, not the
        // wrapper, is passed to the next level so its geometry and children go below the joint.
        var childGeometricNode = ReturnTransformedChildOrJointGeometricNode(
          simChildNode,
          geometricChildNode);

        geometricNode.addChild(childGeometricNode);

        simNodeLevelNew.Add(simChildNode);
        geometricNodeLevelNew.Add(geometricChildNode);
      }
    }

    //recursive call, if childs exist
    if (simNodeLevelNew.Count > 0)
    {
      RecurseChildNodes(simNodeLevelNew, geometricNodeLevelNew);
    }
  }

  /// <summary>
  /// Replaces names of component and behavior properties in the expression string with their values,
  /// except for names of converted joints, and resolves vector components.
  /// </summary>
  protected virtual string ReplaceConstantsInExpressionFormula(
    ISimNode simNode,
    string expressionStr)
  {
    if (simNode == null || expressionStr == null)
    {
      return expressionStr;
    }

    // Step 1: Save all properties with name, value in a dictionary to replace them
    // in the expression string later.
    var propertiesByName = new Dictionary<string, IProperty>();

    // Dictionary.Add throws on a duplicate name; a component with two equally named properties or
    // behavior properties makes the whole formula conversion throw.
    simNode.Component.Properties.ForEach(property =>
    {
      propertiesByName.Add(property.Name, property);
    });

    foreach (var behavior in simNode.Component.Behaviors)
    {
      behavior.Properties.ForEach(property =>
      {
        propertiesByName.Add(behavior.Name + "::" + property.Name, property);
      });
    }

    // Step 2: Replace names of properties in expressionStr with values.
    // Step: Order descending by name length, to prevent a wrong replacement.
    // Example: Sim node components A and B, A::X::Y and B::X replace incorrectly, if B::X is replaced as first.
    foreach (var varName in propertiesByName.Keys.OrderByDescending(x => x.Length))
    {
      // Skip replacing if variable is no constant for kLib (included in current converted joints).
      if (_allJoints.Select(x => x.Item3)
        .Contains(varName))
      {
        continue;
      }

      if (expressionStr.Contains(varName))
      {
        // Booleans become 1/0 so the kLib parser sees a number instead of "True"/"False".
        if (propertiesByName[varName].Value is bool b)
        {
          expressionStr = expressionStr.Replace(varName, b ? "1" : "0");
          continue;
        }

        expressionStr =
          expressionStr.Replace(varName, Convert.ToString(propertiesByName[varName].Value, CultureInfo.InvariantCulture));
      }
    }

    // Step 3: Check for vectors inside the string and calculate them.
    expressionStr = ReplaceVectorInExpressionStr(expressionStr);

    // Step 4: Replace double operators with valid operators.
    expressionStr = expressionStr.Replace("--", "+");

    // Return: String formula with replaced values.
    return expressionStr;
  }

  /// <summary>
  /// Returns the Geometric node of the sim node. If the sim node is a defined joint, a kLib joint with
  /// corresponding joint values and limits is defined, that holds the defined transformation of the geometric node.
  /// </summary>
  protected virtual GeometricNode
    ReturnTransformedChildOrJointGeometricNode(
      ISimNode simNode,
      GeometricNode geometricNode)
  {
    if (simNode == null || geometricNode == null)
    {
      return geometricNode;
    }

    if (simNode.Dof == null)
    {
      // no dof set, just move geometric node
      geometricNode.setTransform(simNode.TransformationInReference.ToHMatrix());
      return geometricNode;
    }

    var jointType = simNode.Dof.JointType;

    // PartialRotational passes this check, but only the expression path converts it; otherwise the
    // node is just moved.
    if (this.IsJointTypeNotSupported(jointType))
    {
      // unknown dof, just move geometric node
      this._messageService.AppendMessage(
        string.Format(
          "{0}: Joint of type {1} is not supported for sim node {2}.", 
          nameof(KLibConverter), jointType, simNode.Name),
        MessageLevel.Warning);
      geometricNode.setTransform(simNode.TransformationInReference.ToHMatrix());
      return geometricNode;
    }

    GeometricNode jointNode = null;

    if (_convertExpressions)
    {
      jointNode = CreateCustomJointFromSimNode(simNode, geometricNode);
    }
    else if (jointType == JointType.Rotational)
    {
      jointNode = CreateRevoluteJointFromSimNode(simNode, geometricNode);
    }
    else if (jointType == JointType.Translational)
    {
      jointNode = CreatePrismaticJointFromSimNode(simNode, geometricNode);
    }
    else
    {
      geometricNode.setTransform(simNode.TransformationInReference.ToHMatrix());
      return geometricNode;
    }

    // An "Offset" matrix property places the joint node; without it the joint node keeps its
    // default transform.
    var offset =
      simNode.Properties.FirstOrDefault(x => x.Name == "Offset");

    if (offset?.Value != null)
    {
      jointNode.setTransform(((Matrix)offset.Value).ToHMatrix());
    }

    return jointNode;
  }

  private bool IsJointTypeNotSupported(JointType jointType)
  {
    return jointType != JointType.Rotational && 
      jointType != JointType.Translational && 
      jointType != JointType.PartialRotational;
  }

  private void AddGeometrySetAsRigidBodyToGeometricNode(
    IGeometrySet geometrySet,
    GeometricNode geometricNode,
    bool convertInvisibleNodes)
  {
    if (!geometrySet.IsVisible && !convertInvisibleNodes)
    {
      return;
    }

    var convertTriangles =
      KLibProperties.GetInstance().GetValue(
        KLibProperties.ConvertTriangles, true);
    var convertLines =
      KLibProperties.GetInstance().GetValue(KLibProperties.ConvertLines, true);

    if (geometrySet is ITriangleSet triangleSet)
    {
      if (convertTriangles)
      {
        AddTriangleSetToNode((ITriangleSet)geometrySet, geometricNode, geometrySet.BoundBox.Center,
          geometrySet.Material);
      }
    }
    else if (geometrySet is ILineSet lineSet)
    {
      if (convertLines)
      {
        AddLineSetToNode((ILineSet)geometrySet, geometricNode, geometrySet.BoundBox.Center, geometrySet.Material);
      }
    }
    else
    {
      this._messageService.AppendMessage(
        string.Format(
          "{0}: Geometry of current kLib node {1} is of unknown type {2}.", 
          nameof(KLibConverter), geometricNode.getID().getName(), geometrySet.GetType()), 
        MessageLevel.Warning,
        true);
    }
  }

  /// <summary>
  /// Copies line set geometry to kLib node, including center and material.
  /// </summary>
  private void AddLineSetToNode(ILineSet lineSet, GeometricNode node, TelveVo.Create3D.Vector3 center,
    IMaterial material)
  {
    var indexVector = new IndexVector();
    var vector3S = new Vector3s();
    uint pointCounter = 0;
    foreach (var lines in lineSet.Lines)
    {
      foreach (var point in lines)
      {
        vector3S.Add(new LANDALIA.klib.kcore.Vector3(point.X, point.Y, point.Z));
        // Each polyline's points are indexed consecutively across all lines, so lines stay one
        // flat point list.
        indexVector.Add(pointCounter++);
      }
    }
    var lineSetgeo = LineSet.createRef(vector3S, indexVector);
    var rigidBody = RigidBody.createRef(material.ToKLibMaterial(), lineSetgeo);
    rigidBody.setCenter(new LANDALIA.klib.kcore.Vector3(center.X, center.Y, center.Z));
    node.addGeometry(rigidBody);
  }

  /// <summary>
  /// Copies triangle set geometry to kLib node, including center and material.
  /// </summary>
  private void AddTriangleSetToNode(ITriangleSet triangleSet, GeometricNode node, TelveVo.Create3D.Vector3 center,
    IMaterial material)
  {
    var indexVector = new IndexVector();
    var vector3S = new Vector3s();
    foreach (var point in triangleSet.Triangles)
    {
      // Triangle indices are copied as given and refer to the Points list below.
      indexVector.Add((uint)point);
    }
    foreach (var triangle in triangleSet.Points)
    {
      vector3S.Add(new LANDALIA.klib.kcore.Vector3(triangle.X, triangle.Y, triangle.Z));
    }
    var triangleSetgeo = TriangleSet.createRef(vector3S, indexVector);
    var rigidBody = RigidBody.createRef(material.ToKLibMaterial(), null, triangleSetgeo);
    rigidBody.setCenter(new LANDALIA.klib.kcore.Vector3(center.X, center.Y, center.Z));
    node.addGeometry(rigidBody);
  }

  private string GetExpressionFormulaForRotationalAndTranslationalJoint(
    ISimNode simNode,
    string typeExpression)
  {
    var valuExpressionProperty =
      simNode.Dof.Properties.FirstOrDefault(
        x => x.Name == "ValueExpression") as IExpressionProperty;
    var valueExpression = valuExpressionProperty != null ?
      valuExpressionProperty.Expression : "VALUE";

    if (valueExpression != "VALUE")
    {
      _messageService.AppendMessage(
        "KLibConverter: Value expression " + valueExpression +
        " is not supported and will be ignored for node " + simNode.Name + " in component " +
        simNode.Component.Name,
        MessageLevel.Warning,
        true);
    }
    var linkExpressionXProperty =
      simNode.Dof.Link.Properties.FirstOrDefault(
        x => x.Name == "Offset") as IExpressionProperty;
    var linkExpression = linkExpressionXProperty != null ?
      linkExpressionXProperty.Expression : string.Empty;

    if (linkExpression != string.Empty)
    {
      this._messageService.AppendMessage(
        "KLibConverter: Link offset " + linkExpression + " is not supported and will be ignored for node " +
        simNode.Name + " in component " + simNode.Component.Name,
        MessageLevel.Warning,
        true);
    }

    // Only the six principal axes are supported; other axes return null and the joint stays fixed.
    if (!axisExpressions.ContainsKey(simNode.Dof.JointAxis))
    {
      this._messageService.AppendMessage(
        "KLibConverter: Joint axis " + simNode.Dof.JointAxis.ToString() +
        " is not supported and axis will not be moveable for node " + simNode.Name + " in component " +
        simNode.Component.Name,
        MessageLevel.Warning,
        true);

      return null;
    }

    // Example: rotational Dof "J1" around negative Z gives "Rz(-J1)".
    string validJointExpression =
     typeExpression +
     axisExpressions[simNode.Dof.JointAxis] +
     simNode.Dof.Name +
     ")";
    return validJointExpression;
  }

  /// <summary>
  /// Recursive method for calculating real value in vector string of format (1;22;3.5.Y).
  /// </summary>
  private string ReplaceVectorInExpressionStr(string expressionStr)
  {
    var numberFormat = @"[+-]?([0-9]*[.])?[0-9]+";
    // Matches one vector component access such as "(1;22;3.5.Y)": three numbers separated by ';',
    // then any single character and the axis letter. Only the first match is handled per call; the
    // method recurses until no match is left.
    var regex = Regex.Match(expressionStr, string.Format("\\({0};{0};{0}.(X|Y|Z)\\)", numberFormat));
    var vectorStr = regex.Value;
    if (vectorStr.IsNullOrEmpty())
    {
      return expressionStr;
    }
    // Strips the leading "(" and the trailing ".X)" (4 chars), e.g. "(1;22;3.5.Y)" -> "1;22;3.5"
    // -> [1, 22, 3.5]. Invariant culture keeps '.' as decimal separator.
    var vectorList = 
      vectorStr.Substring(1, vectorStr.Length - 4).Split(';').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToList();

    int index;
    // The axis letter sits just before the closing parenthesis; anything not X or Y falls to Z,
    // which the regex guarantees.
    switch (vectorStr[vectorStr.Length - 2])
    {
      case 'X':
        index = 0;
        break;
      case 'Y':
        index = 1;
        break;
      default:
        index = 2;
        break;
    }
    
    var realValue = vectorList[index];
    // Replaces every occurrence of this exact vector text, e.g. "(1;22;3.5.Y)" becomes "(22)", so
    // repeated uses are resolved in one pass.
    expressionStr = expressionStr.Replace(vectorStr, "(" + realValue.ToString(CultureInfo.InvariantCulture) + ")");
    return ReplaceVectorInExpressionStr(expressionStr);
  }

  #endregion

}

}
