/*
 * Names frame and TCP references for code generation. The display name of the referenced frame or
 * TCP is passed through NameHelper's name-building strategies, together with the master machine
 * taken from the first extra parameter. The name is typed as "Base" for frames and "Tool" for
 * TCPs.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class LinkedFrameNameProvider : INameProvider<INamedDomainObject>
    {
        private readonly IEnumerable<NameBuildingStrategy> nameBuildingStrategies;

        public LinkedFrameNameProvider(IEnumerable<NameBuildingStrategy> nameBuildingStrategies)
        {
            this.nameBuildingStrategies = nameBuildingStrategies;
        }

        public string GetName(INamedDomainObject domainObject, params object[] parameters)
        {
            if (!(domainObject is IFrameReference) && !(domainObject is ITcpReference))
            {
                throw new InvalidOperationException("NameProvider only supports ITcpReference and IFrameReference");
            }

            // Callers must pass the master IKinematicMachine as the first parameter. Passing no
            // parameters throws IndexOutOfRangeException, and passing another type throws
            // InvalidCastException.
            var master = (IKinematicMachine)parameters[0];

            var frameName = domainObject is IFrameReference ? ((domainObject as IFrameReference).GeometricFrame).DisplayName : ((domainObject as ITcpReference).Tcp).DisplayName;
            return NameHelper.ComputeValidName(nameBuildingStrategies, master, frameName, (domainObject is IFrameReference) ? "Base" : "Tool");
        }
    }
}
