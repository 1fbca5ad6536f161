/*
 * Generates and imports machine data files for the external axes attached to a device controller,
 * working inside object-store transactions. Build first builds the cabinet control files, then
 * stops with an info message if no active robot exists; otherwise it derives the axis groups,
 * queues the file builders in a fixed order, checks plausibility over groups and builders, and
 * runs each builder, committing at the end or rolling back and rethrowing. ImportMada derives the
 * same axis groups and runs four importers in order, logging and rolling back on failure without
 * rethrowing. CreateModel must set the shared axis groups and check list before any builder or
 * importer is created.
 */
using System;
using System.Collections.Generic;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.AdditionalBuilders;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.FileBuilders;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;
using BelneVel.MadaConfig.CodeGeneration.Providers;
using BelneVel.MadaConfig.MadaImport;
using BelneVel.MadaConfig.MadaImport.FileImporter;
using BelneVel.MadaConfig.MadaImport.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration
{
    public class Krc4MadaBuilder
    {
        private readonly IDeviceController deviceController;
        private readonly Syritia.ObjectStore.IObjectStore objectStore;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Builders run first-in first-out, so the enqueue order in CreateCoreBuilders and
        /// AddOptionalBuilders is the build order.
        /// </summary>
        private readonly Queue<IFileBuilder> fileBuilders = new Queue<IFileBuilder>();
        /// <summary>
        /// Logger for build and import messages; the separate messageLogger, created on demand,
        /// receives the plausibility results.
        /// </summary>
        private readonly MessageLogger logger = new MessageLogger("General", "BelneVel.MadaConfig.Resources.CommonResources" );
        /// <summary>
        /// Drive channels of the current model, set by CreateModel and handed to every builder and
        /// importer.
        /// </summary>
        private List<DriveChannel> axisGroups;
        private IExternalFileProvider externalFileProvider;
        private KrcAxisBuilder krcAxisBuilder;
        private NextGenAxisBuilder nextGenAxisBuilder;
        private NextGenCtrlAddFctHandler nextGenCtrlAddFctHandler;
        private NextGenCtrlBuilder nextGenCtrlBuilder;
        private NextGenDriveTechBuilder nextGenDriveTechBuilder;
        /// <summary>
        /// Recreated by CreateModel; EnqueueFileBuilders adds to it, so builders can only be
        /// enqueued after CreateModel has run.
        /// </summary>
        private List<IPlausibilityCheckable> plausibilityCheckList;
        private IKinematicMachineInformationProvider robotInformationProvider;
        private ISequenceProvider<IKinematicNodeWrapper> sequenceProvider;
        private IMessageLogger messageLogger;
        private readonly IMeasurementChannelProviderFactory measurementChannelProviderFactory;

        public Krc4MadaBuilder( IDeviceController deviceController, IServiceProvider serviceProvider )
        {
            this.deviceController = deviceController;
            this.serviceProvider = serviceProvider;
            // Resolved once here; every transaction call in Build and ImportMada goes through this
            // store.
            this.objectStore = serviceProvider.GetService( typeof( Syritia.ObjectStore.IObjectStore ) ) as Syritia.ObjectStore.IObjectStore;
            this.measurementChannelProviderFactory = serviceProvider.GetService<IMeasurementChannelProviderFactory>();
        }

        /// <summary>
        /// Goes through GetExternalFileProvider, so first use creates the provider and caches it in
        /// the field.
        /// </summary>
        private IExternalFileProvider ExternalFileProvider
        {
            get { return this.GetExternalFileProvider(); }
        }
        private IMessageLogger MessageLogger
        {
            get { return this.messageLogger ?? ( this.messageLogger = new MessageLogger( "CodeGeneration", "BelneVel.MadaConfig.Resources.CommonResources" ) ); }
        }

        /// <summary>
        /// The cabinet control build runs before the robot check and outside the transaction, so it
        /// happens even when no robot exists. Inside the transaction the order matters: CreateModel
        /// sets axisGroups and the check list, the builders read both, and the plausibility check
        /// sees every queued builder before any of them writes.
        /// </summary>
        public void Build( IPlatformModel model )
        {
            this.robotInformationProvider = this.GetRobotInformationProvider();
            BuildCabCtrl( model );
            if( this.robotInformationProvider == null )
            {
                this.logger.AddInfo( "MadaGenCanceledNoRobot", this.deviceController.DisplayName );
                return;
            }
            //begin transaction
            var startedTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf( "Build machine data files for external axes." );
            try
            {
                // Builders left in the queue by an earlier run that threw are discarded here.
                this.fileBuilders.Clear();
                CreateModel();
                CreateCoreBuilders();
                AddOptionalBuilders();
                CheckPlausibility();
                // build mada files
                StartBuild(model);
                // now commit the transaction
                this.objectStore.CurrentTransactionDomain.CommitTransaction( startedTransaction );
            }
            catch( Exception )
            {
                // Any failure, including the CancelException from a failed plausibility check,
                // undoes the object-store changes of the build and is rethrown to the caller.
                this.objectStore.CurrentTransactionDomain.RollbackTransaction( startedTransaction );
                throw;
            }
        }

        /// <summary>
        /// Gets its file path provider and parameter provider from the service provider and runs
        /// the pre-build actions before Build on the same model.
        /// </summary>
        private void BuildCabCtrl( IPlatformModel model )
        {
            var factory = serviceProvider.GetService( typeof( IFilePathProviderFactory ) ) as IFilePathProviderFactory;
            var paramProviderFactory = serviceProvider.GetService<ICabCtrlParamProviderFactory>();
            var cabCtrlBuilder = new CabControlBuilder( ExternalFileProvider, paramProviderFactory.GetProvider( deviceController ), factory.GetFilePathProvider( FilePathProviderTypes.Default ) );
            cabCtrlBuilder.DoPreBuildActions( model );
            cabCtrlBuilder.Build( model );
        }

        // Import of mada files
        public void ImportMada(bool forceImport = false)
        {
            // The transaction starts before any importer runs, so a failure in a later importer
            // also undoes the writes of earlier ones.
            var startedTransaction = this.objectStore.CurrentTransactionDomain.StartTransactionIf( "Import machine data from external files." );
            var importers = new Queue<IMadaImporter>();
            this.robotInformationProvider = this.GetRobotInformationProvider();
            try
            {
                this.CreateModel();
                // create importers in proper order
                var nextGenCtrlImporter = new NextGenCtrlImporter( deviceController, serviceProvider, GetExternalFileProvider(), axisGroups );
                // Uses the field directly because the GetExternalFileProvider call on the previous
                // line has already filled it.
                var nextGenAxisImporter = new NextGenAxisImporter( deviceController, serviceProvider, this.externalFileProvider, axisGroups );
                // forceImport reaches only the machine data importer; the robot provider passed
                // here is null when no active robot exists.
                var machineDatImporter = new MachineDatImporter( deviceController, serviceProvider, this.robotInformationProvider, axisGroups ) { ForceImport = forceImport };
                var additionalFunctionsImporter = new AdditionalFunctionsImporter( deviceController, serviceProvider, GetExternalFileProvider(), axisGroups );
                importers.Enqueue( nextGenCtrlImporter );
                importers.Enqueue( nextGenAxisImporter );
                importers.Enqueue( machineDatImporter );
                importers.Enqueue( additionalFunctionsImporter );
                // Importers run in enqueue order, each doing its pre-import actions right before
                // its import.
                while( importers.Count > 0 )
                {
                    var importer = importers.Dequeue();
                    importer.DoPreImportActions();
                    importer.Import();
                }
                this.objectStore.CurrentTransactionDomain.CommitTransaction( startedTransaction );
                this.logger.AddInfo( "MadaImportSuccessfull", this.deviceController.DisplayName );
            }
            catch( MadaConfigImportException ex )
            {
                // An import exception carries its own message key and arguments, which are logged;
                // any other exception gets the generic failure message. Both roll back and neither
                // is rethrown, so callers learn nothing of the failure from an exception.
                DebugLogger.WriteError( ex );
                this.logger.AddError( ex.MessageKey, ex.Arguments );
                this.objectStore.CurrentTransactionDomain.RollbackTransaction( startedTransaction );
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                this.logger.AddError("MadaImportFailed");
                this.objectStore.CurrentTransactionDomain.RollbackTransaction( startedTransaction );
            }
        }
        /// <summary>
        /// Passes the reset flag on together with the parameter provider factory and the code
        /// generation logger that the sequence uses for its wrappers.
        /// </summary>
        private ISequenceProvider<IKinematicNodeWrapper> GetSequenceProvider( bool reset )
        {
            return ExternalAxisSequenceProvider.GetInstance( reset, serviceProvider.GetService( typeof( IMadaParameterProviderFactory ) ) as IMadaParameterProviderFactory, this.MessageLogger );
        }

        private IExternalFileProvider GetExternalFileProvider()
        {
            return this.externalFileProvider ?? ( this.externalFileProvider = new LandaliaNgExternalFileProvider { DeviceController = deviceController, ObjectStore = objectStore } );
        }

        /// <summary>
        /// Returns a robot axes provider for the first active device that is a kinematic machine of
        /// robot type, or null when there is none; Build and ImportMada both call it anew.
        /// </summary>
        private IKinematicMachineInformationProvider GetRobotInformationProvider()
        {
            foreach( var device in deviceController.ActiveDevices )
            {
                if( device is IKinematicMachine )
                {
                    var kinematicMachine = device as IKinematicMachine;
                    if( kinematicMachine.KinematikType == KinematicTypeEnum.Robot )
                    {
                        var provider = new SimpleRobotAxesCountProvider();
                        provider.SetKinematicMachine( kinematicMachine );
                        return provider;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The servo gun builder is queued after all core builders, so it builds last.
        /// </summary>
        private void AddOptionalBuilders()
        {
            var servoGunDatBuilder = new ServoGunDatFileBuilder( deviceController, serviceProvider, axisGroups );
            EnqueueFileBuilders( servoGunDatBuilder );
        }
        /// <summary>
        /// Drains the queue, so it is empty after a full run; each builder gets its pre-build
        /// actions before its build.
        /// </summary>
        private void StartBuild( IPlatformModel model )
        {
            while( fileBuilders.Count > 0 )
            {
                var builder = fileBuilders.Dequeue();
                builder.DoPreBuildActions( model );
                builder.Build( model );
            }
        }
        private void CreateCoreBuilders()
        {
            var simpleChannelProvider = new SimpleChannelProvider();
            // The ExternalFileProvider property is read first so the field is filled before the
            // following builders read it directly.
            krcAxisBuilder = new KrcAxisBuilder( deviceController, serviceProvider, ExternalFileProvider, axisGroups, measurementChannelProviderFactory );
            nextGenDriveTechBuilder = new NextGenDriveTechBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups );
            nextGenAxisBuilder = new NextGenAxisBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups );
            nextGenCtrlBuilder = new NextGenCtrlBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups );
            nextGenCtrlAddFctHandler = new NextGenCtrlAddFctHandler( deviceController, serviceProvider, this.externalFileProvider, axisGroups );
            var cfCoreBuilder = new CfCoreBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups, this.robotInformationProvider, simpleChannelProvider );
            var machineDatFileBuilder = new MachineDatFileBuilder( deviceController, serviceProvider, axisGroups, this.robotInformationProvider );
            // The two SimuAxesBuilder instances differ only in the last flag, and both are queued.
            var simuAxesBuilder = new SimuAxesBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups, false );
            var simuAxesBuilderInst = new SimuAxesBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups, true );
            var simuAxisBuilder = new SimuAxisBuilder( deviceController, serviceProvider, this.externalFileProvider, axisGroups );
            var eaWaggonDriverBuilder = new EaWaggonDriverBuilder( this.robotInformationProvider, axisGroups, serviceProvider );
            var cfCoreWaggonDriverBuilder = new CfCoreWaggonDriverBuilder( this.robotInformationProvider, axisGroups, serviceProvider );
            var modulesSimuBuilder = new ModulesSimuBuilder( deviceController, this.externalFileProvider, serviceProvider, axisGroups );

            EnqueueFileBuilders( krcAxisBuilder );
            EnqueueFileBuilders( nextGenDriveTechBuilder );
            EnqueueFileBuilders( nextGenAxisBuilder );
            EnqueueFileBuilders( nextGenCtrlBuilder );
            EnqueueFileBuilders( nextGenCtrlAddFctHandler );
            EnqueueFileBuilders( cfCoreBuilder );
            EnqueueFileBuilders( machineDatFileBuilder );
            EnqueueFileBuilders( simuAxesBuilder );
            EnqueueFileBuilders( simuAxesBuilderInst );
            EnqueueFileBuilders( simuAxisBuilder );
            EnqueueFileBuilders( eaWaggonDriverBuilder );
            EnqueueFileBuilders( cfCoreWaggonDriverBuilder );
            EnqueueFileBuilders( modulesSimuBuilder );
        }

        /// <summary>
        /// An object may go to the build queue, the check list, both, or neither, depending on the
        /// interfaces it implements.
        /// </summary>
        private void EnqueueFileBuilders( object fileBuilder )
        {
            if( fileBuilder is IFileBuilder )
            {
                fileBuilders.Enqueue( fileBuilder as IFileBuilder );
            }
            if( fileBuilder is IPlausibilityCheckable )
            {
                plausibilityCheckList.Add( fileBuilder as IPlausibilityCheckable );
            }
        }

        /// <summary>
        /// An exception from the checker is treated as an unresolved error. When errors remain, the
        /// abort is logged and CancelException is thrown, which Build catches to roll back before
        /// rethrowing.
        /// </summary>
        private void CheckPlausibility()
        {
            IPlausibilityCheckResult result;
            try
            {
                result = PlausibilityChecker.CheckPlausibility<PlausibilityCheckResult>( plausibilityCheckList );
            }
            catch(Exception )
            {
                result = new PlausibilityCheckResult { HasUnresolvedErrors = true}; 
            }
            result.WriteLog( this.messageLogger );
            if(result.HasUnresolvedErrors)
            {
                logger.AddError( MadaConfigErrors.CodeGenerationAborted.ToString() );
                throw new CancelException();
            }
        }

        /// <summary>
        /// Resets the sequence provider, feeds it the external nodes and turns the sorted sequence
        /// into axis groups; any result other than an ExternalAxisSequence aborts with
        /// AxisSequenceError. Every drive channel goes on a fresh check list so groups are checked
        /// together with the builders.
        /// </summary>
        private void CreateModel()
        {
            this.sequenceProvider = GetSequenceProvider( true );
            this.sequenceProvider.UnsortedSequence = GetExternalKinematicNodes();
            var sequence = this.sequenceProvider.GetSequence() as ExternalAxisSequence;
            if(sequence == null)
            {
                logger.AddError("AxisSequenceError");
                throw new InvalidOperationException( "AxisSequenceError" );
            }
            this.axisGroups = sequence.GetAxisGroups();
            this.plausibilityCheckList = new List<IPlausibilityCheckable>();
            foreach( var group in axisGroups )
            {
                this.plausibilityCheckList.Add( group );
            }
        }

        /// <summary>
        /// Yields lazily, so devices are read only when the sequence provider enumerates.
        /// InternalAxisIndex restarts at 1 for each external machine, e.g. machines with two and
        /// three nodes give 1, 2, 1, 2, 3.
        /// </summary>
        private IEnumerable<IKinematicNodeWrapper> GetExternalKinematicNodes()
        {
            foreach( var device in deviceController.ActiveDevices )
            {
                if( device is IKinematicMachine && ( device as IKinematicMachine ).KinematikType == KinematicTypeEnum.External )
                {
                    var extKinematicMachine = device as IKinematicMachine;
                    int internalIndex = 1;
                    foreach( var kinamaticNode in extKinematicMachine.KinematicNodes )
                    {
                        yield return new KinematicNodeWrapper { KinematicNode = kinamaticNode, InternalAxisIndex = internalIndex++ };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries a resource message key, which is also the exception message, and its format
    /// arguments for the log.
    /// </summary>
    public class MadaConfigImportException : Exception
    {
        public MadaConfigImportException( string message, params object[] args ) : base( message )
        {
            MessageKey = message;
            Arguments = args;
        }
        public string MessageKey { get; set; }
        public object[] Arguments { get; set; }
    }
}
