/*
 * Reads and writes an option's alternative dependency groups, which are kept under one named child
 * node of the option description's properties tree. Each child of that node holds one group. A
 * group's dependency list is read and written through PlatformDependencyAccessor, so a single
 * group is stored in the same layout the platform dependency code uses. Writing always removes the
 * old node and builds a new one, so the stored groups match the last collection passed in.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.OptionHandling.PlatformDependencies;

namespace BelneVel.AtomsServices.OptionHandling.EitherOptionDependencies
{
    internal class EitherOptionDependencyAccessor
    {
        private const string EitherOptionDependenciesNodeName = "EitherOptionDependencies";

        internal static IList<EitherOptionDependency> GetEitherOptionDependencies(IOptionDescription optionDescription)
        {
            var node = GetEitherOptionDependencyNode(optionDescription);
            // A missing properties root and a missing groups node both give an empty list, never
            // null.
            if (node == null)
            {
                return new List<EitherOptionDependency>();
            }

            var eitherOptionDependencies = new List<EitherOptionDependency>();
            // Groups come back in the order the child nodes are enumerated, and the child node
            // names are ignored.
            foreach (var childNode in node.Nodes)
            {
                var eitherDependency = new EitherOptionDependency(PlatformDependencyAccessor.GetDependencies(childNode));
                eitherOptionDependencies.Add(eitherDependency);
            }

            return eitherOptionDependencies;
        }

        internal static void SetEitherOptionDependencies(IEnumerable<EitherOptionDependency> eitherOptionDependencies, IOptionDescription optionDescription)
        {
            // Null removes the stored node entirely. An empty collection instead leaves an empty
            // groups node behind.
            if (eitherOptionDependencies == null)
            {
                if (optionDescription.PropertiesRoot.ContainsNode(EitherOptionDependenciesNodeName))
                {
                    GetEitherOptionDependencyNode(optionDescription).Remove();
                }
                return;
            }

            var eitherOptionDependenciesNode = RemoveAndCreateNewEitherOptionDependenciesNode(optionDescription);
            
            foreach (var eitherOptionDependency in eitherOptionDependencies)
            {
                // Each group's node is named with a new GUID, so several groups can sit side by
                // side without name clashes.
                var eitherNode = eitherOptionDependenciesNode.CreateNode(Guid.NewGuid().ToString());
                PlatformDependencyAccessor.WriteDependenciesToPropertyNode(eitherNode, eitherOptionDependency.Dependencies);
            }
        }

        private static IPropertiesNode CreateEitherOptionDependenciesNode(INamedDomainModule optionDescription)
        {
            return optionDescription.PropertiesRoot.CreateNode(EitherOptionDependenciesNodeName);
        }

        private static IPropertiesNode GetEitherOptionDependencyNode(INamedDomainModule optionDescription)
        {
            // This lookup tolerates a missing root, which lets the getter treat an option without
            // properties as having no groups.
            return ((optionDescription.PropertiesRoot == null) ? null : optionDescription.PropertiesRoot.GetNode(EitherOptionDependenciesNodeName));
        }

        private static IPropertiesNode RemoveAndCreateNewEitherOptionDependenciesNode(INamedDomainModule optionDescription)
        {
            if (optionDescription.PropertiesRoot.ContainsNode(EitherOptionDependenciesNodeName))
            {
                GetEitherOptionDependencyNode(optionDescription).Remove();
            }

            return CreateEitherOptionDependenciesNode(optionDescription);
        }
    }
}
