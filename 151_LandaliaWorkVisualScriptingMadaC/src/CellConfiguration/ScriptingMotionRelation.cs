/*
 * Wraps a movable relation between a scripting machine (master) and a scripting device (slave),
 * together with the relation kind and the command object that can undo it. The constructor rejects
 * a null master, slave or command. Remove unwraps both sides to their underlying kinematic
 * machines and calls the command method that matches the relation type. ToString builds a readable
 * sentence whose verb depends on that type.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using Landalia.WorkVisual.Scripting.Extensions;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.CellConfiguration
{
    /// <summary>
    /// Represents a movable relation between two devices.
    /// </summary>
    public class ScriptingMotionRelation : IScriptingMotionRelation
    {
        private readonly IRemoveMotionRelationCommand removeCommand;

        public ScriptingMotionRelation([NotNull] IScriptingMachine master, [NotNull] IScriptingDevice slave,
            ScriptingMotionRelationType relationType, [NotNull] IRemoveMotionRelationCommand removeCommand)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }

            if (slave == null)
            {
                throw new ArgumentNullException("slave");
            }

            if (removeCommand == null)
            {
                throw new ArgumentNullException("removeCommand");
            }

            Master = master;
            Slave = slave;
            RelationType = relationType;
            this.removeCommand = removeCommand;
        }

        public IScriptingMachine Master { get; }

        public ScriptingMotionRelationType RelationType { get; }

        public IScriptingDevice Slave { get; }

        public void Remove()
        {
            // Only AttachToFlange and CoupledMathemtically are handled; any other enum value
            // throws ArgumentOutOfRangeException, so a new relation type needs its own case here.
            switch (RelationType)
            {
                case ScriptingMotionRelationType.AttachToFlange:
                    removeCommand.DetachFromFlange(Master.GetOriginalObject<IKinematicMachine>(),
                        Slave.GetOriginalObject<IKinematicMachine>());
                    break;

                case ScriptingMotionRelationType.CoupledMathemtically:
                    removeCommand.RemoveMathematicallyCoupling(Master.GetOriginalObject<IKinematicMachine>(),
                        Slave.GetOriginalObject<IKinematicMachine>());
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override string ToString()
        {
            // Every type except AttachToFlange reads as "following", e.g. slave "Tool" and master
            // "Robot" give "Tool attached to Robot" for a flange relation and "Tool following
            // Robot" otherwise.
            return RelationType == ScriptingMotionRelationType.AttachToFlange
                ? Slave.DisplayName + " attached to " + Master.DisplayName
                : Slave.DisplayName + " following " + Master.DisplayName;
        }
    }
}
