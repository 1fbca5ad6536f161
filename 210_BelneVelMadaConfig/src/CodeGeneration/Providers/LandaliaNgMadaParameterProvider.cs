namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.MadaConfig.CodeGeneration.Interfaces;

    /// <summary>
    /// This MadaProvider serves for gathering Mada's for certain components by name.
    /// It can also be used to check whether an certain Mada exists for a component at all.
    /// </summary>
    /// <seealso cref="BelneVel.MadaConfig.CodeGeneration.Interfaces.IMadaParameterProvider" />
    public class LandaliaNgMadaParameterProvider : IMadaParameterProvider
    {
        /// <summary>
        /// The kinematic node
        /// </summary>
        private IKinematicNode kinematicNode;

        /// <summary>
        /// Gets or sets the domain object from where to search for Mada.
        /// It has to be an AtomsDomainObject (MadaConfig, KinematicNode, Joint, Drive, ...).
        /// </summary>
        /// <value>
        /// The domain object.
        /// </value>
        public INamedDomainObject DomainObject { get; set; }

        /// <summary>
        /// Gets the kinematic node.
        /// </summary>
        /// <value>
        /// The kinematic node.
        /// </value>
        private IKinematicNode KinematicNode
        {
            get
            {
                // The cast result is cached on first use. A DomainObject that is not an
                // IKinematicNode leaves the field null, so the next access tries the cast again;
                // once a node has been cached, later changes to DomainObject are ignored.
                return kinematicNode ?? (kinematicNode = DomainObject as IKinematicNode);
            }
        }

        /// <summary>
        /// Gets the Mada by name.
        /// </summary>
        /// <param name="madaParameters">The mada parameters.</param>
        /// <param name="madaName">Name of the mada.</param>
        /// <returns>The found mada.</returns>
        public IMadaParameter GetMadaByName(IEnumerable<IMadaParameter> madaParameters, string madaName)
        {
            // A match on the top level wins before any nesting is searched. The name comparison is
            // exact and case-sensitive, unlike the group lookups below.
            IMadaParameter myMada = madaParameters.FirstOrDefault(p => p.ParameterName == madaName);

            if (myMada == null)
            {
                // Depth-first search in list order, so the first match in the earliest subtree is
                // returned. Null is returned when no level holds the name.
                foreach (IMadaParameter parameter in madaParameters)
                {
                    if (parameter.SubParameters != null && parameter.SubParameters.Count > 0)
                    {
                        myMada = GetMadaByName(parameter.SubParameters, madaName);

                        if (myMada != null)
                        {
                            return myMada;
                        }
                    }
                }
            }

            return myMada;
        }

        /// <summary>
        /// Gets a specific group of Mada parameters.
        /// </summary>
        /// <param name="madaParameters">The mada parameters.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <returns>The found group</returns>
        public IEnumerable<IMadaParameter> GetMadaParameterGroup(IEnumerable<IMadaParameter> madaParameters, string groupName)
        {
            List<IMadaParameter> myParameters = new List<IMadaParameter>();

            foreach (IMadaParameter parameter in madaParameters)
            {
                // Group names are compared case-insensitively. Every parameter whose
                // ParameterGroup matches is collected.
                if (parameter.ParameterGroup != null && parameter.ParameterGroup.ToLowerInvariant().Equals(groupName.ToLowerInvariant()))
                {
                    myParameters.Add(parameter);
                }
            }

            // Fallback used only when no parameter carries the group tag: a parameter whose own
            // name matches the group supplies its sub-parameters instead. Only the first such
            // parameter is used.
            if (myParameters.Count == 0)
            {
                foreach (IMadaParameter parameter in madaParameters)
                {
                    if (parameter.ParameterName.ToLowerInvariant().Equals(groupName.ToLowerInvariant()))
                    {
                        myParameters.AddRange(parameter.SubParameters);
                        break;
                    }
                }
            }

            return myParameters;
        }

        /// <summary>
        /// Gets a Mada by a given name and according to the domain object.
        /// </summary>
        /// <param name="madaLevel">The mada level.</param>
        /// <param name="madaName">Name of the mada.</param>
        /// <returns>The found Mada.</returns>
        public IMadaParameter GetMadaByName(MadaLevel madaLevel, string madaName)
        {
            switch (madaLevel)
            {
                case MadaLevel.KinematicMachine:
                    // Every level is reached through KinematicNode, so a DomainObject that is not
                    // an IKinematicNode fails here with a null dereference.
                    return GetMadaByName(KinematicNode.KinematicMachine.MachineData, madaName);

                case MadaLevel.Joint:
                    return GetMadaByName(KinematicNode.Joint.MachineData, madaName);

                case MadaLevel.Drive:
                    // Only the first drive of the joint is searched; a joint with no drives fails
                    // on the index.
                    return GetMadaByName(KinematicNode.Joint.Drives[0].MachineData, madaName);

                case MadaLevel.Servo:
                    throw new NotImplementedException();

                default:
                    throw new ArgumentOutOfRangeException("madaLevel");
            }
        }

        /// <summary>
        /// Gets a specific group of Mada according to a given name and the domain object.
        /// </summary>
        /// <param name="madaLevel">The mada level.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <returns>List of Mada parameters.</returns>
        public IEnumerable<IMadaParameter> GetMadaParameterGroup(MadaLevel madaLevel, string groupName)
        {
            switch (madaLevel)
            {
                case MadaLevel.KinematicMachine:
                    return GetMadaParameterGroup(KinematicNode.KinematicMachine.MachineData, groupName);

                case MadaLevel.Joint:
                    return GetMadaParameterGroup(KinematicNode.Joint.MachineData, groupName);

                case MadaLevel.Drive:
                    return GetMadaParameterGroup(KinematicNode.Joint.Drives[0].MachineData, groupName);

                case MadaLevel.Servo:
                    throw new NotImplementedException();

                default:
                    throw new ArgumentOutOfRangeException("madaLevel");
            }
        }

        /// <summary>
        /// Gets the value of a Mada according to the domain object (of all known Mada of this domain object).
        /// </summary>
        /// <param name="madaLevel">The mada level.</param>
        /// <param name="madaName">Name of the mada.</param>
        /// <returns>The mada value.</returns>
        public string GetValue(MadaLevel madaLevel, string madaName)
        {
            IMadaParameter mada;
            switch (madaLevel)
            {
                case MadaLevel.KinematicMachine:
                    mada = GetMadaByName(KinematicNode.KinematicMachine.MachineData, madaName);
                    break;

                case MadaLevel.Joint:
                    mada = GetMadaByName(KinematicNode.Joint.MachineData, madaName);
                    break;

                case MadaLevel.Drive:
                    throw new NotImplementedException();

                case MadaLevel.Servo:
                    throw new NotImplementedException();

                default:
                    throw new ArgumentOutOfRangeException("madaLevel");
            }

            // GetMadaByName returns null when the name is missing, so an unknown name gives
            // string.Empty, as in the group overload.
            return mada == null ? string.Empty : mada.ParameterValue.ToString();
        }

        /// <summary>
        /// Gets the value of a specific Mada group.
        /// </summary>
        /// <param name="madaLevel">The mada level.</param>
        /// <param name="madaName">Name of the mada.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <returns>The mada value.</returns>
        public string GetValue(MadaLevel madaLevel, string madaName, string groupName)
        {
            List<IMadaParameter> madaParameters;
            switch (madaLevel)
            {
                case MadaLevel.KinematicMachine:
                    madaParameters = new List<IMadaParameter>(GetMadaParameterGroup(KinematicNode.KinematicMachine.MachineData, groupName));
                    break;

                case MadaLevel.Joint:
                    madaParameters = new List<IMadaParameter>(GetMadaParameterGroup(KinematicNode.Joint.MachineData, groupName));
                    break;

                case MadaLevel.Drive:
                    throw new NotImplementedException();

                case MadaLevel.Servo:
                    throw new NotImplementedException();

                default:
                    throw new ArgumentOutOfRangeException("madaLevel");
            }

            // Unlike the case-insensitive group match, the parameter name must match exactly. A
            // name missing from the group gives string.Empty.
            foreach (IMadaParameter parameter in madaParameters)
            {
                if (parameter.ParameterName == madaName)
                {
                    return parameter.ParameterValue.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks whether the parameter exists in report of the specified level.
        /// </summary>
        /// <param name="madaLevel">The mada level.</param>
        /// <param name="madaName">Name of the mada.</param>
        /// <returns>True, if mada exists, else false.</returns>
        public bool ParameterExists(MadaLevel madaLevel, string madaName)
        {
            return ParameterIsValid(GetMadaByName(madaLevel, madaName));
        }

        /// <summary>
        /// Checks whether the parameter exists in report of the specified level and group.
        /// </summary>
        /// <param name="madaLevel">The mada level.</param>
        /// <param name="madaName">Name of the mada.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <returns>True, if mada exists, else false.</returns>
        public bool ParameterExists(MadaLevel madaLevel, string madaName, string groupName)
        {
            IEnumerable<IMadaParameter> madaParameters = GetMadaParameterGroup(madaLevel, groupName);
            foreach (IMadaParameter parameter in madaParameters)
            {
                // Here the name is matched case-insensitively, which differs from the lookup in
                // GetValue.
                if (parameter.ParameterName.ToLowerInvariant().Equals(madaName.ToLowerInvariant()))
                {
                    return ParameterIsValid(parameter);
                }
            }

            return false;
        }

        /// <summary>
        /// Parameters that exist but are null and parameters that exist but are empty.
        /// are just means that ther mada parameter will be initialized with null or empty value.
        /// </summary>
        /// <param name="madaParameter">The mada parameter to validate</param>
        /// <returns>True if ParameterValue is null or empty</returns>
        private static bool ParameterIsValid(IMadaParameter madaParameter)
        {
            // A missing parameter and a null value both yield false.
            bool isValid = madaParameter != null && madaParameter.ParameterValue != null;

            // For string values the result is true only when the string is null or empty;
            // non-string values yield true whenever they are non-null.
            if (isValid && madaParameter.ParameterValue is string)
            {
                string parameterValueAsString = (string)madaParameter.ParameterValue;
                isValid = string.IsNullOrEmpty(parameterValueAsString);
            }

            return isValid;
        }
    }
}
