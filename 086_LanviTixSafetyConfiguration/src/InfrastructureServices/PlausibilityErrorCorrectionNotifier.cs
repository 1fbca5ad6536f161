/*
 * Watches plausibility check results for every controller the device controller tracker reports,
 * and raises PlausibilityErrorResolved when a reported batch holds a result that is not
 * problematic, resolved or discarded. The constructor hooks the tracker's add, remove and update
 * events, then registers the controllers already known. Registering a controller looks up its
 * safety config data access and subscribes to that object's PlausibilityErrorsEvent. The
 * dictionary maps controller identifier to data access and is shared by registration, removal and
 * the reverse lookup that names the controller in the raised event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(IPlausibilityErrorCorrectionNotifier))]
    public sealed class PlausibilityErrorCorrectionNotifier : IPlausibilityErrorCorrectionNotifier
    {
        private readonly ISyritiaFrameworkDataAccess syritiaAccess;
        /// <summary>
        /// Entries are added together with the PlausibilityErrorsEvent subscription and removed
        /// together with the unsubscription.
        /// </summary>
        private readonly IDictionary<string, ISafetyConfigDataAccess> safetyConfigAccessDictionary;

        [ImportingConstructor]
        public PlausibilityErrorCorrectionNotifier(
            [Import] ISyritiaFrameworkDataAccess syritiaAccess,
            [Import] IDeviceControllerTracker controllerTracker)
        {
            this.syritiaAccess = syritiaAccess;
            safetyConfigAccessDictionary = new Dictionary<string, ISafetyConfigDataAccess>();
            controllerTracker.ControllerAdded += OnControllerAdded;
            controllerTracker.ControllerRemoved += OnControllerRemoved;
            controllerTracker.ControllerUpdated += OnControllerUpdated;
            // Registers controllers already present at construction time; controllers added later
            // come in through OnControllerAdded.
            foreach (var controllerDto in controllerTracker.GetDeviceControllerDtos())
            {
                AddControllerToObservation(controllerDto.Identifier);
            }
        }

        public event EventHandler<PlausibilityErrorResolvedEventArgs> PlausibilityErrorResolved;

        /// <summary>
        /// Registers only when a data access could be obtained; a controller whose lookup throws or
        /// returns null is left unobserved without any error.
        /// </summary>
        private void AddControllerToObservation(string controllerId)
        {
            if (TryGetSafetyConfigAccess(controllerId, out ISafetyConfigDataAccess dataAccess))
            {
                AddControllerToObservation(controllerId, dataAccess);
            }
        }

        private void AddControllerToObservation(string controllerId, ISafetyConfigDataAccess dataAccess)
        {
            // The indexer overwrites an existing entry for the same identifier instead of
            // throwing, as Add would.
            safetyConfigAccessDictionary[controllerId] = dataAccess;
            ((SafetyConfigBaseVMBase)dataAccess).PlausibilityErrorsEvent += OnPlausibilityError;
        }

        /// <summary>
        /// Reverse lookup from data access to controller identifier: returns null when the instance
        /// is not stored, and Single throws if the same instance is stored under more than one
        /// identifier.
        /// </summary>
        private string GetControllerId(ISafetyConfigDataAccess dataAccess)
        {
            if (safetyConfigAccessDictionary.Values.Contains(dataAccess))
            {
                return safetyConfigAccessDictionary
                    .Single(pair => pair.Value.Equals(dataAccess))
                    .Key;
            }

            return null;
        }

        private void OnControllerAdded(object sender, ControllerChangedEventArgs e)
        {
            // The controller is taken from the sender, not from the event args; events whose
            // sender is not a ControllerDto are ignored.
            if (!(sender is ControllerDto controllerDto))
            {
                return;
            }

            AddControllerToObservation(controllerDto.Identifier);
        }

        private void OnControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (!(sender is ControllerDto controllerDto))
            {
                return;
            }

            RemoveStoredSafetyConfigAccess(controllerDto.Identifier);
        }

        private void OnControllerUpdated(object sender, ControllerChangedEventArgs e)
        {
            if (!(sender is ControllerDto controllerDto))
            {
                return;
            }

            UpdateStoredSafetyConfigAccess(controllerDto.Identifier);
        }

        private void OnPlausibilityError(object sender, EventArgs<IList<IPlausibilityResult>> e)
        {
            var senderAsDataAccess = sender as ISafetyConfigDataAccess;

            if (senderAsDataAccess is null)
            {
                return;
            }

            // Can be null when the sender is not in the dictionary; the event below is still
            // raised with that null identifier.
            string controllerId = GetControllerId(senderAsDataAccess);

            // True if at least one result in the batch is in one of the three listed states; for
            // example, a batch with a single Resolved result among others raises the event, while
            // an empty batch never does.
            bool errorResolved = e.Value.Any(error =>
                error.State is PlausibilityState.IsNotProblematic ||
                error.State is PlausibilityState.Resolved ||
                error.State is PlausibilityState.Discarded);

            if (errorResolved)
            {
                // The data access that reported the results, not this notifier, is passed on as
                // the sender.
                PlausibilityErrorResolved?.Invoke(
                senderAsDataAccess,
                new PlausibilityErrorResolvedEventArgs(controllerId));
            }
        }

        private void RemoveStoredSafetyConfigAccess(string controllerId)
        {
            // Unknown identifiers are a no-op, so removing a controller that was never observed
            // does nothing.
            if (!safetyConfigAccessDictionary.TryGetValue(controllerId, out ISafetyConfigDataAccess dataAccess))
            {
                return;
            }
            safetyConfigAccessDictionary.Remove(controllerId);
            ((SafetyConfigBaseVMBase)dataAccess).PlausibilityErrorsEvent -= OnPlausibilityError;
        }

        private bool TryGetSafetyConfigAccess(string controllerIdentifier, out ISafetyConfigDataAccess dataAccess)
        {
            dataAccess = null;

            // Any exception from the lookup is caught and reported as false, as is a null result.
            try
            {
                dataAccess = syritiaAccess.GetSafetyConfigDataAccess(controllerIdentifier);
            }
            catch (Exception)
            {
                return false;
            }

            return !(dataAccess is null);
        }

        private void UpdateStoredSafetyConfigAccess(string controllerId)
        {
            // Removing first unsubscribes the old data access, so after an update only the freshly
            // fetched instance is observed; if the new lookup fails, the controller stays
            // unobserved.
            RemoveStoredSafetyConfigAccess(controllerId);

            if (!TryGetSafetyConfigAccess(controllerId, out ISafetyConfigDataAccess dataAccess))
            {
                return;
            }
            AddControllerToObservation(controllerId, dataAccess);
        }
    }
}
