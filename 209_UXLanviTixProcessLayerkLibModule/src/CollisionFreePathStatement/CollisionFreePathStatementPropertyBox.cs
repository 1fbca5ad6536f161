/*
 * Holds the settings and recorded attempts of a collision-free path statement, storing every value
 * as a named property on the statement through Serialize and Deserialize. GetProperties builds the
 * editor rows and wires buttons that add via snapshots, run the planner or the simplifier, and
 * switch or clear attempts. Planning runs on a separate thread while a busy dialog polls a
 * stopwatch to show progress; each finished attempt is written under keys suffixed with its
 * attempt number. The statement is redrawn from the snapshots and the selected attempt's path
 * after each action, and PropertyCollectionChanged asks the editor to query the rows again.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using LANDALIA.klib.kcore;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kgeo;
using LANDALIA.klib.kkin;
using LANDALIA.klib.kplan;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.Utilities;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Vector3 = TelveVo.Create3D.Vector3;

#endregion

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement;

/// <summary>
/// Keeps almost no state of its own: settings and results live on the wrapped statement, so
/// separate instances over the same statement see the same values.
/// </summary>
public class CollisionFreePathStatementPropertyBox : ICollisionFreePathResult, ICollisionFreePathSettings,
    IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
{
    /// <summary>
    /// The statement whose property list stores all settings and attempt results; this class adds
    /// and removes its statements as well.
    /// </summary>
    private readonly ICollisionFreePathStatement _activeObject;
    private IApplication _application;
    private IKLibDistanceCalculatorManager _distCalcManager;
    /// <summary>
    /// Attempt number and planner name of the attempt in progress; the planning thread writes them
    /// through SetAttempt and the progress loop reads them.
    /// </summary>
    private int _index;
    private IKLibScene _kLibScene;
    private IMessageService _messageService;
    private string _plannerType;
    private IRobotSelectionService _robotSelectionService;
    /// <summary>
    /// Created on the first planning run and restarted for each attempt, so the progress text shows
    /// the time spent on the current attempt only.
    /// </summary>
    private Stopwatch? _stopWatch;
    private bool _disposedValue;

    public CollisionFreePathStatementPropertyBox(ICollisionFreePathStatement selectedObject)
    {
        this._activeObject = selectedObject;
    }

    /// <summary>
    /// Per-attempt values are keyed by name plus the current Nr, so with Nr = 3 this reads and
    /// writes "Cost3"; changing Nr switches every per-attempt property at once.
    /// </summary>
    public double Cost
    {
        get => this._activeObject.Deserialize<double>($"Cost{this.Nr}", 0d);
        set => this._activeObject.Serialize(value, $"Cost{this.Nr}");
    }

    public double ElapsedTime
    {
        get => this._activeObject.Deserialize<double>($"ElapsedTime{this.Nr}", 0d);
        set => this._activeObject.Serialize(value, $"ElapsedTime{this.Nr}");
    }

    public double Length
    {
        get => this._activeObject.Deserialize<double>($"Length{this.Nr}", 0d);
        set => this._activeObject.Serialize(value, $"Length{this.Nr}");
    }

    public IList<PlannerStatus> Status
    {
        get => this._activeObject.Deserialize($"Status{this.Nr}", new List<PlannerStatus>());
        set => this._activeObject.Serialize(value, $"Status{this.Nr}");
    }

    /// <summary>
    /// The fallback is a fixed enum value used when no planner type has been stored for this
    /// attempt.
    /// </summary>
    public PlannerType PlannerType
    {
        get => this._activeObject.Deserialize($"PlannerType{this.Nr}", (PlannerType)7);
        set => this._activeObject.Serialize(value, $"PlannerType{this.Nr}");
    }

    public IList<IKLibPlannerJoint> SolutionPath
    {
        get => this._activeObject.Deserialize($"SolutionPath{this.Nr}", new List<KLibPlannerJoint>()).ToIList();
        set => this._activeObject.Serialize(value, $"SolutionPath{this.Nr}");
    }

    /// <summary>
    /// Highest attempt number written so far; attempts are numbered 1 to MaxNr without gaps.
    /// </summary>
    public int MaxNr
    {
        get => this._activeObject.Deserialize("MaxNr", 1);
        set => this._activeObject.Serialize(value, "MaxNr");
    }

    /// <summary>
    /// Currently selected attempt; writing it is persisted on the statement like any other setting.
    /// </summary>
    public int Nr
    {
        get => this._activeObject.Deserialize("Nr", 1);
        set => this._activeObject.Serialize(value, "Nr");
    }

    public string ResultTextBox
    {
        get => this._activeObject.Deserialize($"ResultTextBox{this.Nr}", "");
        set => this._activeObject.Serialize(value, $"ResultTextBox{this.Nr}");
    }

    public string ResultTextField
    {
        get => this._activeObject.Deserialize($"ResultTextField{this.Nr}", "");
        set => this._activeObject.Serialize(value, $"ResultTextField{this.Nr}");
    }

    public bool Simplified
    {
        get => this._activeObject.Deserialize($"Simplified{this.Nr}", false);
        set => this._activeObject.Serialize(value, $"Simplified{this.Nr}");
    }

    /// <summary>
    /// A property whose name contains "Cost" marks that at least one attempt exists; without one
    /// there is nothing to remove.
    /// </summary>
    public void ClearResults()
    {
        if (this._activeObject.Properties.FirstOrDefault(x => x.Name.Contains("Cost")) == null)
        {
            return;
        }

        // Each index from 1 to MaxNr must have all six keys, because First throws when a name is
        // not found.
        for (var i = 1; i <= this.MaxNr; i++)
        {
            this._activeObject.Properties.Remove(this._activeObject.Properties.First(x => x.Name == $"Cost{i}"));
            this._activeObject.Properties.Remove(this._activeObject.Properties.First(x => x.Name == $"Length{i}"));
            this._activeObject.Properties.Remove(
                this._activeObject.Properties.First(x => x.Name == $"ElapsedTime{i}"));
            this._activeObject.Properties.Remove(this._activeObject.Properties.First(x => x.Name == $"Status{i}"));
            this._activeObject.Properties.Remove(
                this._activeObject.Properties.First(x => x.Name == $"PlannerType{i}"));
            this._activeObject.Properties.Remove(
                this._activeObject.Properties.First(x => x.Name == $"SolutionPath{i}"));
        }

        // Resets numbering so the next recorded attempt is written as attempt 1 again.
        this.Nr = 1;
        this.MaxNr = 1;
    }

    /// <summary>
    /// Builds the text for the current Nr; it returns an empty string when the attempt has no
    /// status, which is also the case for an attempt number never written.
    /// </summary>
    public string GetResultString(bool withLineBreak, PlannerType plannerType)
    {
        if (this.Status.IsNullOrEmpty()) return "";

        var status = " " + string.Join(";", this.Status);
        // Simplifier results leave out the status list.
        if (plannerType == PlannerType.PLANNER_SIMPLIFIER)
        {
            status = "";
        }

        // Count is the number of distinct position indices in the path, not the number of joint
        // entries; three positions each carrying six joints give 3.
        var count = this.SolutionPath.Select(x => x.PositionIndex).ToHashSet().Count;
        // The multi-line form feeds the read-only "Attempt Info" box and rounds cost and length to
        // three places; the single-line form becomes the attempt's label in the Nr drop-down and
        // the message log and rounds to two.
        if (withLineBreak)
        {
            return
                $"{plannerType}\n{Math.Round(this.ElapsedTime, 2)} s\nCost: {Math.Round(this.Cost, 3)}\nLength: {Math.Round(this.Length, 3)}\nCount: {count}\n{status}";
        }

        return
            $"Nr.: {this.Nr} {plannerType} Time: {Math.Round(this.ElapsedTime, 2)} s Count: {count}{status} Cost: {Math.Round(this.Cost, 2)} Length: {Math.Round(this.Length, 2)}";
    }

    public double TimeLimit
    {
        get => this._activeObject.Deserialize("TimeLimit", 8d);
        set => this._activeObject.Serialize(value, "TimeLimit");
    }

    public IList<IKLibPlannerJoint> FixedJoints
    {
        get => this._activeObject.Deserialize("FixedJoints", new List<KLibPlannerJoint>()).ToIList();
        set => this._activeObject.Serialize(value, "FixedJoints");
    }

    public IList<IKLibPlannerJoint> Weights
    {
        get => this._activeObject.Deserialize("Weights", new List<KLibPlannerJoint>()).ToIList();
        set => this._activeObject.Serialize(value, "Weights");
    }

    public IList<PlannerType> PlannerTypes
    {
        get => this._activeObject.Deserialize("PlannerTypes", new List<PlannerType> { PlannerType.PLANNER_RRTConnect });
        set => this._activeObject.Serialize(value, "PlannerTypes");
    }

    public int RepeatCounter
    {
        get => this._activeObject.Deserialize("RepeatCounter", 1);
        set => this._activeObject.Serialize(value, "RepeatCounter");
    }

    public double ValidityCheckingResolution
    {
        get => this._activeObject.Deserialize("ValidityCheckingResolution", 0.005);
        set => this._activeObject.Serialize(value, "ValidityCheckingResolution");
    }

    public IList<IKLibPlannerJoint> SnapShots
    {
        get => this._activeObject.Deserialize("SnapShots", new List<KLibPlannerJoint>()).ToIList();
        set => this._activeObject.Serialize(value, "SnapShots");
    }

    public PlannerTypeFilter PlannerTypeFilter
    {
        get => this._activeObject.Deserialize("PlannerTypeFilter", PlannerTypeFilter.All);
        set => this._activeObject.Serialize(value, "PlannerTypeFilter");
    }

    public bool ShowDisplay
    {
        get => this._activeObject.Deserialize("ShowDisplay", true);
        set => this._activeObject.Serialize(value, "ShowDisplay");
    }

    public bool ShowCollisionChecks
    {
        get => this._activeObject.Deserialize("ShowCollisionChecks", false);
        set => this._activeObject.Serialize(value, "ShowCollisionChecks");
    }

    public OrderByKey OrderBy
    {
        get => this._activeObject.Deserialize("OrderBy", OrderByKey.Number);
        set => this._activeObject.Serialize(value, "OrderBy");
    }

    public double SafetyDistance
    {
        get => this._activeObject.Deserialize("SafetyDistance", 0.0);
        set => this._activeObject.Serialize(value, "SafetyDistance");
    }

    public bool ShowCollisionGeometry
    {
        get => this._activeObject.Deserialize("ShowCollisionGeometry", true);
        set => this._activeObject.Serialize(value, "ShowCollisionGeometry");
    }

    public bool ReturnPathOnApproximateSolution
    {
        get => this._activeObject.Deserialize("ReturnPathOnApproximateSolution", false);
        set => this._activeObject.Serialize(value, "ReturnPathOnApproximateSolution");
    }

    public string LastNodeIDs
    {
        get => this._activeObject.Deserialize("LastNodeIDs", "");
        set => this._activeObject.Serialize(value, "LastNodeIDs");
    }

    /// <summary>
    /// Services are resolved from the IoC container on first access and cached in the backing
    /// fields.
    /// </summary>
    private IApplication Application
    {
        get
        {
            if (this._application == null)
            {
                this._application = IoC.Get<IApplication>();
            }

            return this._application;
        }
    }

    private IKLibDistanceCalculatorManager DistCalcManager
    {
        get
        {
            if (this._distCalcManager == null)
            {
                this._distCalcManager = IoC.Get<IKLibDistanceCalculatorManager>();
            }

            return this._distCalcManager;
        }
    }

    private IKLibScene KLibScene
    {
        get
        {
            if (this._kLibScene == null)
            {
                this._kLibScene = IoC.Get<IKLibScene>();
            }

            return this._kLibScene;
        }
    }

    private IMessageService MessageService
    {
        get
        {
            if (this._messageService == null)
            {
                this._messageService = IoC.Get<IMessageService>();
            }

            return this._messageService;
        }
    }

    private IRobotSelectionService RobotSelectionService
    {
        get
        {
            if (this._robotSelectionService == null)
            {
                this._robotSelectionService = IoC.Get<IRobotSelectionService>();
            }

            return this._robotSelectionService;
        }
    }

    /// <summary>
    /// Runs as an iterator, so the scene check below happens only when the editor starts
    /// enumerating the rows.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
        // The joined IDs of every node in the world act as a signature of the scene; any added,
        // removed or renamed node changes it.
        var nodeIDs = string.Join(";", Application.World.Components.SelectMany(x => x.Nodes).Select(x => x.ToGNodeID()));
        // On a changed scene the cached kinematic scene and distance calculators are reset and
        // snapshots and locked joints are discarded, because they refer to the old joints; weights
        // are rebuilt from the current joint accelerations.
        if (nodeIDs != this.LastNodeIDs)
        {
            this.KLibScene.Reset();
            this.DistCalcManager.Reset();
            this.SnapShots = new List<IKLibPlannerJoint>();
            this.FixedJoints = new List<IKLibPlannerJoint>();
            this.Weights = this.RecalculateWeights();
            this.LastNodeIDs = nodeIDs;
        }

        yield return PropertySetup
            .For("Planner Type",
                () => this.PlannerTypes.ToSelectableValues(this.PlannerTypeFilter),
                v => this.PlannerTypes = v.ToPlannerTypes())
            .UseMultiSelectComboBox().WithCategory("Planner Settings");

        yield return PropertySetup
            .For("Filter By",
                () => this.PlannerTypeFilter,
                v =>
                {
                    this.PlannerTypeFilter = v;
                    // Raising the event makes the editor rebuild the rows so the planner list
                    // reflects the new filter.
                    this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                })
            .SetAllowedValues(Enum.GetValues(typeof(PlannerTypeFilter)).Cast<PlannerTypeFilter>()
                .Select(x => new AllowedValue(x, x.ToString() ?? ""))).WithCategory("Planner Settings");

        yield return PropertySetup
            .For("Time Limit", () => this.TimeLimit, v => this.TimeLimit = v)
            .WithCategory("Planner Settings").SetUnit("s");
        yield return PropertySetup
            .For("Repeat", () => this.RepeatCounter, v => this.RepeatCounter = v)
            .WithCategory("Planner Settings");
        yield return PropertySetup
            .For("Resolution", () => this.ValidityCheckingResolution,
                v => this.ValidityCheckingResolution = v)
            .WithCategory("Planner Settings").UseSliderWithTextBox(new SliderConfiguration
            {
                SliderMinValue = 0.0001,
                SliderMaxValue = 0.05,
                SliderTickFrequency = 0.0001
            });
        yield return PropertySetup
            .For("Safety Distance", () => this.SafetyDistance,
                v =>
                {
                    // Order matters: the old distance is read before it is overwritten so its
                    // inflation can be undone first, then the preview is rebuilt from the inflated
                    // geometry, and only then is the new value stored.
                    BlowCollisionListA(this.SafetyDistance, v);
                    ShowCollisionGeometries(this.ShowCollisionGeometry);
                    this.SafetyDistance = v;
                })
            .WithCategory("Planner Settings").SetUnit("mm");
        yield return PropertySetup
            .For("Show Collision Geometry", () => this.ShowCollisionGeometry,
                v =>
                {
                    ShowCollisionGeometries(v);
                    this.ShowCollisionGeometry = v;
                })
            .WithCategory("Planner Settings").SetUnit("mm");
        yield return PropertySetup
            .For("Return Approximate Solution", () => this.ReturnPathOnApproximateSolution,
                v => this.ReturnPathOnApproximateSolution = v)
            .WithCategory("Planner Settings");
        yield return PropertySetup.Button("AddSnapshot", "Add Snapshot",
            this.AddSnapshot)
            .WithCategory("Controls");
        yield return PropertySetup.Button("RunPlanner", "Run Planner",
            this.RunPlanner).SetIsReadOnly(this.NotEnoughViaPositions)
            .WithCategory("Controls");
        yield return PropertySetup.Button("RunSimplifier", "Run Simplifier",
            this.RunSimplifier).SetIsReadOnly(this.NotEnoughPlannedPositions)
            .WithCategory("Controls");
        yield return PropertySetup.Button("ClearSnapshots", "Clear Snapshots",
            this.ClearSnapshots).SetIsReadOnly(this.SnapShots.Count == 0)
            .WithCategory("Controls");
        yield return
            PropertySetup
                .For("Attempt Info", this.ResultTextBox)
                .SetReadOnly().UseMultiLineTextBox()
                .WithCategory("Attempts");
        // Selecting a number loads that attempt and redraws the statement; the choices are the
        // recorded attempts in the order given by OrderBy.
        yield return
            PropertySetup.For("Nr", () => this.Nr, this.UpdateAttempt)
                .SetAllowedValues(this.GetAttemptNumbers(this.OrderBy))
                .WithCategory("Attempts");
        yield return
            PropertySetup.For("OrderBy", () => this.OrderBy,
                    v =>
                    {
                        this.OrderBy = v;
                        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                    })
                .SetAllowedValues(Enum.GetValues(typeof(OrderByKey)).Cast<OrderByKey>()
                    .Select(x => new AllowedValue(x, x.ToString() ?? "")))
                .WithCategory("Attempts");
        // Enabled only when at least one attempt result exists.
        yield return PropertySetup.Button("ClearAttempts", "Clear Attempts",
            this.ClearAttempts).SetIsReadOnly(this._activeObject.Properties.FirstOrDefault(x => x.Name.Contains("Cost")) == null)
            .WithCategory("Attempts");

        // One checkbox per joint in FixedJoints, hidden until there are enough via positions to
        // plan.
        for (var i = 0; i < this.FixedJoints.Count(); i++)
        {
            // The name is copied into a variable scoped to the iteration so each row's getter and
            // setter look up their own joint.
            var name = this.FixedJoints[i].JointId;
            yield return
                PropertySetup
                    .For(name,
                        () => this.FixedJoints.First(x => x.JointId == name)
                            .IsFixed,
                        v =>
                        {
                            // The list is read, one joint changed and the whole list written back
                            // through the setter, so the change is serialized onto the statement.
                            var fixedJoints = this.FixedJoints;
                            fixedJoints.First(x => x.JointId == name).IsFixed = v;
                            this.FixedJoints = fixedJoints;
                        })
                    .WithCategory("Locked Joints").SetVisibility(!this.NotEnoughViaPositions);
        }

        yield return
            PropertySetup
                .For("Show Display", () => this.ShowDisplay,
                    v =>
                    {
                        this.ShowDisplay = v;
                        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                    })
                .WithCategory("Visualization");
        yield return
            PropertySetup
                .For("Show Collision Checks", () => this.ShowCollisionChecks,
                    v => this.ShowCollisionChecks = v)
                .SetIsReadOnly(!this.ShowDisplay)
                .WithCategory("Visualization");
        // One slider per joint; the slider maximum is the largest current weight and the minimum
        // 0.1.
        for (var i = 0; i < this.Weights?.Count(); i++)
        {
            var sliderConfiguration = new SliderConfiguration
            {
                SliderMinValue = 0.1,
                SliderMaxValue = this.Weights.Select(x => x.Weight).Max(),
                SliderTickFrequency = 0.1
            };

            var name = this.Weights[i].JointId;
            yield return
                PropertySetup
                    .For(name, () => this.Weights.First(x => x.JointId == name).Weight,
                        v =>
                        {
                            var weights = this.Weights;
                            weights.First(x => x.JointId == name).Weight = v;
                            this.Weights = weights;
                        })
                    .WithCategory("Weight Joints")
                    .UseSlider(sliderConfiguration);
        }

        yield return
            PropertySetup.Button("SetToOnes", "Set weights to 1.0",
                    () =>
                    {
                        var weights = this.Weights;
                        // Sets every joint weight to 1.0 and writes the list back in one step.
                        weights.ForEach(x => x.Weight = 1d);
                        this.Weights = weights;
                        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                    })
                .WithCategory("Weight Joints");
        yield return
            PropertySetup.Button("SetToDefault", "Set weights to default",
                    () =>
                    {
                        this.Weights = this.RecalculateWeights();
                        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
                    })
                .WithCategory("Weight Joints");
    }

    public event EventHandler? PropertyCollectionChanged;

    /// <summary>
    /// Marks as locked every joint that takes fewer than two distinct values across all snapshots,
    /// such as a joint held at 0 in each via position; the first position supplies the joint list,
    /// so at least one snapshot must exist or First throws.
    /// </summary>
    private IList<IKLibPlannerJoint> RecalculateFixedJoints()
    {
        var firstPositions = this.SnapShots.ToPositionList().First();
        var fixedJoints = new List<IKLibPlannerJoint>();
        foreach (var referenceJoint in firstPositions)
        {
            if (this.SnapShots.Where(x => x.JointId == referenceJoint.JointId).Select(x => x.JointPosition)
                .ToHashSet().Count < 2)
            {
                referenceJoint.IsFixed = true;
                fixedJoints.Add(referenceJoint);
            }
        }


        return fixedJoints;
    }

    /// <summary>
    /// Weight of each joint is the largest joint acceleration divided by its own, rounded to one
    /// place: accelerations 10, 5 and 20 give weights 2.0, 4.0 and 1.0, so slower joints weigh
    /// more.
    /// </summary>
    private IList<IKLibPlannerJoint> RecalculateWeights()
    {
        var weights = new List<IKLibPlannerJoint>();
        var accelerations = IoC.Get<IKLibScene>().Scene.getKinematicsStructures().Select(x => x.getJoints())
            .SelectMany(x => x).Select(x => (x.getAcceleration(), x.getGeometricNode().getID().getName()))
            .ToList();
        foreach (var jointAcc in accelerations)
        {
            var maxAcc = Math.Round(accelerations.Select(x => x.Item1).Max() / jointAcc.Item1, 1);
            weights.Add(new KLibPlannerJoint { JointId = jointAcc.Item2, Weight = maxAcc });
        }

        return weights;
    }

    /// <summary>
    /// Rebuilds the collision geometry preview on the robot nodes: existing preview features are
    /// always removed first, and new ones are drawn only when show is true.
    /// </summary>
    private void ShowCollisionGeometries(bool show)
    {
        foreach (var testPair in IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll.getTestPairSet())
        {
            foreach (var node in testPair.getFirst())
            {
                // Distance node names are split on '§'; the first part is matched against
                // component names and the second against that component's node names, and nodes
                // with no match are skipped.
                var robot = IoC.Get<IApplication>().World.Components.FirstOrDefault(x =>
                    x.Name == node.getID().getName().Split('§')[0]);
                var robotNode = robot?.Nodes?.FirstOrDefault(x =>
                    x.Name == node.getID().getName().Split('§')[1]);
                if (robotNode != null)
                {
                    // Every feature whose name starts with "BlowGeometry" is deleted, which
                    // removes all earlier preview features on that node, however they were
                    // numbered.
                    foreach (var child in robotNode.Features.Where(x => x.Name.StartsWith("BlowGeometry")))
                    {
                        child.Delete();
                    }
                }
            }
        }

        if (!show) return;
        // Shared counter across all nodes, so features are named BlowGeometry0, BlowGeometry1 and
        // so on without repeats.
        var index = 0;
        foreach (var testPair in IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll.getTestPairSet())
        {
            foreach (var node in testPair.getFirst())
            {
                var robot = IoC.Get<IApplication>().World.Components.FirstOrDefault(x =>
                    x.Name == node.getID().getName().Split('§')[0]);
                var robotNode = robot?.Nodes?.FirstOrDefault(x =>
                    x.Name == node.getID().getName().Split('§')[1]);
                if (robotNode != null)
                {
                    var branch = robotNode.RootFeature.CreateFeature<IGeometryFeature>();
                    branch.Name = "BlowGeometry" + index++;
                    foreach (var geometry in node.getGeometries())
                    {
                        if (geometry.getTriangles() != null)
                        {
                            // Triangle index values are cast to int and the vertices copied into a
                            // new triangle set on the feature.
                            var set = (ITriangleSet)branch.Geometry.CreateGeometrySet(GeometrySetType.TriangleSet);
                            set.AddTriangles(geometry.getTriangles().getVertexIndices().Select(x => (int)x).ToArray());
                            set.AddPoints(geometry.getTriangles().getVertices()
                                .Select(x => new Vector3(x.getX(), x.getY(), x.getZ())).ToArray());
                        }

                        if (geometry.getLines() != null)
                        {
                            var set = (ILineSet)branch.Geometry.CreateGeometrySet(GeometrySetType.LineSet);
                            var vector3S = geometry.getLines().getVertices();
                            // Line vertices are taken in pairs, k and k+1 forming one segment, so
                            // four vertices give two lines.
                            for (var k = 0; k < vector3S.Count; k = k + 2)
                            {
                                set.AddLine(new Vector3(vector3S[k].getX(), vector3S[k].getY(), vector3S[k].getZ()),
                                    new Vector3(vector3S[k + 1].getX(), vector3S[k + 1].getY(),
                                        vector3S[k + 1].getZ()));
                            }
                        }
                    }

                    // All sets get the same transparent material, and both the feature and its
                    // node are rebuilt so the new geometry is displayed.
                    branch.Geometry.GeometrySets.ForEach(x =>
                        x.Material = IoC.Get<IApplication>().FindMaterial("transp_green", false));
                    branch.Rebuild();
                    robotNode.Rebuild();
                }
            }
        }
    }

    /// <summary>
    /// Inflates every distance geometry from the old safety distance to the new one; with old 5 and
    /// new 8 each geometry is blown by -5 and then by +8.
    /// </summary>
    private void BlowCollisionListA(double oldValue, double newValue)
    {
        foreach (var testPair in IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll.getTestPairSet())
        {
            foreach (var node in testPair.getFirst())
            {
                foreach (var geometry in node.getGeometries())
                {
                    // A zero old distance means no earlier inflation to undo.
                    if (oldValue > 0d)
                    {
                        geometry.blowGeometry(-1d * oldValue);
                    }

                    geometry.blowGeometry(newValue);
                }
            }
        }
    }

    /// <summary>
    /// Reads each attempt by setting Nr to it in turn, since the per-attempt getters depend on Nr,
    /// then puts back the selection that was current before the loop.
    /// </summary>
    private IEnumerable<AllowedValue> GetAttemptNumbers(OrderByKey orderBy)
    {
        var values =
            new List<(int Item1, double Item2, double Item3, double Item4, string Item5)>();
        var currentNr = this.Nr;
        for (var i = 1; i <= this.MaxNr; i++)
        {
            this.Nr = i;
            values.Add((this.Nr, this.ElapsedTime, this.Cost, this.Length, this.ResultTextField));
        }

        // Sorting is ascending, so the fastest, cheapest or shortest attempt comes first;
        // OrderByKey.Number keeps attempt order 1 to MaxNr.
        if (orderBy == OrderByKey.Time)
        {
            values = values.OrderBy(x => x.Item2).ToList();
        }
        else if (orderBy == OrderByKey.Cost)
        {
            values = values.OrderBy(x => x.Item3).ToList();
        }
        else if (orderBy == OrderByKey.Length)
        {
            values = values.OrderBy(x => x.Item4).ToList();
        }

        // Each choice stores the attempt number as its value and the single-line result text as
        // its label.
        var allowedValues = values.Select(x => new AllowedValue(x.Item1, x.Item5)).ToList();
        this.Nr = currentNr;
        return allowedValues;
    }

    /// <summary>
    /// After ClearResults, Nr is 1 and its path key is gone, so the statement is redrawn with the
    /// snapshots and the empty default path.
    /// </summary>
    private void ClearAttempts()
    {
        this.ClearResults();
        this._activeObject.Clear();
        this._activeObject.AddViaOrPlannerPositions(this.SnapShots, this.SolutionPath, this.PlannerType);
        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void UpdateAttempt(int value)
    {
        this.Nr = value;
        this._activeObject.Clear();
        this._activeObject.AddViaOrPlannerPositions(this.SnapShots, this.SolutionPath,
            this.Simplified ? PlannerType.PLANNER_SIMPLIFIER : this.PlannerType);

        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ClearSnapshots()
    {
        // Locked joints are derived from the snapshots, so both are emptied together.
        this.SnapShots = new List<IKLibPlannerJoint>();
        this.FixedJoints = new List<IKLibPlannerJoint>();
        this._activeObject.Clear();
        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs on the current attempt's stored path; the result becomes a new attempt and the
    /// statement is redrawn as simplifier output.
    /// </summary>
    private void RunSimplifier()
    {
        this.StartPlanning(false);
        this._activeObject.Clear();
        this._activeObject.AddViaOrPlannerPositions(this.SnapShots, this.SolutionPath,
            PlannerType.PLANNER_SIMPLIFIER);

        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void AddSnapshot()
    {
        // Each returned snapshot is appended and the locked joints recalculated, so joints that
        // stay still across all snapshots remain locked.
        KLibPlannerUtilities.AddViaPositionSnapShot(this._activeObject.StatementCount).ForEach(snapShot =>
        {
            var snapShots = this.SnapShots;
            snapShots.Add(snapShot);
            this.SnapShots = snapShots;
            this.FixedJoints = this.RecalculateFixedJoints();
        });
        // A PTP motion statement is added as the visible via point for the new snapshot.
        var statement = this._activeObject.AddStatement<global::LanviTix.Programming.TechnologyCore.Statements.InlineFormMotionStatement>();
        statement.InitializeToClassicPtp();
        var name = ((IPropertyContainer)statement).Properties.First(x => x.Name == "DisplayName");
        // Inserts "Via " at character 4 of the display name, so the name must be at least four
        // characters long.
        name.Value = ((string)name.Value).Insert(4, "Via ");
        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Blocks until planning has finished inside the busy dialog, then redraws the statement with
    /// the newest attempt.
    /// </summary>
    private void RunPlanner()
    {
        this.StartPlanning(true);
        this._activeObject.Clear();

        this._activeObject.AddViaOrPlannerPositions(this.SnapShots, this.SolutionPath, this.PlannerType);
        this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Sets up the busy dialog and the planning thread; planOrSimplify true runs the planners and
    /// false runs the simplifier.
    /// </summary>
    private void StartPlanning(bool planOrSimplify)
    {
        try
        {
            var toolID = this.RobotSelectionService.ActiveController?.CurrentTool?.Node?.ToGNodeID();
            // A missing tool only produces a message when the display is on; planning still goes
            // ahead with the empty or null ID.
            if (toolID == "" || toolID == null)
            {
                if (this.ShowDisplay)
                    this.MessageService.AppendMessage("No tool found for visualization of collision free path debug info.", MessageLevel.Error);
            }

            var scope = new BusyScope(true, "Planner is running", this.Application);
            // One termination object is shared between the planning thread and the dialog's
            // termination task, so either side can stop the running solve.
            var termination = new PlannerTerminationConditionWrapper(this.TimeLimit);
            var planningThread = new Thread(() =>
            {
                try
                {
                    this.StartPlanningInThread(toolID, planOrSimplify, termination);
                }
                catch (Exception e)
                {
                    // Errors thrown while planning are caught inside the thread, terminating and
                    // logging, because an exception escaping a plain thread would not reach the
                    // outer catch.
                    termination.terminate();
                    this.MessageService.AppendMessage("Exception during planning: " + e.Message, MessageLevel.Error);
                }
            });

            // Handed to ShowDialog together with the work task; its only action is to set the
            // shared termination.
            var terminationTask = new Task(() =>
            {
                termination.terminate();
            });
            scope.UpdateProgress("0.0 of 0.0 s (attempt nr.: 0 type: UNKNOWN)", 0);
            // Created once and reused by later runs; SetAttempt restarts it for each attempt.
            this._stopWatch ??= new Stopwatch();
            // Seeds the progress text with the first planner type and attempt 1 before the thread
            // starts.
            this.SetAttempt(this.PlannerTypes.First().ToString(), 1);
            scope.ShowDialog(new Task(() =>
            {
                planningThread.Start();
                // Maximum time shown and used for the percentage is the per-attempt time limit.
                var maxTime = Math.Round(this.TimeLimit, 3);
                this._stopWatch.Start();
                // Busy-waits with no sleep while the planning thread is alive, refreshing the
                // progress text on every pass; the loop ends once the thread has finished.
                while (planningThread.IsAlive)
                {
                    var elapsedTime = Math.Round(this._stopWatch.ElapsedMilliseconds / 1000d, 1);
                    this.UpdateProgressTime(scope, elapsedTime, maxTime);
                }

                // Reached once the thread is no longer alive; Join completes the hand-over.
                planningThread.Join();
                this._stopWatch.Stop();
            }), terminationTask);
        }
        catch (Exception e)
        {
            this.MessageService.AppendMessage($"Exception in Collision Free Path: {e.Message}", MessageLevel.Error);
        }
    }

    /// <summary>
    /// Fills a fixed template split on spaces: index 0 takes elapsed time, 2 the limit, 6 the
    /// attempt number and 8 the planner name with a closing parenthesis.
    /// </summary>
    private void UpdateProgressTime(BusyScope scope, double elapsedTime, double maxTime)
    {
        var listString = $"0.0 of 0.0 s (attempt nr.: 0 for UNKNOWN);".Split(' ');
        listString[0] = Math.Round(elapsedTime, 2).ToString();
        listString[2] = Math.Round(maxTime, 2).ToString();
        listString[6] = this._index.ToString();
        listString[8] = this._plannerType + ")";
        var resultString = "";
        // Words are rejoined with a space after each; elapsed 3.4 of 8 on attempt 2 gives "3.4 of
        // 8 s (attempt nr.: 2 for PLANNER_RRTConnect) " with a trailing space.
        listString.ForEach(x => resultString = resultString + x + " ");
        // Progress is elapsed over limit as a percentage, 3.4 / 8 giving 42.5, capped at 100 when
        // an attempt runs over its limit.
        var progressPercentage = elapsedTime / maxTime * 100;
        progressPercentage = progressPercentage > 100 ? 100 : progressPercentage;
        scope.UpdateProgress(resultString, progressPercentage);
    }

    /// <summary>
    /// Records one solved path as an attempt: cost, length and elapsed time are summed over the
    /// path's segments and statuses reduced to distinct values.
    /// </summary>
    private void AddSolutionPathToAttempt(PlannerPathVector solutionPath, PlannerType plannerType)
    {
        var generatedSolutionPath = solutionPath.ToJointValues(this.SnapShots);

        var cost = 0d;
        solutionPath.ForEach(x => cost += x.getCost());
        var length = 0d;
        solutionPath.ForEach(x => length += x.getLength());
        var time = 0d;
        solutionPath.ForEach(x => time += x.getElapsedTime());
        var status = solutionPath.Select(x => x.getPlannerStatus()).ToHashSet().ToList();

        // The first result ever stays at Nr 1; when a Cost key already exists the attempt is
        // appended, so with Cost1 present MaxNr and Nr both become 2 and values land on "Cost2"
        // and the other keys suffixed 2.
        if (this._activeObject.Properties.FirstOrDefault(x => x.Name.Contains("Cost")) != null)
        {
            this.MaxNr++;
            this.Nr = this.MaxNr;
        }

        this.SolutionPath = generatedSolutionPath;
        this.Cost = cost;
        this.ElapsedTime = time;
        this.Length = length;
        this.Status = status;
        this.PlannerType = plannerType;
        // Marks simplifier output so later selection in UpdateAttempt draws it as such.
        this.Simplified = plannerType == PlannerType.PLANNER_SIMPLIFIER;
        this.ResultTextField = this.GetResultString(false, plannerType);
        this.ResultTextBox = this.GetResultString(true, plannerType);
        // Result line is posted to the message log after each attempt.
        this.MessageService.AppendMessage(this.ResultTextField, MessageLevel.Error);
    }

    /// <summary>
    /// Runs on the planning thread; tcpID is the tool node ID found in StartPlanning and is passed
    /// to both the setup and the visualizer.
    /// </summary>
    private void StartPlanningInThread(string tcpID, bool planOrSimplify, PlannerTerminationConditionWrapper termination)
    {
        OMPLAdapter.initOmplLogging();
        // Distance calculators are reset before the setup is built from them.
        this.DistCalcManager.Reset();
        var simpleSetup = PlannerSetup.createRef(this.KLibScene.Scene.getKinematicsStructures(),
            this.DistCalcManager.CalculatorForAll, tcpID);
        var visualizer = PlannerVisualizer.createRef(tcpID, this.KLibScene.Scene.getRoot(), true, true, this.ShowCollisionChecks, this.ShowCollisionChecks, false);
        if (this.ShowDisplay)
        {
            this.KLibScene.ShowDisplay();
            simpleSetup.setPlannerVisualizer(visualizer);
        }

        // Only joints whose checkbox is ticked are locked in the planner.
        var lockedJoints = this.FixedJoints.Where(x => x.IsFixed);
        foreach (var lockedJoint in lockedJoints)
        {
            simpleSetup.lockJoint(lockedJoint.JointId);
        }

        if (planOrSimplify)
        {
            // Via positions are set only when planning; the simplifier works from a given path
            // instead.
            simpleSetup.setViaPositions(this.SnapShots.ToKLibJointPath());
        }

        simpleSetup.setStateValidityCheckingResolution(this.ValidityCheckingResolution);
        simpleSetup.setWeights(this.Weights.Select(x => x.Weight).ToList().ToVectorN());
        // The setup flag is the inverse of the setting: with ReturnPathOnApproximateSolution
        // false, approximate solutions are ignored.
        simpleSetup.setIgnoreApproximateSolution(!this.ReturnPathOnApproximateSolution);
        if (planOrSimplify)
        {
            foreach (var plannerType in this.PlannerTypes)
            {
                if (this.ShowDisplay)
                {
                    visualizer.resetSearchTree();
                }

                // Checked before each planner type and each repeat, so a stop skips all remaining
                // attempts.
                if (termination.terminated())
                {
                    break;
                }
                for (var i = 0; i < this.RepeatCounter; i++)
                {
                    if (termination.terminated())
                    {
                        break;
                    }

                    // Updates the progress text and restarts the stopwatch for this attempt.
                    this.SetAttempt(plannerType.ToString(), i + 1);

                    simpleSetup.setPlanner(plannerType);
                    // The termination is reset and set again for each attempt so each solve gets
                    // its own time limit.
                    termination.reset();
                    simpleSetup.setTerminationCondition(termination);

                    simpleSetup.solve(this.TimeLimit);

                    // Every attempt is recorded, then the setup is cleared before the next planner
                    // or repeat.
                    this.AddSolutionPathToAttempt(simpleSetup.getSolutionPath(), plannerType);
                    simpleSetup.clear();
                }
            }
        }
        else
        {
            for (var i = 0; i < this.RepeatCounter; i++)
            {
                if (this.ShowDisplay)
                {
                    visualizer.resetSearchTree();
                }

                if (termination.terminated())
                {
                    break;
                }
                // After the first repeat Nr points at the attempt just recorded, so each further
                // repeat simplifies the previous repeat's output rather than the original path.
                var solutionPath = this.SolutionPath;
                simpleSetup.setSolutionPath(solutionPath.ToKLibJointPath());
                this.SetAttempt("SIMPLIFIER", i + 1);
                termination.reset();
                simpleSetup.setTerminationCondition(termination);
                simpleSetup.simplifySolution(this.TimeLimit);
                this.AddSolutionPathToAttempt(simpleSetup.getSolutionPath(),
                    PlannerType.PLANNER_SIMPLIFIER);
                simpleSetup.clear();
            }
        }

        if (this.ShowDisplay)
        {
            // Detaches the search tree once all attempts are done, only when it was attached for
            // display.
            visualizer.detachSearchTree();
        }
    }

    private void SetAttempt(string plannerType, int index)
    {
        this._plannerType = plannerType;
        this._index = index;
        this._stopWatch?.Restart();
    }

    /// <summary>
    /// Counts distinct position indices, so several joint entries of one snapshot count once.
    /// </summary>
    private bool NotEnoughViaPositions => this.SnapShots.Select(x => x.PositionIndex).ToHashSet().Count < 2;

    private bool NotEnoughPlannedPositions => this.SolutionPath.Count == 0;

    /// <summary>
    /// Only records that disposal happened; further calls have no extra effect.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this._disposedValue)
        {
            this._disposedValue = true;
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
