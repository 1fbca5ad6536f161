/*
 * Robot variant of ScriptingMachine that adds only equality members. Equals(ScriptingRobot) defers
 * to the base comparison. Equals(object) first requires the exact runtime type, so a
 * ScriptingRobot and a plain ScriptingMachine never compare equal through it. GetHashCode keeps
 * the base hash so that robots equal by the base comparison also hash alike.
 */
using System;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingRobot : ScriptingMachine, IScriptingRobot, IEquatable<ScriptingRobot>
    {
        public ScriptingRobot([NotNull] IContainer container, [NotNull] IKinematicMachine robot, [NotNull] IDomainObjectService domainObjectService)
            : base(container, robot, domainObjectService)
        {
        }

        public bool Equals(ScriptingRobot other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ScriptingRobot)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
