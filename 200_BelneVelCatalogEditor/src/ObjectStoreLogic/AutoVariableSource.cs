using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.ObjectStoreLogic
{
    /// <summary>
    /// Suggests default display names for new catalog items that do not collide with the names
    /// already present in the given collection.
    /// </summary>
    public class AutoVariableSource
    {
        /// <summary>
        /// Gets the next base name.
        /// </summary>
        /// <param name="po">The po.</param>
        /// <returns></returns>
        public string NextBaseName(IPhysicalObject po)
        {
            return Next(po.GeometricFrames);
        }

        /// <summary>
        /// Gets the next tcp name.
        /// </summary>
        /// <param name="po">The po.</param>
        /// <returns></returns>
        public string NextTcpName(IPhysicalObject po)
        {
            return Next(po.ToolsTcp);
        }

        /// <summary>
        /// Gets the next action name.
        /// </summary>
        /// <param name="di">The di.</param>
        /// <returns></returns>
        public string NextActionName(IDeviceInterface di)
        {
            return Next(di.Commands);
        }

        /// <summary>
        /// Gets the next profile name.
        /// </summary>
        /// <param name="di">The di.</param>
        /// <returns></returns>
        public string NextProfileName(IDeviceInterface di)
        {
            // Parameters of a device interface are profiles, so the profile flag selects the
            // profile base name rather than the subroutine parameter one.
            return Next(di.Parameters, true);
        }

        /// <summary>
        /// Gets the next parameter name.
        /// </summary>
        /// <param name="cs">The cs.</param>
        /// <returns></returns>
        public string NextParameterName(ICommandSubroutineDescription cs)
        {
            return Next(cs.Parameters);
        }

        /// <summary>
        /// Nexts the specified domain objects.
        /// </summary>
        /// <param name="domainObjects">The domain objects.</param>
        /// <returns></returns>
        public string Next(IList domainObjects)
        {
            // Non-profile overload; a parameter list passed here gets the subroutine parameter
            // base name.
            return Next(domainObjects, false);
        }

        /// <summary>
        /// Nexts the specified domain objects.
        /// </summary>
        /// <param name="domainObjects">The domain objects.</param>
        /// <param name="profile">if set to <c>true</c> [profile].</param>
        /// <returns></returns>
        public string Next(IList domainObjects, bool profile)
        {
            List<string> names = new List<string>();
            string baseName;
            // The type test is on the generic list interface, so a plain IList or a list of
            // another element type is rejected before any name is read.
            if (domainObjects is IList<IGeometricFrame> || 
                domainObjects is IList<IGeometricTcp> ||
                domainObjects is IList<ICommandSubroutineDescription> ||
                domainObjects is IList<IParameterDescription> ||
                domainObjects is IList<BelneVel.Atoms.KinematicMachine.IKinematicNode> ||
                domainObjects is IList<BelneVel.Atoms.KinematicMachine.IDrive>)
            {
                // Every accepted element type is enumerated as INamedDomainObject; a new accepted
                // type must also implement it or the cast in the loop throws.
                foreach (INamedDomainObject domainObject in domainObjects)
                    names.Add(domainObject.DisplayName);
            }
            else 
                throw new InvalidOperationException("Unknown datatype.");

            // Order matters only if one list satisfies several of these interfaces; the first
            // match decides the base name.
            if (domainObjects is IList<IGeometricFrame>)
                baseName = Resources.TxtNewBase;
            else if (domainObjects is IList<IGeometricTcp>)
                baseName = Resources.TxtNewTcp;
            else if (domainObjects is IList<IParameterDescription> )
            {
                if(profile)
                    baseName = Resources.TxtParameterDescription;
                else 
                    baseName = Resources.TxtSubroutineParameterDescription;
            }
            else if(domainObjects is IList<ICommandSubroutineDescription>)
                baseName = Resources.TxtCommandSubroutineDescription;
            else if (domainObjects is IList<BelneVel.Atoms.KinematicMachine.IKinematicNode>)
                baseName = Resources.TxtKinematicNode;
            else if (domainObjects is IList<BelneVel.Atoms.KinematicMachine.IDrive>)
                baseName = Resources.TxtDrive;
            else 
                throw new InvalidOperationException("Unknown datatype.");

            // The names list is collected from DisplayName, so uniqueness is checked against
            // display names, not internal identifiers.
            return names.GetUniqueName(baseName, false, true, false);
        }
    }
}
