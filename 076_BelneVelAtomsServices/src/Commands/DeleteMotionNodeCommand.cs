/*
 * Deletes one motion node from its path in the object store, after first removing the profile and
 * action nodes attached to it. When the deleted node is the first of several on its path, each
 * parameter profile is given a start node on the node that becomes first. That start node is made
 * by a nested CreateProfileNodeCommand run on the same object store.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServices.Commands
{
    public class DeleteMotionNodeCommand : CommandBase
    {
        public DeleteMotionNodeCommand(IObjectStore objectStore)
            :base(objectStore)
        {
            // empty
        }

        public override string CommandName
        {
            get { return "DeleteMotionNodeCommand"; }
        }

        public IMotionNode MotionNode { get; set; }

        [Obsolete("Not used anymore, paths are never deleted by this command.")]
        public bool DeletePathIfLastMotionNode { get; set; }

        protected override void DoExecute()
        {
            // Runs before UpdatePath because the first-node check and the lookup of the following
            // node need the motion node to still be in its path's MotionNodes list.
            UpdateProfileAndActionNodes();
            UpdatePath();
        }

        private void UpdateProfileAndActionNodes()
        {
            IPath path = MotionNode.Path;
            foreach (IProfileNode profileNode in MotionNode.ProfileNodes)
            {
                profileNode.Remove();
            }
            foreach (IActionNode actionNode in MotionNode.ActionNodes)
            {
                actionNode.Remove();
            }

            // Example: with nodes A, B and C, deleting A gives index 0 and Count 3, so B gets
            // start nodes. Deleting B (index 1), or deleting a path's only node, skips this step.
            if (path.MotionNodes != null && path.MotionNodes.IndexOf(MotionNode) == 0 && path.MotionNodes.Count > 1)
            {
                RecreateProfileStartNodes();
            }
        }

        private void UpdatePath()
        {
            MotionNode.Remove();
        }

        private void RecreateProfileStartNodes()
        {
            IPath path = MotionNode.Path;
            foreach (IParameterProfile parameterProfile in path.ParameterProfiles)
            {
                bool hasNodeSet = false;
                foreach (IProfileNode profileNode in parameterProfile.ProfileNodes)
                {
                    // A profile already counts as started when one of its nodes lies at distance
                    // 0.0 on the second motion node. Only profiles without such a node get a new
                    // one, so no duplicates are made.
                    if (profileNode.Distance == 0.0 && profileNode.MotionNode == path.MotionNodes[1])
                    {
                        hasNodeSet = true;
                        break;
                    }
                }
                if (!hasNodeSet)
                {
                    CreateProfileNodeCommand profileNodeCmd = new CreateProfileNodeCommand(this.ObjectStore);
                    profileNodeCmd.MotionNode = path.MotionNodes[1];
                    profileNodeCmd.ParameterProfile = parameterProfile;
                    profileNodeCmd.Execute();
                }
            }
        }
    }
}
