/*
 * Hands out command objects for an object store. GetInstance keeps one provider per store in a
 * static dictionary keyed by the store's hash code, and only GetInstance can create a provider
 * because the constructor is private. GetCommand<T> compares the requested interface type with a
 * fixed chain of known command interfaces. For the first match it builds a new command bound to
 * the given store, and a type with no match ends in an ArgumentException. The AtomsServices and
 * TransactionService dependencies that a few commands need are looked up lazily from the
 * provider's own store on first use and then kept in fields.
 */
using System;
using System.Collections.Generic;

using Syritia.ObjectStore;

using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;

using ICommandProvider = BelneVel.AtomsServices.Interfaces.ICommandProvider;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// CommandProvider.
    /// </summary>
    public class CommandProvider : LightWeightService, ICommandProvider
    {
        /// <summary>
        /// Holds all instances of the command provider that are represent specific object stores.
        /// Operation on these object stores should operate on one command provider
        /// </summary>
        private static Dictionary<int, CommandProvider> instanceCache;
        /// <summary>
        /// Filled by the AtomsServices getter on first access; stays null until then.
        /// </summary>
        private BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices;
        /// <summary>
        /// Filled by the TransactionService getter on first access, which in turn goes through
        /// AtomsServices.
        /// </summary>
        private ITransactionService transactionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandProvider" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        private CommandProvider(IObjectStore objectStore)
        {
            // This store backs the parameterless GetCommand overload and both service lookups,
            // whatever store is later passed to GetCommand<T>(IObjectStore).
            this.ObjectStore = objectStore;
        }

        /// <summary>
        /// Gets the atoms services.
        /// </summary>
        /// <value>The atoms services.</value>
        public BelneVel.AtomsServicesInterfaces.IAtomsServices AtomsServices
        {
            get
            {
                // The ?? assignment queries the store only while the field is null. If GetService
                // returns null, nothing is kept, and the next access asks the store again.
                return atomsServices ?? (atomsServices = ObjectStore.GetService<AtomsServicesInterfaces.IAtomsServices>());
            }
        }

        /// <summary>
        /// Gets the transaction service.
        /// </summary>
        /// <value>
        /// The transaction service.
        /// </value>
        public ITransactionService TransactionService
        {
            get
            {
                // Reading AtomsServices here triggers that lookup first if it has not happened
                // yet. The transaction service is then cached in the same way, so a null result is
                // requested again on the next access.
                return transactionService ?? (transactionService = AtomsServices.GetServiceSafe<ITransactionService>());
            }
        }

        /// <summary>
        /// Gets or sets the object store.
        /// </summary>
        /// <value>The object store.</value>
        private IObjectStore ObjectStore { get; set; }


        /// <summary>
        /// Gets the instance of the CommandProvider, that represents the giving object store .
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <returns>An instance of the CommandProvider.</returns>
        public static CommandProvider GetInstance(IObjectStore objectStore)
        {
            // The shared cache is created on the first GetInstance call rather than in a static
            // initializer.
            if (instanceCache == null)
            {
                instanceCache = new Dictionary<int, CommandProvider>();
            }

            // The key is the store's hash code, not the store object. For example, a store whose
            // hash code is 42 gets a provider created once, and any later call with an object
            // hashing to 42 returns that same provider. A null objectStore throws a
            // NullReferenceException here.
            var objectStoreHash = objectStore.GetHashCode();
            CommandProvider provider;
            // TryGetValue followed by Add creates at most one provider per key within a call
            // sequence, so repeated calls for one store share the same cached services.
            if (!instanceCache.TryGetValue(objectStoreHash, out provider))
            {
                provider = new CommandProvider(objectStore);
                instanceCache.Add(objectStoreHash, provider);
            }

            return provider;
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>An instance of the command.</returns>
        /// <exception cref="System.ArgumentException">If the command type is not supported.</exception>
        public T GetCommand<T>() where T : class, ICommand
        {
            // Uses the store this provider was created for, so the command and the provider's
            // services come from the same store.
            return GetCommand<T>(ObjectStore);
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <typeparam name="T"></typeparam>
        /// <returns>An instance of the command.</returns>
        /// <exception cref="System.ArgumentException">If the command type is not supported.</exception>
        public T GetCommand<T>(IObjectStore objectStore) where T : class, ICommand
        {
            // The match is exact type equality, so T must be the command interface itself. For
            // example, GetCommand<AddExternalFileCommand>() does not equal
            // typeof(IAddExternalFileCommand), falls through every check and ends in the
            // ArgumentException. Every successful call constructs a new command instance; commands
            // are not cached.
            if (typeof(IAddDeviceControllerToCellCommand) == typeof(T))
            {
                return new AddDeviceControllerToCellCommand(objectStore) as T;
            }

            if (typeof(IAddOnlineDeviceControllerToCellCommand) == typeof(T))
            {
                return new AddOnlineDeviceControllerToCellCommand(objectStore) as T;
            }

            if (typeof(ICreateNewSolutionCommand) == typeof(T))
            {
                return new CreateNewSolutionCommand(objectStore) as T;
            }

            if (typeof(IAddExternalFileCommand) == typeof(T))
            {
                // This constructor sets only the store, so Parent, Manifest and ArchiveFolderPath
                // start unset. The caller must supply them through the properties or an Execute
                // overload, because DoExecute throws InvalidOperationException when
                // ArchiveFolderPath is empty.
                return new AddExternalFileCommand(objectStore) as T;
            }

            if (typeof(IRemoveExternalFileCommand) == typeof(T))
            {
                return new RemoveExternalFileCommand(objectStore) as T;
            }

            if (typeof(IAddKinematicMachinesToControllerCommand) == typeof(T))
            {
                return new AddKinematicMachinesToControllerCommand(objectStore) as T;
            }

            if (typeof(IAddPhysicalObjectToCellCommand) == typeof(T))
            {
                return new AddPhysicalObjectToCellCommand(objectStore) as T;
            }

            if (typeof(IGetRepositoryForToolCommand) == typeof(T))
            {
                return new GetRepositoryForToolCommand(objectStore) as T;
            }

            if (typeof(IAddControllerToTeamCommand) == typeof(T))
            {
                return new AddControllerToTeamCommand(objectStore) as T;
            }

            if (typeof(IAddControllerToRobotsNetworkCommand) == typeof(T))
            {
                return new AddControllerToRobotsNetworkCommand(objectStore) as T;
            }

            if (typeof(IAddRobotsNetworkCommand) == typeof(T))
            {
                return new AddRobotsNetworkCommand(objectStore) as T;
            }

            if (typeof(IRemoveControllerFromTeamCommand) == typeof(T))
            {
                return new RemoveControllerFromTeamCommand(objectStore) as T;
            }

            if (typeof(IOpenSolutionCommand) == typeof(T))
            {
                return new OpenSolutionCommand(objectStore) as T;
            }

            if (typeof(IAddControllerComponentCommand) == typeof(T))
            {
                return new AddControllerComponentCommand(objectStore) as T;
            }

            if (typeof(IRemoveDeviceFromControllerCommand) == typeof(T))
            {
                return new RemoveDeviceFromControllerCommand(objectStore) as T;
            }

            if (typeof(IChangeControllerCommand) == typeof(T))
            {
                return new ChangeControllerCommand(objectStore) as T;
            }

            if (typeof(IDeleteControllerComponentCommand) == typeof(T))
            {
                return new DeleteControllerComponentCommand(objectStore) as T;
            }

            if (typeof(IDeleteDeviceControllerCommand) == typeof(T))
            {
                return new DeleteDeviceControllerCommand(objectStore) as T;
            }

            if (typeof(IAddActiveDeviceToControllerCommand) == typeof(T))
            {
                return new AddActiveDeviceToControllerCommand(objectStore) as T;
            }

            if (typeof(IDeleteKinematicMachineCommand) == typeof(T))
            {
                return new DeleteKinematicMachineCommand(objectStore) as T;
            }

            if (typeof(IAddRobRootCommand) == typeof(T))
            {
                return new AddRobRootCommand(objectStore) as T;
            }

            if (typeof(IRemoveRobRootCommand) == typeof(T))
            {
                return new RemoveRobRootCommand(objectStore) as T;
            }

            if (typeof(IDefineMotionMasterSlaveRelationCommand) == typeof(T))
            {
                return new DefineMotionMasterSlaveRelationCommand(objectStore) as T;
            }

            if (typeof(IDefineMotionRelationCommand) == typeof(T))
            {
                return new DefineMotionRelationCommand(objectStore) as T;
            }

            if (typeof(IRemoveMotionRelationCommand) == typeof(T))
            {
                return new RemoveMotionRelationCommand(objectStore) as T;
            }

            if (typeof(IRemoveMotionMasterCommand) == typeof(T))
            {
                return new RemoveMotionMasterCommand(objectStore) as T;
            }

            if (typeof(IAddOptionCommand) == typeof(T))
            {
                return new AddOptionCommand(objectStore) as T;
            }

            if (typeof(IRemovePhysicalObjectCommand) == typeof(T))
            {
                return new RemovePhysicalObjectCommand(objectStore) as T;
            }

            if (typeof(ICreateActiveDeviceCommand) == typeof(T))
            {
                return new CreateActiveDeviceCommand(objectStore) as T;
            }

            if (typeof(IAddTcpCommand) == typeof(T))
            {
                return new AddTcpCommand(objectStore) as T;
            }

            if (typeof(IAddTcpReferenceToMachineCommand) == typeof(T))
            {
                return new AddTcpReferenceToMachineCommand(objectStore) as T;
            }

            if (typeof(IDeleteGeometricTcpCommand) == typeof(T))
            {
                return new DeleteGeometricTcpCommand(objectStore) as T;
            }

            if (typeof(IAddGeometricFrameCommand) == typeof(T))
            {
                return new AddGeometricFrameCommand(objectStore) as T;
            }

            if (typeof(IAddFrameReferenceToMachineCommand) == typeof(T))
            {
                return new AddFrameReferenceToMachineCommand(objectStore) as T;
            }

            if (typeof(IDeleteGeometricFrameCommand) == typeof(T))
            {
                return new DeleteGeometricFrameCommand(objectStore) as T;
            }

            if (typeof(IAddDeviceControllerToCellAndTeamCommand) == typeof(T))
            {
                return new AddDeviceControllerToCellAndTeamCommand(objectStore) as T;
            }

            if (typeof(IAddRoboTeamCommand) == typeof(T))
            {
                return new AddRoboTeamCommand(objectStore) as T;
            }

            if (typeof(IAddSemaphoreCommand) == typeof(T))
            {
                return new AddSemaphoreCommand(objectStore) as T;
            }

            if (typeof(IRemoveRoboTeamCommand) == typeof(T))
            {
                return new RemoveRoboTeamCommand(objectStore) as T;
            }

            if (typeof(IRemoveRobotsNetworkCommand) == typeof(T))
            {
                // This branch and a few below pass the objectStore argument to their commands.
                return new RemoveRobotsNetworkCommand(objectStore) as T;
            }

            if (typeof(IAddKinematicMachineToControllerCommand) == typeof(T))
            {
                // AtomsServices is resolved from the provider's own store, not from the
                // objectStore argument, so it can belong to a different store than the command
                // does.
                return new AddKinematicMachineToControllerCommand(objectStore, AtomsServices) as T;
            }

            if (typeof(IAddLkBaseCommand) == typeof(T))
            {
                return new AddLkBaseCommand(objectStore) as T;
            }

            if (typeof(ISetDigitalInputsOutputsNumberToDeviceControllerCommand) == typeof(T))
            {
                return new SetDigitalInputsOutputsNumberToDeviceControllerCommand(objectStore) as T;
            }

            if (typeof(ISetDigitalInputsOutputsNumberToActiveDeviceCommand) == typeof(T))
            {
                return new SetDigitalInputsOutputsNumberToActiveDeviceCommand(objectStore) as T;
            }

            if (typeof(IAddBusstructureToActiveDeviceCommand) == typeof(T))
            {
                return new AddBusstructureToActiveDeviceCommand(objectStore) as T;
            }

            if (typeof(IAddActiveDeviceToCatalogCommand) == typeof(T))
            {
                return new AddActiveDeviceToCatalogCommand(objectStore) as T;
            }

            if (typeof(IRemoveSemaphoreReferencesCommand) == typeof(T))
            {
                return new RemoveSemaphoreReferencesCommand(objectStore) as T;
            }

            if (typeof(ILoadMissingCatalogsCommand) == typeof(T))
            {
                return new LoadMissingCatalogsCommand(objectStore) as T;
            }

            if (typeof(IConnectBaseToExternalOffsetDriverCommand) == typeof(T))
            {
                return new ConnectBaseToExternalOffsetDriverCommand(objectStore) as T;
            }

            if (typeof(IDeleteExternalOffsetDriverConnection) == typeof(T))
            {
                // TransactionService comes from the provider's own store through AtomsServices,
                // regardless of which store the command is built for.
                return new DeleteExternalOffsetDriverConnection(objectStore, TransactionService) as T;
            }

            if (typeof(IAddExternalOffsetDriver) == typeof(T))
            {
                return new AddExternalOffsetDriver(objectStore) as T;
            }

            if (typeof(IDeleteExternalOffsetDriver) == typeof(T))
            {
                // Gets the same TransactionService instance as the driver-connection deletion
                // above, because the value is cached per provider.
                return new DeleteExternalOffsetDriver(objectStore, TransactionService) as T;
            }

            if (typeof(IDeleteOptionCommand) == typeof(T))
            {
                return new DeleteOptionCommand(objectStore) as T;
            }

            if (typeof(ISetTimeMasterCommand) == typeof(T))
            {
                return new SetTimeMasterCommand(objectStore) as T;
            }

            // Reached only when T equals none of the interfaces checked above. Callers asking for
            // an unlisted command type get this exception rather than a null result.
            throw new ArgumentException("CommandNotFound");
        }
    }
}
