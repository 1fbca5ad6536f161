/*
 * Copies the ProConOS-related parts of one option description into another: a required option, a
 * boot file, all signal groups, a "Segments" properties node and two named properties. Execute
 * calls one private static helper per part, and each helper adds items found in a source list to
 * the matching destination list. The helpers share no state.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore.DomainObjects;
    using Atoms;
    using Atoms.Device;
    using Contracts;
    using Helper;

    /// <summary>
    /// Command that adds plc boot data to an option
    /// </summary>
    public class AddPlcOptionCommand : IAddPlcOptionCommand
    {
        /// <summary>
        /// Copies plc option data from source to destination
        /// </summary>
        /// <param name="source">the source to copy.</param>
        /// <param name="destination">the destination to copy to.</param>
        public void Execute(IOptionDescription source, IOptionDescription destination)
        {
            // The steps run in this order with no rollback. If a later step throws, the items
            // added by earlier steps stay in the destination.
            AddRequiredOption(source.RequiredOptions, destination.RequiredOptions);
            AddBootFile(source.Files, destination.Files);
            AddSignals(source.Signals, destination.Signals);
            AddPropertiesNodes(source.PropertiesRoot.Nodes, destination.PropertiesRoot.Nodes);
            AddProperties(source.PropertiesRoot.Properties, destination.PropertiesRoot.Properties);
        }

        private static void AddBootFile(IEnumerable<IBlobFile> source, IDomainObjectList<IBlobFile> destination)
        {
            // First throws InvalidOperationException when no file is recognized as a ProConOS boot
            // file, so the source must contain one. Only the first match is added.
            var bootFile = source.First(f => ProConOSHandler.IsProConOSBootFile(f));
            destination.Add(bootFile);
        }

        private static void AddRequiredOption(IEnumerable<IOptionDescription> source, IDomainObjectList<IOptionDescription> destination)
        {
            // As with the boot file, a source with no ProConOS required option makes First throw;
            // only the first match is added.
            var requiredOption = source.First(o => ProConOSHandler.IsProConOSIdentifier(o.Identifier));
            destination.Add(requiredOption);
        }

        private static void AddSignals(IEnumerable<ISignalsGroup> source, IDomainObjectList<ISignalsGroup> destination)
        {
            foreach (var item in source)
            {
                destination.Add(item);
            }
        }

        private static void AddPropertiesNodes(IDomainObjectList<IPropertiesNode> source, IDomainObjectList<IPropertiesNode> destination)
        {
            // A missing "Segments" node is skipped silently, unlike a missing boot file or
            // required option.
            if (!source.Contains("Segments"))
            {
                return;
            }

            var propertiesNode = source["Segments"];
            destination.Add(propertiesNode);
        }

        private static void AddProperties(IDomainObjectList<IPropertyDescription> source, IDomainObjectList<IPropertyDescription> destination)
        {
            // Each of the two properties is added only if the source has it, so either, both or
            // neither may be added.
            if (source.Contains("IsMultiprogCatalogOption"))
            {
                var property = source["IsMultiprogCatalogOption"];
                destination.Add(property);
            }

            if (source.Contains("TaskNames"))
            {
                var property = source["TaskNames"];
                destination.Add(property);
            }
        }
    }
}
