/*
 * Watches the features of option package assignments and, when a feature comes into use and no
 * matching option is on the active device controller, adds the option package of the
 * highest-priority suitable assignment. The constructor resolves the UI framework, command
 * provider and object store from the service provider, reads the installed option descriptions
 * from the solution catalogs, stores the assignments as a prioritized query and subscribes to each
 * feature's IsInUseChanged event. When a feature changes, the handler removes options belonging to
 * assignments whose features the chosen one covers, then adds the chosen option, either from the
 * installed catalog or as a reference by name and version. Dispose disposes the assignments and
 * removes the subscriptions.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.FeatureAccess;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.BrisaLio.OptionPackages.FeaturesAccess.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.BrisaLio.OptionPackages.FeaturesAccess
{
    public class LimitedAccessFeaturesController : IDisposable
    {
        private readonly AddOptionCommandDefaultBehavior addCommandBehavior;
        private readonly IAddOptionCommand addOptionCommand;
        private readonly IDeleteOptionCommand deleteOptionCommand;
        private readonly IDeviceControllerContext deviceControllerContext;
        /// <summary>
        /// Holds the deferred query returned by Prioritize, so each enumeration sorts again using
        /// the features' current IsInUse values.
        /// </summary>
        private readonly IEnumerable<OptionPackageFeaturesAssignment> featuresAssignments;
        /// <summary>
        /// Deferred query over the solution catalogs, read again each time it is searched.
        /// </summary>
        private readonly IEnumerable<IOptionDescription> installedOptionDescriptions;

        public LimitedAccessFeaturesController(IServiceProvider serviceProvider, IEnumerable<OptionPackageFeaturesAssignment> featuresAssignments)
        {
            var uiFramework2 = (IUIFramework2)serviceProvider.GetService(typeof(IUIFramework2));
            this.deviceControllerContext = DeviceControllerContext.GetContext(uiFramework2);
            
            var commandProvider = (ICommandProvider)serviceProvider.GetService(typeof(ICommandProvider));
            this.addOptionCommand = commandProvider.GetCommand<IAddOptionCommand>();
            this.deleteOptionCommand = commandProvider.GetCommand<IDeleteOptionCommand>();

            var objectStore = (IObjectStore)serviceProvider.GetService(typeof(IObjectStore));
            this.addCommandBehavior = new AddOptionCommandDefaultBehavior(objectStore);
            // This must run before Prioritize, which ranks assignments by whether their option is
            // installed.
            this.installedOptionDescriptions = GetInstalledOptionDescriptions(objectStore);

            this.featuresAssignments = featuresAssignments.Prioritize(this.installedOptionDescriptions);

            // Subscribing comes last so that no handler runs before the fields are set.
            SubscribeToFeaturesChanges();
        }

        /// <summary>
        /// Read afresh on each access, so it follows changes of the active controller.
        /// </summary>
        private IDeviceController ActiveDeviceController => this.deviceControllerContext.ActiveDeviceController;

        public void Dispose()
        {
            foreach (OptionPackageFeaturesAssignment featuresAssignment in this.featuresAssignments)
            {
                featuresAssignment.Dispose();
                // Dispose is called on the assignment before its features are unsubscribed, and
                // the features are then read from that assignment.
                foreach (var feature in featuresAssignment.AssignedFeatures)
                {
                    feature.IsInUseChanged -= OnFeatureIsInUseChanged;
                }
            }
        }

        private void AddInstalledOption(IOptionDescription optionDescription)
        {
            var activeDeviceController = this.deviceControllerContext.ActiveDeviceController;
            this.addOptionCommand.Execute(activeDeviceController, optionDescription, this.addCommandBehavior);
        }

        private void AddOption(OptionData optionData)
        {
            var identifier = optionData.Name;
            var optionMinVersion = optionData.Version.ToSystemVersion();

            // Prefers an installed catalog description; if none has the same identifier and at
            // least the required version, only a reference by identifier and version is added.
            IOptionDescription installedOptionDescription = GetInstalledOptionDescription(identifier, optionMinVersion);

            if (installedOptionDescription != null)
            {
                AddInstalledOption(installedOptionDescription);
            }
            else
            {
                AddOptionReference(identifier, optionMinVersion);
            }
        }

        private void AddOptionReference(string identifier, Version version)
        {
            // The identifier is passed both as the option identifier and as the last argument.
            this.addOptionCommand.Execute(this.deviceControllerContext.ActiveDeviceController, identifier, version, identifier);
        }

        private void DeleteOption(IOptionDescription optionDescription)
        {
            this.deleteOptionCommand.Execute(optionDescription);
        }

        private IEnumerable<IOptionDescription> GetAvailableOptionDescriptions(LimitedAccessFeature limitedAccessFeature)
        {
            var compatibleOptionsData = GetCompatibleOptionsData(limitedAccessFeature);
            return GetAvailableOptionDescriptions(compatibleOptionsData);
        }

        private IEnumerable<IOptionDescription> GetAvailableOptionDescriptions(IEnumerable<OptionData> compatibleOptionsData)
        {
            // A controller option counts as available when an assignment for that feature names
            // the same identifier with a version no higher than the option's MinVersion; for
            // example, required 1.2 accepts an option at 1.5 but not one at 1.0.
            return this.ActiveDeviceController.Options
                .Where(co => compatibleOptionsData.ContainsOptionData(co.Identifier, maxVersion: co.MinVersion));
        }

        private IEnumerable<OptionData> GetCompatibleOptionsData(LimitedAccessFeature limitedAccessFeature)
        {
            return this.featuresAssignments
                .GetContainingItems(limitedAccessFeature)
                .Select(ar => ar.OptionData);
        }

        private IOptionDescription GetInstalledOptionDescription(string identifier, Version version)
        {
            // For identifiers with the Profinet prefix, a required 2.1 accepts an installed 2.4
            // but rejects 3.0; other options accept 3.0 as well.
            if (identifier.StartsWith(ProfinetInformationService.ProfinetOptionPackageNameFilter, StringComparison.InvariantCultureIgnoreCase))
            {
                return this.installedOptionDescriptions.FirstOrDefault(od => od.Identifier == identifier 
                                                                              && od.MinVersion >= version
                                                                              && od.MinVersion.Major == version.Major); // Profinet types are non compatible between majors.
            }
            return this.installedOptionDescriptions.FirstOrDefault(od => od.Identifier == identifier && od.MinVersion >= version);
        }

        private IEnumerable<IOptionDescription> GetInstalledOptionDescriptions(IObjectStore objectStore)
        {
            // Each catalog value is cast to IComposite, and its "Option" entry is kept only if it
            // is an IOptionDescription.
            return (from v in objectStore.Solution.Catalogs.Values
                select ((IComposite) v)["Option"]).OfType<IOptionDescription>();
        }

        private OptionPackageFeaturesAssignment GetSuitableFeaturesAssignment(LimitedAccessFeature projectFeature)
        {
            var deviceController = this.ActiveDeviceController;
            // Because the assignments are already in priority order, the first one that fits the
            // controller's firmware and contains the feature is chosen; null when none fits.
            return this.featuresAssignments
                .FilterByControllerVersion(deviceController.GetFirmwareVersion())
                .GetContainingItems(projectFeature)
                .FirstOrDefault();
        }

        private void OnFeatureIsInUseChanged(object sender, EventArgs eventArgs)
        {
            var feature = (LimitedAccessFeature)sender;
            
            // With no active controller, nothing can be added or removed, so the change is
            // ignored.
            if(this.ActiveDeviceController == null)
            {
                return;
            }

            // Only a change to in use triggers work; a feature going out of use or already covered
            // by an option on the controller leaves the options untouched.
            if (feature.IsInUse == true && 
                !RequiredOptionDescriptionIsAvailable(feature))
            {
                OptionPackageFeaturesAssignment featuresAssignment = GetSuitableFeaturesAssignment(feature);
                if (featuresAssignment != null)
                {
                    // Options of covered assignments are removed before the new option is added,
                    // so the controller does not keep both.
                    RemoveObsoleteOptions(featuresAssignment);
                    AddOption(featuresAssignment.OptionData);
                }
            }
        }

        private void RemoveObsoleteOptions(OptionPackageFeaturesAssignment featuresAssignment)
        {
            // These are the other assignments whose features are all in the chosen one, so the
            // chosen option makes their options unnecessary.
            var obsoleteFeatures = this.featuresAssignments.GetOverlaidItems(featuresAssignment);
            var installedOptionDescriptions = GetAvailableOptionDescriptions(obsoleteFeatures.Select(fa => fa.OptionData));
            // Deletes every controller option that satisfies any of those assignments under the
            // same version rule used to detect availability.
            foreach (IOptionDescription obsoleteOptionDescription in installedOptionDescriptions)
            {
                DeleteOption(obsoleteOptionDescription);
            }
        }

        private bool RequiredOptionDescriptionIsAvailable(LimitedAccessFeature limitedAccessFeature)
        {
            IEnumerable<IOptionDescription> availableOptionDescriptions = GetAvailableOptionDescriptions(limitedAccessFeature);
            return availableOptionDescriptions.Any();
        }

        private void SubscribeToFeaturesChanges()
        {
            // Each feature of every assignment gets the same handler; Dispose removes these
            // subscriptions.
            foreach (var feature in this.featuresAssignments.SelectMany(fa => fa.AssignedFeatures))
            {
                feature.IsInUseChanged += OnFeatureIsInUseChanged;
            }
        }
    }
}
