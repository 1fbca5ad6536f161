/*
 * Captures every joint of every kinematic structure in the scene as planner joints tagged with one
 * via-position index. Each structure's joints carry the root ID of the world component whose root
 * node matches the structure's base. Scene and application come from IoC, so both must be
 * registered first.
 */
using Caliburn.Micro;
using LANDALIA.klib.kcore;
using LANDALIA.klib.kkin;
using System;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.Utilities
{
    public static class KLibPlannerUtilities
    {
        public static IList<IKLibPlannerJoint> AddViaPositionSnapShot(int positionIndex)
        {
            var yLibPlannerJoints = new List<IKLibPlannerJoint>();

            var kLibrarySingleton = IoC.Get<IKLibScene>();

            foreach (KinematicsStructure kinematics in kLibrarySingleton.Scene.getKinematicsStructures())
            {
                // First throws when no component's root node ID equals the base ID name, aborting
                // the whole snapshot.
                var simComponent = Enumerable.First(IoC.Get<IApplication>().World.Components, x => x.RootNode.ToGNodeID() == kinematics.getBase().getID().getName());

                for (int i = 0; i < kinematics.getJoints().Count; i++)
                {
                    var kkinJoint = kinematics.getJoints()[i];
                    // Degree-unit values are multiplied by RAD2DEG, so raw 1.5708 gives about 90;
                    // other units count as translational and stay raw.
                    var kLibPlannerJoint = new KLibPlannerJoint()
                    {
                        JointComponentID = simComponent.RootNode.ToGNodeID(),

                        JointValue = kkinJoint.getUnit() == JointUnit.DEGREE ? kkinJoint.getValue() * kcore.RAD2DEG : kkinJoint.getValue(),
                        JointType = kkinJoint.getUnit() == JointUnit.DEGREE ? JointType.Rotational : JointType.Translational,

                        JointIndex = i,
                        JointId = kkinJoint.getGeometricNode().getID().getName(),
                        JointPosition = $"{kkinJoint.getGeometricNode().getAbsTransform().ToStringRounded(3)},{Math.Round(kkinJoint.getValue(), 3).ToString()}",

                        PositionIndex = positionIndex,
                        IsFixed = false,

                        JointLimit = (LowerLimit: kkinJoint.getPosLimits().lower(),
                        UpperLimit: kkinJoint.getPosLimits().upper())
                    };

                    // Joints are appended in structure order, then joint order, with JointIndex
                    // restarting at zero per structure.
                    yLibPlannerJoints.Add(kLibPlannerJoint);
                }
            }

            return yLibPlannerJoints;
        }
    }
}
