/*
 * Strips PLC-related content from an option description. It removes the required options and files
 * that ProConOSHandler classifies as ProConOS, clears every signal, and deletes the "Segments"
 * property node. It also deletes the "IsMultiprogCatalogOption" and "TaskNames" properties.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Helper;
    using System.Collections.Generic;

    public class RemovePlcOptionCommand : IRemovePlcOptionCommand
    {
        public void Execute(IOptionDescription optionDescription)
        {
            RemoveRequiredOption(optionDescription.RequiredOptions);
            RemoveBootFiles(optionDescription.Files);
            optionDescription.Signals.Clear();
            RemovePropertyNodes(optionDescription.PropertiesRoot.Nodes);
            RemoveProperties(optionDescription.PropertiesRoot.Properties);
        }

        private static void RemoveBootFiles(IDomainObjectList<IBlobFile> list)
        {
            // Walks backwards so that RemoveAt only shifts items already visited. In a forward
            // loop over [a, b, c], removing b at index 1 would move c into index 1, and c would be
            // skipped.
            for (int idx = list.Count - 1; idx >= 0; idx--)
            {
                var item = list[idx];
                if (ProConOSHandler.IsProConOSBootFile(item))
                    list.RemoveAt(idx);
            }
        }

        private static void RemoveRequiredOption(IDomainObjectList<IOptionDescription> requiredOptions)
        {
            for (int idx = requiredOptions.Count - 1; idx >= 0; idx--)
            {
                var item = requiredOptions[idx];
                if (ProConOSHandler.IsProConOSIdentifier(item.Identifier))
                    requiredOptions.RemoveAt(idx);
            }
        }

        private static void RemovePropertyNodes(IDomainObjectList<IPropertiesNode> nodes)
        {
            // Looks the name up with Contains before using the indexer, so a missing node is
            // skipped without error.
            if (nodes.Contains("Segments"))
                nodes.Remove(nodes["Segments"]);
        }

        private static void RemoveProperties(IDomainObjectList<IPropertyDescription> properties)
        {
            // Each property is checked and removed independently, so either one may be absent.
            if (properties.Contains("IsMultiprogCatalogOption"))
                properties.Remove(properties["IsMultiprogCatalogOption"]);

            if (properties.Contains("TaskNames"))
                properties.Remove(properties["TaskNames"]);
        }
    }
}
