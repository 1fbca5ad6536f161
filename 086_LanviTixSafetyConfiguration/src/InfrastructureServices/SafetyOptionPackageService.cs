/*
 * Replaces the safety option package on a controller with a trial package of a requested type. The
 * current safety option is deleted first. Only if that succeeds and a real type was requested is a
 * matching entry looked up in the controllers' option catalog and installed with the add option
 * command from the command provider service. An option counts as a safety option when its
 * identifier matches, ignoring case, the name of any SafetyOptionType value except None.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.OptionHandling;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.OptionHandling;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(ISafetyOptionPackageService))]
    internal class SafetyOptionPackageService : ISafetyOptionPackageService
    {
        private readonly AddOptionBehavior addOptionBehavior;
        private readonly ISyritiaFrameworkDataAccess syritiaAccess;
        private readonly DeleteOptionBehavior deleteOptionBehavior;

        /// <summary>
        /// Deferred LINQ query, re-evaluated each time it is enumerated; None is excluded, so only
        /// real safety option names are matched.
        /// </summary>
        private readonly IEnumerable<string> safetyOptionIdentifiers = Enum.GetValues(typeof(SafetyOptionType)).Cast<SafetyOptionType>()
            .Where(val => val != SafetyOptionType.None)
            .Select(val => SafetyOptionTypeConverter.ToName(val));

        [ImportingConstructor]
        public SafetyOptionPackageService(
            [Import] ISyritiaFrameworkDataAccess syritiaAccess)
        {
            this.syritiaAccess = syritiaAccess;
            addOptionBehavior = new AddOptionBehavior();
            deleteOptionBehavior = new DeleteOptionBehavior();
        }

        public bool TryAddTrialSafetyOptionPackage(SafetyOptionType optionType, string controllerId)
        {
            IDeviceController controller = syritiaAccess.GetController(controllerId);

            if (controller is null)
            {
                throw new ArgumentException($"No controller found that matches the given identifier {controllerId}.");
            }

            // Removal runs before the catalog is searched, so if no catalog entry is found below,
            // the controller is still left without its previous safety option.
            bool removedOption = TryRemoveSafetyOptionPackage(controller);

            // Requesting None only removes: it returns true when removal succeeds; a failed
            // removal returns false and nothing is installed.
            if (optionType == SafetyOptionType.None || !removedOption)
            {
                return removedOption;
            }

            var optionCatalog = syritiaAccess.GetControllersCatalogOptionEntries();

            // Pairs every catalog entry with every safety name, keeps the entries whose identifier
            // equals one of those names ignoring case, then takes the first whose converted type
            // equals the requested one.
            var safetyOptionToInstall = optionCatalog
                .SelectMany(optionPackage => safetyOptionIdentifiers, (optionPackage, id) => new { optionPackage, id })
                .Where(e => string.Equals(e.id, e.optionPackage.Identifier, StringComparison.InvariantCultureIgnoreCase))
                .Select(e => e.optionPackage)
                .FirstOrDefault(option => SafetyOptionTypeConverter.ToType(option.Identifier) == optionType);

            if (safetyOptionToInstall is null)
            {
                throw new ArgumentException($"No trial option found that matches the given option type {optionType}");
            }

            var addCommand = syritiaAccess.GetCommandProviderService()
                ?.GetCommand<IAddOptionCommand>();

            if (addCommand is null)
            {
                throw new InvalidOperationException("No add option command available.");
            }

            // Success is read from the command's Successful property after execution, not from a
            // return value.
            addCommand.Execute(controller, safetyOptionToInstall, addOptionBehavior);

            return addCommand.Successful;
        }

        private bool TryRemoveSafetyOptionPackage(IDeviceController controller)
        {
            // Only the first installed safety option found is deleted; a controller with no safety
            // option counts as successfully cleared.
            var option = controller.Options
                .SelectMany(optionPackage => safetyOptionIdentifiers, (optionPackage, id) => new { optionPackage, id })
                .Where(e => string.Equals(e.id, e.optionPackage.Identifier, StringComparison.InvariantCultureIgnoreCase))
                .Select(e => e.optionPackage)
                .FirstOrDefault();

            if (option is null)
            {
                return true;
            }

            var command = syritiaAccess.GetCommandProviderService()?.GetCommand<IDeleteOptionCommand>();

            if (command is null)
            {
                throw new InvalidOperationException("No delete option command available.");
            }

            command.Execute(option, deleteOptionBehavior);
            // Success is reported only when the command is the concrete DeleteOptionCommand and it
            // reports success; any other implementation yields false even after executing.
            return command is DeleteOptionCommand deleteCommand && deleteCommand.Successful;
        }
    }
}
