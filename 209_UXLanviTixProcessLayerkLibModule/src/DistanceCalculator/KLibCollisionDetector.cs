/*
 * Adapts a KLib distance calculator to the host's collision-detector interface so callers can run
 * minimum-distance and collision tests through it. KLibCollisionDetector wraps a host
 * ICollisionDetector assigned to CollisionDetector. It forwards only that detector's name,
 * tolerance and node lists, and throws NotSupportedException for most other members. Each test
 * asks the injected manager for the calculator matched to the wrapped detector, runs it, and turns
 * the result into KLibCollisionRecord objects. KLib geometric nodes are mapped back to host nodes
 * by comparing their names with ToGNodeID. The extension class expands node-list entries into the
 * host nodes to check, filters a KLib subtree down to those nodes, and stores two KLib settings as
 * custom properties on the wrapped detector.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kgeo;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.VC;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Color = TelveVo.Create3D.Color;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator;

[Export(typeof(IKLibCollisionDetector))]
[PartCreationPolicy(CreationPolicy.NonShared)]
internal partial class KLibCollisionDetector : IKLibCollisionDetector
{
    /// <summary>
    /// Supplies the world's components, whose nodes are searched to map KLib result nodes back to
    /// host nodes.
    /// </summary>
    private readonly IApplication _application;
    /// <summary>
    /// Looks up the KLib calculator that belongs to a given host collision detector; both test
    /// methods depend on it.
    /// </summary>
    private readonly IKLibDistanceCalculatorManager _manager;
    /// <summary>
    /// Only records that Dispose has run; repeated Dispose calls leave it true.
    /// </summary>
    private bool disposedValue;

    /// <summary>
    /// MEF calls this constructor with both imports. The NonShared creation policy gives every
    /// importer its own detector instance, so CollisionDetector is set per instance.
    /// </summary>
    [ImportingConstructor]
    protected KLibCollisionDetector([Import]IKLibDistanceCalculatorManager manager, [Import]IApplication application)
    {
        _manager = manager;
        _application = application;
    }

    public event EventHandler<EventArgs>? CollisionCleared;
    public event EventHandler<CollisionDetectedEventArgs>? CollisionDetected;
    public event EventHandler? ObjectInvalidated;
    public event EventHandler<PropertyContainerChangedEventArgs>? PropertyContainerChanged;

    #region Forwards to CollisionDetector

    /// <summary>
    /// Must be assigned before Tolerance, Name, SetNodeListA, SetNodeListB or either test method is
    /// used, because they read it without a null check and would throw NullReferenceException. It
    /// is also the key passed to the manager to find the calculator.
    /// </summary>
    public ICollisionDetector CollisionDetector { get; set; }
    
    /// <summary>
    /// Members in this region either forward to CollisionDetector or throw NotSupportedException.
    /// Setters throw even where the getter works, so values can only be changed on the wrapped
    /// detector itself.
    /// </summary>
    public bool Highlight { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool IsActive { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool StopOnCollision { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool MinimumDistance { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public double Tolerance {get => CollisionDetector.Tolerance; set => throw new NotSupportedException(); }
    public ReadOnlyCollection<NodeListEntry> NodeListA => throw new NotSupportedException();
    public ReadOnlyCollection<NodeListEntry> NodeListB => throw new NotSupportedException();
    public bool IsCreatedFromPython => throw new NotSupportedException();
    public bool IgnoreInvisible { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool DetectFirstCollisionOnly { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool IsManaged { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool IgnoreClosestNodes { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public bool IgnoreDifferentComponents { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public IMaterial Material { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public IMaterial NodeACollisionMaterial { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public IMaterial NodeBCollisionMaterial { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    /// <summary>
    /// Returns a new fixed color on every read and cannot be changed.
    /// </summary>
    public Color MinimumDistanceColor { get => new Color(255,0,255,255); set => throw new NotSupportedException(); }
    public bool IsPersistent { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public string Name { get => CollisionDetector.Name; set => throw new NotSupportedException(); }
    public nint Pointer => throw new NotSupportedException();
    /// <summary>
    /// Reports valid unconditionally, without consulting the wrapped detector.
    /// </summary>
    public bool IsValid => true;
    public IList<IProperty> Properties => throw new NotSupportedException();
    public IEnumerable<Tuple<string, object>> PropertyNamesAndValues => throw new NotSupportedException();
    public IEnumerable<object> PropertyValues => throw new NotSupportedException();
    public IEnumerable<string> PropertyNames => throw new NotSupportedException();
    public IExpressionContext ContainerExpressionContext => throw new NotSupportedException();
    public int ChangeBatchLevel => throw new NotSupportedException();
    public void BeginChangeBatch() => throw new NotSupportedException();
    public void ClearCollisionHighlighting() => throw new NotSupportedException();
    public IProperty CreateProperty(Type valueType, PropertyConstraintType constraintType) => throw new NotSupportedException();
    public IProperty CreateProperty(Type valueType, PropertyConstraintType constraintType, string name) => throw new NotSupportedException();
    public IProperty CreateProperty(Type valueType, PropertyConstraintType constraintType, string name, IProperty toBeReplaced) => throw new NotSupportedException();
    public void DeleteProperty(IProperty prop) => throw new NotSupportedException();
    public void Destroy() => throw new NotSupportedException();
    public void EndChangeBatch() => throw new NotSupportedException();
    public IProperty GetProperty(string name) => throw new NotSupportedException();
    /// <summary>
    /// Node lists go straight to the wrapped detector and no copy is kept here, so NodeListA and
    /// NodeListB cannot read them back through this class.
    /// </summary>
    public void SetNodeListA(IEnumerable<NodeListEntry> nodeList)=>CollisionDetector.SetNodeListA(nodeList);
    public void SetNodeListB(IEnumerable<NodeListEntry> nodeList)=>CollisionDetector.SetNodeListB(nodeList);
    public void SetPropertyValues(IEnumerable<object> values) => throw new NotSupportedException();
    public void SetPropertyValues(int startIndex, IEnumerable<object> values) => throw new NotSupportedException();
    public void SetPropertyValues(IEnumerable<string> names, IEnumerable<object> values) => throw new NotSupportedException();
    public void SetPropertyValues(IEnumerable<Tuple<string, object>> namesAndValues) => throw new NotSupportedException();
    public ReadOnlyCollection<ICollisionRecord> TestAllCollisions() => throw new NotSupportedException();
    public ReadOnlyCollection<ICollisionRecord> TestAllIntersections() => throw new NotSupportedException();
    public ReadOnlyCollection<ICollisionRecord> TestNodeBoundBoxCollisions() => throw new NotSupportedException();
    public ReadOnlyCollection<ICollisionRecord> TestPointDistance(Vector3 point, double maxRange) => throw new NotSupportedException();

    #endregion

    /// <summary>
    /// Returns exactly one record in both branches. maxRange is not read; the distance is whatever
    /// the calculator computes.
    /// </summary>
    public ReadOnlyCollection<ICollisionRecord> TestMinimumDistance(double maxRange)
    {
        var distCalc = this._manager.GetCalculator(CollisionDetector);
        var records = new List<ICollisionRecord>();
        // no calculator for this detector found, return invalid collision record
        if (distCalc is null)
        {
            // A distance of -1 with zero points and null nodes marks that no calculator is
            // registered for CollisionDetector, which sets it apart from a computed result.
            records.Add(new KLibCollisionRecord(-1, new Vector3(), new Vector3(), null, null));
            return records.AsReadOnly();
        }

        // calcDistance runs first so that getResult afterwards holds the closest points and
        // geometric nodes of this run.
        var dist = distCalc.calcDistance();
        var pointA = distCalc.getResult().getClosestPointFirst();
        var pointB = distCalc.getResult().getClosestPointSecond();
        // Get all nodes from VC for finding VC node
        var allNodes = new List<ISimNode>();
        // Flattens the nodes of every component in the world into one list, rebuilt on each call.
        _application.World.Components.ForEach(x => allNodes.AddRange(x.Nodes));

        // Get VC nodes
        var nodeA = allNodes.First(x => x.ToGNodeID() == distCalc.getResult().getGeometricNode1().getID().getName());
        // First throws InvalidOperationException if no host node's ToGNodeID equals the KLib node
        // name. Every geometric node the calculator reports must therefore correspond to a node in
        // the current world.
        var nodeB = allNodes.First(x => x.ToGNodeID() == distCalc.getResult().getGeometricNode2().getID().getName());

        // KLib points are copied component by component into host Vector3 values. This constructor
        // does not set IsMinimumDistance, so that property reads false on this record.
        records.Add(new KLibCollisionRecord(dist, new Vector3(pointA.getX(), pointA.getY(), pointA.getZ()), new Vector3(pointB.getX(), pointB.getY(), pointB.getZ()), nodeA, nodeB));
        return records.AsReadOnly();
    }

    /// <summary>
    /// Yields an empty list when no calculator is registered or no collision is found, and one
    /// record when determineCollisionState reports a collision, so callers should test Count rather
    /// than the record's values.
    /// </summary>
    public ReadOnlyCollection<ICollisionRecord> TestOneCollision()
    {
        var distCalc = this._manager.GetCalculator(CollisionDetector);
        var records = new List<ICollisionRecord>();
        if(distCalc is null)
        {
            return new ReadOnlyCollection<ICollisionRecord>(records);
        }
        // Determine collision state is used to avoid unnecessary calculations (e.g. closest point)
        if (distCalc.determineCollisionState())
        {
            // The record carries distance -1, zero points and no nodes; it only signals that a
            // collision exists, since closest points are not calculated on this path.
            records.Add(new KLibCollisionRecord(-1, new Vector3(), new Vector3(), null, null));
        }
        return records.AsReadOnly();
    }

    #region IDisposable implementation

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Holds no resources, so disposing only sets the flag, and the disposing argument is not
    /// inspected.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposedValue)
        {
            this.disposedValue = true;
        }
    }
    #endregion
}

/// <summary>
/// Extension methods to read or set custom properties in collisiondetector for
/// distance calculation with KLib
/// </summary>
internal static class KLibDistCalcExtensions
{
    /// <summary>
    /// Converts a list of SimNode to a KLib GeometricNodeVectore (check subtrees)
    /// </summary>
    /// <param name="simNodes">The list of SimNode to convert</param>
    /// <param name="rootNode">The root node for rerieving the subtree</param>
    /// <returns>GeometricNodeVector containing the KLib GeometricNodes</returns>
    public static GeometricNodeVector ToGeometricNodeVector(this IList<ISimNode> simNodes, GeometricNode rootNode)
    {
        // Returns an empty vector when simNodes is empty or none of its names occur in the
        // subtree.
        var nodeVec = new GeometricNodeVector();
        // Only add geometric nodes within current collision list to check
        var subTreeNodes = rootNode.getSubtreeNodes();
        // retrive names
        var nodeNames = simNodes.Select(x => x.ToGNodeID()).ToList();
        // Iterating the subtree rather than simNodes keeps subtree order and adds each subtree
        // node once, even if simNodes repeats a node. Each Contains call scans the whole name
        // list.
        foreach (var subNode in subTreeNodes.Where(x => nodeNames.Contains(x.getID().getName())))
        {
            nodeVec.Add(subNode);
        }

        return nodeVec;
    }

    /// <summary>
    /// Convert a list of NodeListEntries (each the SimNode plus children) to
    /// the list of SimNodes to check.
    /// If an ENtry is a V in LANDALIA.Sim, the children are not considered to be in the list
    /// (also done for KLib distancecalculator)
    /// If an Entry is a B in LANDALIA.Sim, the other nodes of the containing geometry are added
    /// to the list
    /// </summary>
    /// <param name="nodeList">The list of NodeListEntries</param>
    /// <returns>Simnodes for calculating distances</returns>
    public static IList<ISimNode> ToSimNodeCollisionList(this IReadOnlyCollection<NodeListEntry> nodeList )
    {
        // Expands entries by scope. Geometry adds every node of the entry's component, Node adds
        // just the entry node, and Box adds the node plus its Children. Any other scope throws
        // NotSupportedException.
        static IList<ISimNode> GetNodesFromEntries(IList<NodeListEntry> nodeEntries)
        {
            var nodes = new List<ISimNode>();
            foreach (var entry in nodeEntries)
            {
                if (entry.EntryScope == NodeEntryScope.Geometry)
                {
                    // Add all nodes of a geometry
                    nodes.AddRange(entry.SimNode.Component.Nodes);
                }
                else if (entry.EntryScope == NodeEntryScope.Node)
                {
                    // add node alone (without children)
                    nodes.Add(entry.SimNode);
                }
                else if (entry.EntryScope == NodeEntryScope.Box)
                {
                    // not clear if our interpretation is correct
                    // "While box type collisions can clearly
                    // support group entries, the planned CollisionDetector API always has group
                    // scope for A set and node scope for B set, so group scope for B would not become
                    // meaningful." Node: no collision Setup found in landalia coll Wizard containing a B enty.
                    nodes.Add(entry.SimNode);
                    nodes.AddRange(entry.SimNode.Children.ToList());
                }
                else
                {
                    throw new NotSupportedException($"{nameof(entry.EntryScope)} of type {entry.EntryScope} is not supported");
                }
            }

            return nodes;
        }

        // Entries whose EntryType is neither Keep nor Remove are ignored.
        var keepNodes = nodeList.Where(x => x.EntryType == NodeEntryType.Keep).ToList();
        var removeNodes = nodeList.Where(x => x.EntryType == NodeEntryType.Remove).ToList();

        var keepNodesTmp = GetNodesFromEntries(keepNodes);
        var removeNodesTmp = GetNodesFromEntries(removeNodes);
        // Except subtracts the removed nodes and also drops duplicates. Example: a Keep entry with
        // Geometry scope whose component has n1, n2 and n3, plus a Remove entry with Node scope
        // for n2, gives n1, n3.
        return keepNodesTmp.Except(removeNodesTmp).ToList();
    }

    /// <summary>
    /// A property missing from the detector reads as false, so an unconfigured detector gets both
    /// settings off.
    /// </summary>
    public static IKLibDistanceCalculatorSettings GetKLibSettings(this ICollisionDetector collisionDetector)
    {
        return new KLibDistanceCalculatorSettings()
        {
            CreateInactive = GetPropertyValue<bool>(collisionDetector, "CreateInactive"),
            CreateNodeByNode = GetPropertyValue<bool>(collisionDetector, "CreateNodeByNode")
        };
    }

    /// <summary>
    /// Missing properties are created on first write, so a later GetKLibSettings returns these
    /// values.
    /// </summary>
    public static void SetKLibSettings(this ICollisionDetector collisionDetector, IKLibDistanceCalculatorSettings settings)
    {
        SetPropertyValue(collisionDetector, "CreateInactive", settings.CreateInactive);
        SetPropertyValue(collisionDetector, "CreateNodeByNode", settings.CreateNodeByNode);
    }

    #region private

    /// <summary>
    /// Picks the first property with exactly that name and casts its Value directly to T, which
    /// throws InvalidCastException when the stored type differs. If no property matches, default(T)
    /// is returned.
    /// </summary>
    private static T? GetPropertyValue<T>(this IPropertyContainer collisionDetector, string name)
    {
        T? value = default;
        var property = collisionDetector.Properties.FirstOrDefault(x => x.Name == name);
        if (property != null)
        {
            value = (T)property.Value;
        }
        return value;

    }

    private static void SetPropertyValue<T>(this IPropertyContainer collisionDetector, string name, T value)
    {
        var property = collisionDetector.Properties.FirstOrDefault(x => x.Name == name);
        if (property is null)
        {
            // Created without a constraint and typed from T, so the property's type matches what
            // GetPropertyValue later casts to.
            property = collisionDetector.CreateProperty(typeof(T), PropertyConstraintType.None, name);
        }
        property.Value = value;
    }
    #endregion
}
