/*
 * Converts robot planner data between the kLib planner types, the application's joint records and
 * inline motion statements. A planner result (`PlannerPathVector` or `Path`) becomes flat
 * `IKLibPlannerJoint` records: values are in degrees for rotational joints and grouped by
 * `PositionIndex`. `ToKLibJointPath` turns such records back into a radian `JointPath`.
 * `AddViaOrPlannerPositions` poses the scene robots for each grouped position and appends a
 * labelled PTP motion statement. The remaining helpers map planner-type enums to selectable UI
 * values and store values as JSON in named string properties of a statement.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.Extensions
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.IO;
  using System.Linq;

  using Caliburn.Micro;

  using global::LanviTix.Programming.TechnologyCore.Statements;

  using global::LANDALIA.klib.kcore;
  using global::LANDALIA.klib.kkin;
  using global::LANDALIA.klib.kplan;

  using Newtonsoft.Json;

  using UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement;
  using UX.LanviTix.ProcessLayer.kLibModules.Extensions;

  using TelveVo.Create3D;
  using TelveVo.UX.Shared;

  public static class KLibPlannerExtensions
  {
    /// <summary>
    /// Drives every listed joint of the matching scene robot to the stored value, then appends a
    /// statement set up as a classic PTP motion. The component lookup uses `First`, so each
    /// `JointComponentID` must match a component's root node ID or an exception is thrown.
    /// </summary>
    private static void AddPosition(this IStatementScope statement, IList<IKLibPlannerJoint> position, string name)
    {
       foreach (var positionJoints in position)
       {
         IReadOnlyList<ISimComponent> simComponents = IoC.Get<IApplication>().World.Components;
         var        component     = simComponents.First(x => x.RootNode.ToGNodeID() == positionJoints.JointComponentID);
         var        robot         = component.GetRobot();

         var joint = robot.Controller.Joints[positionJoints.JointIndex];
         joint.Value = positionJoints.JointValue;
       }

       var addPositionStatement = statement.AddStatement<InlineFormMotionStatement>();
       addPositionStatement.InitializeToClassicPtp();

       var displayName       = ((IPropertyContainer)addPositionStatement).Properties.First(x => x.Name == "DisplayName");
      // The label plus a space is inserted at character 4 of the existing display name, so that
      // name must be at least 4 characters long.
      displayName.Value       = ((string)displayName.Value).Insert(4, name + " ");
    }

    /// <summary>
    /// Adds the via or the planner positions.
    /// </summary>
    /// <param name="activeObject">The active Object.</param>
    /// <param name="snapShots">The snapshots.</param>
    /// <param name="plannedPositions">The planned positions.</param>
    /// <param name="plannerType">Type of the planner.</param>
    public static void AddViaOrPlannerPositions(
      this IStatementScope activeObject,
      IList<IKLibPlannerJoint> snapShots,
      IList<IKLibPlannerJoint> plannedPositions,
      PlannerType plannerType)
    {
      // When there are no planned positions, every snapshot position is added as a via point.
      if (plannedPositions.IsNullOrEmpty())
      {

        // No planned position -> Treat like a via point
        snapShots.ToPositionList().ForEach(
          snapShot =>
            {
              activeObject.AddPosition(snapShot, "Via");
            });
      }
      else
      {
        foreach (var outPos in plannedPositions.ToPositionList())
        {

          var addPosition  = true;
          // Positions are compared as strings of joint values rounded to 3 decimals and joined in
          // joint order. For example, planned 90.0001 and 45.0 gives "90;45", and snapshot 90.0
          // and 45.0004 also gives "90;45". They match, so that planned position is labelled
          // "Via".
          var outPosString = string.Join(";", outPos.Select(x => Math.Round(x.JointValue, 3).ToString()));
          foreach (var inPos in snapShots.ToPositionList())
          {
            var inPosString = string.Join(";", inPos.Select(x => Math.Round(x.JointValue, 3).ToString()));
            if (inPosString != outPosString)
            {
              continue;
            }

            addPosition = false;
            break;
          }

          // A position matching no snapshot is labelled "Simplified" for the Simple planner and
          // "Planned" for every other type.
          activeObject.AddPosition(
                       outPos,
                       addPosition ? plannerType == PlannerType.Simple ? "Simplified"
                                                                       : "Planned"
                                   : "Via");
        }
      }
    }

    /// <summary>
    /// Tests membership in hard-coded lists that are rebuilt on each call. `BKPIECE1`, `LBKPIECE1`,
    /// `PDST` and `GDRRT` are in both the RRT and optimizing lists. Filter `None` accepts
    /// everything, and an unlisted filter value returns false.
    /// </summary>
    private static bool IsOfType(this PlannerType plannerType, PlannerTypeFilter filterBy)
    {
      var rrtTypes = new List<PlannerType>()
                   {
                     PlannerType.SBL,
                     PlannerType.BKPIECE1,
                     PlannerType.LBKPIECE1,
                     PlannerType.STRIDE,
                     PlannerType.PDST,
                     PlannerType.STRIDE,
                     PlannerType.RRT,
                     PlannerType.RRTConnect,
                     PlannerType.GDRRT
                   };

      var optimizingTypes = new List<PlannerType>()
                            {
                              PlannerType.BiEST,
                              PlannerType.BiTRRT,
                              PlannerType.BKPIECE1,
                              PlannerType.ConstrainedRRTConnect,
                              PlannerType.GDRRT,
                              PlannerType.KPIECE1,
                              PlannerType.LazyPRM,
                              PlannerType.LazyPRMStar,
                              PlannerType.LBKPIECE1,
                              PlannerType.Lazy_RRT,
                              PlannerType.PDST,
                              PlannerType.PRM,
                              PlannerType.RRTStar,
                              PlannerType.Undefined
                            };

      // Non-optimizing is every enum value not in the optimizing list. Because `Undefined` is in
      // that list, it is never non-optimizing.
      var nonOptimizingTypes = Enum.GetValues(typeof(PlannerType))
        .OfType<PlannerType>()
        .Except(optimizingTypes)
        .ToList();

      if (filterBy == PlannerTypeFilter.RRT)
      {
        return rrtTypes.Contains(plannerType);
      }

      if (filterBy == PlannerTypeFilter.Optimizing)
      {

        return optimizingTypes.Contains(plannerType);
      }

      if (filterBy == PlannerTypeFilter.NoneOptimizing)
      {

        return nonOptimizingTypes.Contains(plannerType);
      }

      if (filterBy == PlannerTypeFilter.None)
      {
        return true;
      }

      return false;
    }

    /// <summary>Converts to selectablevalues.</summary>
    /// <param name="plannerTypes">The planner types.</param>
    /// <param name="filterByKey">The filter by key.</param>
    /// <returns>List of SelectableValues.</returns>
    public static IList<global::LanviTix.Properties.SelectableValue> ToSelectableValues(this IList<PlannerType> plannerTypes, PlannerTypeFilter filterByKey)
    {
      // `NotNull` checks the argument before the loop below reads `plannerTypes` through
      // `Contains`.
      plannerTypes.NotNull(nameof(plannerTypes));

      var allValues = new List<global::LanviTix.Properties.SelectableValue>();

      // One entry is produced for each enum value that passes the filter, in the order
      // `Enum.GetValues` returns them. Its selected flag is set when the value is in
      // `plannerTypes`.
      foreach (PlannerType type in Enum.GetValues(typeof(PlannerType)))
      {
        if (!type.IsOfType(filterByKey))
        {
          continue;
        }

        allValues.Add(new global::LanviTix.Properties.SelectableValue(type, type.ToString(), plannerTypes.Contains(type)));
      }

      return allValues;
    }

    /// <summary>
    /// Inverse of `ToSelectableValues`: keeps only selected entries and casts their `Value` back to
    /// `PlannerType`.
    /// </summary>
    public static IList<PlannerType> ToPlannerTypes(this IList<global::LanviTix.Properties.SelectableValue> selectableValues)
    {
      return selectableValues.Where(x => x.IsSelected).Select(x => (PlannerType)x.Value).ToList();
    }

    /// <summary>
    /// Writes `value` as indented JSON into the string property `propertyName`, creating an
    /// unconstrained string property when none exists. `Deserialize` reads it back under the same
    /// name.
    /// </summary>
    public static void Serialize<T>(this IPropertyContainer statement, T value, string propertyName)
    {
      statement.NotNull(nameof(statement));
      var serializer = new JsonSerializer() { Formatting = Formatting.Indented };
      var writer     = new StringWriter();
      serializer.Serialize(writer, value);

      var json = writer.ToString();

      var jsonPositionJointProperty = statement.Properties.FirstOrDefault(x => x.Name == propertyName);
      if (jsonPositionJointProperty != null)
      {
        jsonPositionJointProperty.Value = json;
      }
      else
      {
        jsonPositionJointProperty = statement.CreateProperty(typeof(string), PropertyConstraintType.Unconstrained, propertyName);
        jsonPositionJointProperty.Value = json;
      }
    }

    /// <summary>
    /// Copies into a new list because `IList&lt;KLibPlannerJoint&gt;` cannot be passed as
    /// `IList&lt;IKLibPlannerJoint&gt;`, since `IList&lt;T&gt;` is invariant.
    /// </summary>
    public static IList<IKLibPlannerJoint> ToIList(this IList<KLibPlannerJoint> joints)
    {
      joints.NotNull(nameof(joints));
      List<IKLibPlannerJoint> positions = new List<IKLibPlannerJoint>();

      foreach (var joint in joints)
      {
        positions.Add(joint);
      }

      return positions;
    }

    /// <summary>
    /// Extracts joint values out of <see cref="PlannerPathVector"/>.
    /// </summary>
    /// <param name="pathVector">The path vector.</param>
    /// <param name="reference">The reference joints.</param>
    /// <returns>JointValues.</returns>
    public static IList<IKLibPlannerJoint> ToJointValues(this PlannerPathVector pathVector, IList<IKLibPlannerJoint> reference)
    {
      var jointValues = new List<IKLibPlannerJoint>();
      if (pathVector == null || reference == null)
      {
        return jointValues;
      }

      // Only the reference joints with `PositionIndex` 0 serve as the template: vector element i
      // takes the ID, type, index and metadata of the i-th of them. There must be at least as many
      // of them as each joint vector has elements.
      var firstPositionReference  = reference.Where(x => x.PositionIndex == 0).ToList();
      // Position numbering continues across all paths in the vector. For example, two paths of 3
      // and 2 configurations give indices 0 to 4.
      int positionIndex           = 0;
      foreach (var path in pathVector)
      {
        foreach (var jointVector in path.getPath())
        {
          for (uint i = 0; i < jointVector.getSize(); i++)
          {
            double  jointValue    = jointVector.get(i);
            var     referenceValue = firstPositionReference[(int)i];

            jointValues.Add(new KLibPlannerJoint
                            {
                              JointComponentID  = referenceValue.JointComponentID,
                              JointType         = referenceValue.JointType,
                              PositionIndex     = positionIndex,
                              JointIndex        = referenceValue.JointIndex,
                              JointValue        = referenceValue.JointType == TelveVo.Create3D.JointType.Rotational ? jointValue * kcore.RAD2DEG : jointValue,
                              CostValue         = path.getCost(),
                              MetaData          = referenceValue.MetaData
                            });
          }

          // Advances once per configuration, not once per joint.
          positionIndex += 1;
        }
      }

      return jointValues;
    }

    /// <summary>
    /// CSharp Bridge Extension
    /// Extracts joint values out of <see cref="global::LANDALIA.klib.kplan.Path"/>.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="referenceJoints">The joints of the robot.</param>
    /// <returns>JointPath.</returns>
    public static IList<IKLibPlannerJoint> ToJointValues(this global::LANDALIA.klib.kplan.Path path, IList<IKLibPlannerJoint> referenceJoints)
    {
      var jointPath = new List<IKLibPlannerJoint>();

      if (path == null || referenceJoints == null)
      {
        return jointPath;
      }

      for (int posIdx = 0; posIdx < path.getNumViaPoints(); posIdx++)
      {
        var joints = path.getConfigForVia((uint)posIdx);

        for (uint i = 0; i < joints.getSize(); i++)
        {
          var refJoint = referenceJoints[(int)i];
          double jointValue = joints.get(i);

          jointPath.Add(new KLibPlannerJoint
                        {
                          JointComponentID  = refJoint.JointComponentID,
                          JointType         = refJoint.JointType,
                          PositionIndex     = posIdx,
                          JointIndex        = refJoint.JointIndex,
                          JointValue        = refJoint.JointType == TelveVo.Create3D.JointType.Rotational ? jointValue * kcore.RAD2DEG : jointValue,
                          CostValue         = path.costValue,
                          ElapsedTime       = path.elapsedTime,
                          ResultCode        = (PlannerBase.PLANNER_RESULT_CODE) path.resultCode,
                          MetaData          = refJoint.MetaData
                        });
        }
      }

      return jointPath;
    }

    /// <summary>
    /// CSharp Bridge Extension
    /// Extracts joint values out of <see cref="IList{IKLibPlannerJoint}"/>.
    /// </summary>
    /// <param name="simJointValues">The sim joint values.</param>
    /// <returns>JointValues.</returns>
    public static JointPath ToKLibJointPath(this IList<IKLibPlannerJoint> simJointValues)
    {
      JointPath jointPath = new JointPath();

      if (simJointValues == null)
      {
        return jointPath;
      }

      foreach (var simJointValue in simJointValues.ToPositionList())
      {
        // Reverses the degree conversion of `ToJointValues`: rotational values are converted back
        // to radians before being handed to kLib.
        var values = simJointValue.Select(x => x.JointType == TelveVo.Create3D.JointType.Rotational ? x.JointValue * kcore.DEG2RAD
                                                 : x.JointValue).ToList();

        int numJoints = values.Count;
        JointValues jointValues = new JointValues(numJoints);

        for (int i = 0; i < numJoints; ++i)
        {
          jointValues.set(i, values[i]);
        }

        // Each grouped position becomes one `JointValues` entry, so the path follows the order
        // `ToPositionList` yields.
        jointPath.Add(jointValues);
      }

      return jointPath;
    }

    /// <summary>
    /// Converts to positionlist.
    /// </summary>
    /// <param name="plannerJoints">The planner joints.</param>
    /// <returns>IEnumerable IEnumerable IKLibPlannerJoint.</returns>
    public static IList<IList<IKLibPlannerJoint>> ToPositionList(this IList<IKLibPlannerJoint> plannerJoints)
    {
      IList<IList<IKLibPlannerJoint>> list = new List<IList<IKLibPlannerJoint>>();
      // Groups records by distinct `PositionIndex` without sorting the indices, and each group
      // keeps the input order of its joints. For example, indices 0,0,1,1 give two lists of two
      // joints. Each group rescans the whole input.
      foreach (var index in plannerJoints.Select(x => x.PositionIndex).ToHashSet().ToList())
      {
        var pos = plannerJoints.Where(x => x.PositionIndex == index).ToList();
        list.Add(pos);
      }

      return list;
    }

    public static T Deserialize<T>(this IPropertyContainer statement, string propertyName, T defaultValue)
    {
      statement.NotNull(nameof(statement));

      var jsonPropertyValue = statement.Properties.FirstOrDefault(x => x.Name == propertyName);
      // When the property is missing, the caller's default is returned and no JSON is read.
      if (jsonPropertyValue == null)
      {
        return defaultValue;
      }

      var serializer         = new JsonSerializer();
      var writer             = new StringWriter();

      var result = serializer.Deserialize<T>(new JsonTextReader(new StringReader((string)jsonPropertyValue.Value)));
      writer.Close();
      return result;
    }
  }
}
