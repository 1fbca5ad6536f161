/*
 * Base for drive configuration nodes, holding the underlying view model node and a display name,
 * with equality defined by name. Equals(object) first requires identical runtime types and then
 * compares names, GetHashCode hashes the name, and == and != go through object.Equals.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
#pragma warning disable 1591

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    internal class ScriptingDriveConfigurationNode : ScriptingObject, IScriptingDriveConfigurationNodeInternal,
        IEquatable<ScriptingDriveConfigurationNode>
    {
        public ScriptingDriveConfigurationNode([NotNull] NodeViewModel originalNode, string name, [NotNull] IContainer container) :
            base(container, originalNode)
        {
            OriginalNode = originalNode;
            Name = name;
        }

        public bool Equals(ScriptingDriveConfigurationNode other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Uses string.Equals, so two nodes whose names are both null count as equal here.
            return string.Equals(Name, other.Name);
        }

        public string Name { get; }

        public NodeViewModel OriginalNode { get; }

        #region Overrides of ScriptingObject

        public static bool operator ==(ScriptingDriveConfigurationNode left, ScriptingDriveConfigurationNode right)
        {
            // The static object.Equals returns true for two nulls and false for one, and otherwise
            // calls the virtual Equals(object) below, so runtime types must match.
            return Equals(left, right);
        }

        public static bool operator !=(ScriptingDriveConfigurationNode left, ScriptingDriveConfigurationNode right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type check, so a drive unit and a component that share a name are not
            // equal, e.g. both named "X".
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ScriptingDriveConfigurationNode)obj);
        }

        public override int GetHashCode()
        {
            // Hashing only the name keeps equal nodes, which by definition have equal names, in
            // the same hash bucket.
            return Name.GetHashCode();
        }

        #endregion Overrides of ScriptingObject
    }
}
