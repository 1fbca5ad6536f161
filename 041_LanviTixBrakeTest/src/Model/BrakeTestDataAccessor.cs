/*
 * Loads one robot controller's brake test settings from its property tree and keeps each setting
 * as an edited value and an applied value. It writes the applied values back through an object
 * store transaction. The constructor resolves services, builds one adapter per active device,
 * creates the properties and computes the applied checksum, and only then subscribes to changes.
 * From then on, edits recompute the current checksum and refresh both commands. Activate copies
 * edited values to applied ones and saves them, while Reset copies applied values back without
 * saving. The remaining cycle time is read from the controller only while the first online
 * connection is in live simulation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.BrakeTest.Commands;
using LanviTix.BrakeTest.Extensions;
using LanviTix.BrakeTest.Interfaces;
using LanviTix.BrakeTest.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.Simulation;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows;
using BelneVel.Krl2.Interfaces;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Atoms;
using BelneVel.KrlController.Core.Memory;
using LanviTix.Programming.Online.KrlController;
using TelveVo.UX.Shared;

namespace LanviTix.BrakeTest.Model
{
    public class BrakeTestDataAccessor : NotifyPropertyChanged, IBrakeTestDataAccessor
    {
        private ISyritiaComponentFramework ComponentFramework { get; }
        private IAtomsServices AtomsServices { get; }
        private IMadaServicesFactory MadaServicesFactory { get; }

        private IDeviceController DeviceController { get; }

        private IObjectStore ObjectStore { get; }

        private IChecksumCalculator ChecksumCalculator { get; }

        private IEnvironmentContext EnvironmentContext { get; }

        private IProgrammingEnvironment ProgrammingEnvironment { get; }

        private IOnlineConnectionHandler OnlineConnectionHandler { get; }

        private ILogger Logger { get; }

        public IEnumerable<IKinematicMachineAdapter> KinematicMachineAdapters { get; set; }

        public IBrakeTestProperty<double> CycleTime { get; set; }

        public IBrakeTestProperty<bool> IsForceBrakeTestActive { get; set; }

        public IBrakeTestProperty<string> Checksum { get; set; }

        public IBrakeTestProperty<string> RemainingCycleTime { get; set; }

        /// <summary>
        /// True while the checksum of the edited values differs from the applied checksum; the two
        /// strings are compared by value.
        /// </summary>
        public bool IsCheckSumChanged => Checksum.Active != Checksum.Current;

        public IBrakeTestSettingsCommand ActivateBrakeTestSettingsCommand { get; }

        public IBrakeTestSettingsCommand ResetBrakeTestSettingsCommand { get; }

        public BrakeTestDataAccessor(string controllerId)
        {
            ComponentFramework = IoC.Get<ISyritiaComponentFramework>();
            ProgrammingEnvironment = IoC.Get<IProgrammingEnvironment>();
            // Only the first registered connection is watched; if there is none, this is null, no
            // state event is subscribed and the remaining time stays Unknown.
            OnlineConnectionHandler =  IoC.Get<IOnlineConnectionManager>().Connections.FirstOrDefault();

            AtomsServices = ComponentFramework.GetService(typeof(IAtomsServices)) as IAtomsServices;

            MadaServicesFactory = (IMadaServicesFactory)ComponentFramework.GetService(typeof(IMadaServicesFactory));

            // Single throws when no controller, or more than one, has this identifier, so
            // construction fails for an unknown id.
            DeviceController = AtomsServices.TheCell.DeviceControllers.Single(deviceController => deviceController.Identifier == controllerId);

            ObjectStore = ComponentFramework.GetService(typeof(IObjectStore)) as IObjectStore;

            ChecksumCalculator = ComponentFramework.GetService(typeof(IChecksumCalculator)) as IChecksumCalculator;

            EnvironmentContext = MadaServicesFactory.GetEnvironmentContext(DeviceController);
            
            Logger = LoggerFactory.GetLogger<BrakeTestDataAccessor>(); 

            KinematicMachineAdapters = DeviceController.ActiveDevices
                .Select(activeDevice => new KinematicMachineAdapter(activeDevice as IKinematicMachine)).ToList();

            // A stored cycle time of exactly 0 is treated as unset and replaced by 46; any other
            // value, such as 12.5, is used as read.
            CycleTime = new BrakeTestProperty<double>(DeviceController.PropertiesRoot.GetValue<double>("BrakeTestSettings/TestCycleTime").Equals(0) ? 46 : DeviceController.PropertiesRoot.GetValue<double>("BrakeTestSettings/TestCycleTime"));
            IsForceBrakeTestActive = new BrakeTestProperty<bool>(DeviceController.PropertiesRoot.GetValue<bool>("BrakeTestSettings/BrakeTestEnabled"));
            // Built after the force flag and the cycle time because the calculator reads them;
            // Active and Current start equal, so IsCheckSumChanged starts false.
            Checksum = new BrakeTestProperty<string>(ChecksumCalculator.CalculateActiveBrakeTestChecksum(KinematicMachineAdapters, IsForceBrakeTestActive, CycleTime, EnvironmentContext));
            RemainingCycleTime = new BrakeTestProperty<string>(Resources.Unknown);

            SetRemainingCycleTime();

            ActivateBrakeTestSettingsCommand = new BrakeTestSettingsCommand(Activate);
            ResetBrakeTestSettingsCommand = new BrakeTestSettingsCommand(Reset);

            if (OnlineConnectionHandler != null)
            {
                OnlineConnectionHandler.StateChanged += OnlineConnectionHandlerOnStateChanged;
            }

            // Handlers are attached only after every property holds its initial value, so
            // construction triggers no recompute. The handler ignores which property changed, so
            // an Active change made by Activate or Reset also reruns it.
            IsForceBrakeTestActive.PropertyChanged += PropertyChangedEventHandler;

            CycleTime.PropertyChanged += PropertyChangedEventHandler;

            KinematicMachineAdapters.ForEach(kinematicMachineAdapter => kinematicMachineAdapter.KinematicNodeAdapters.ForEach(kinematicNodeAdapter => kinematicNodeAdapter.PropertyChanged += PropertyChangedEventHandler)) ;

            // Writes the loaded values straight back, so a defaulted cycle time of 46 is persisted
            // as soon as an accessor is built.
            SaveActiveBrakeTestPropertiesToObjectStore();
        }

        /// <summary>
        /// Recomputes the current checksum from the edited values, then raises IsCheckSumChanged
        /// and both commands' CanExecuteChanged so bound controls re-query their state.
        /// </summary>
        private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            Checksum.Current = ChecksumCalculator.CalculateCurrentBrakeTestChecksum(KinematicMachineAdapters, IsForceBrakeTestActive, CycleTime, EnvironmentContext);
            FirePropertyChanged(nameof(IsCheckSumChanged));
            ActivateBrakeTestSettingsCommand.RaiseCanExecuteChanged();
            ResetBrakeTestSettingsCommand.RaiseCanExecuteChanged();
        }

        private void OnlineConnectionHandlerOnStateChanged(object sender, OnlineConnectionStateChangedEventArgs e)
        {
            SetRemainingCycleTime();
        }

        /// <summary>
        /// The order matters: the save writes Active values, so these must first be copied from
        /// Current.
        /// </summary>
        private void Activate()
        {
            ActivateBrakeTestProperties();
            SaveActiveBrakeTestPropertiesToObjectStore();
        }

        /// <summary>
        /// Nothing is saved here, because this class writes the store only from Active values and
        /// Reset leaves them unchanged.
        /// </summary>
        private void Reset()
        {
            ResetBrakeTestProperties();
        }

        private void ActivateBrakeTestProperties()
        {
            // The checksum is applied first; each later Activate fires the property handler, which
            // recomputes the current checksum.
            Checksum.Activate();
            IsForceBrakeTestActive.Activate();
            CycleTime.Activate();

            KinematicMachineAdapters.ForEach(kinematicMachineAdapter => kinematicMachineAdapter.KinematicNodeAdapters.ForEach(kinematicNodeAdapter => kinematicNodeAdapter.IsBrakeTestEnabled.Activate()));
        }

        private void ResetBrakeTestProperties()
        {
            Checksum.Reset();
            IsForceBrakeTestActive.Reset();
            CycleTime.Reset();

            KinematicMachineAdapters.ForEach(kinematicMachineAdapter => kinematicMachineAdapter.KinematicNodeAdapters.ForEach(kinematicNodeAdapter => kinematicNodeAdapter.IsBrakeTestEnabled.Reset()));
        }

        private void SaveActiveBrakeTestPropertiesToObjectStore()
        {
            using (var osTrans = new OsTrans(ObjectStore, "SaveBrakeTestSettings"))
            {
                try
                {
                    SetIsForceBrakeTestActiveInObjectStore();
                    SetCycleTimeInObjectStore();
                    SetIsBrakeTestEnabledOnKinematicNodesInObjectStore();

                    // EndUpdate is reached only when all three writes succeed; on an exception the
                    // message is logged and rethrown, and the using block disposes the transaction
                    // either way.
                    osTrans.EndUpdate();
                }
                catch (Exception e)
                {
                    Logger.Error(Resources.BrakeTestSaveError, e.Message);
                    throw;
                }
            }
        }

        private void SetIsForceBrakeTestActiveInObjectStore()
        {
            DeviceController.PropertiesRoot.SetValue("BrakeTestSettings/BrakeTestEnabled", IsForceBrakeTestActive.Active);
        }

        private void SetCycleTimeInObjectStore()
        {
            DeviceController.PropertiesRoot.SetValue("BrakeTestSettings/TestCycleTime", CycleTime.Active);
        }

        private void SetIsBrakeTestEnabledOnKinematicNodesInObjectStore()
        {
            // Each node of each machine gets its own applied flag, written under that node's
            // property tree.
            KinematicMachineAdapters.SelectMany(kinematicMachineAdapter => kinematicMachineAdapter.KinematicNodeAdapters).ForEach(kinematicNodeAdapter => kinematicNodeAdapter.KinematicNode.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", kinematicNodeAdapter.IsBrakeTestEnabled.Active));
        }

        private void SetRemainingCycleTime()
        {
            // Every state other than live simulation shows Unknown, even if a connection exists.
            if (OnlineConnectionHandler is null || !OnlineConnectionHandler.State.Equals(OnlineConnectionState.ConnectedToLiveSimulation))
            {
                RemainingCycleTime.Current = Resources.Unknown;
            }
            else
            {
                // Matches the exact runtime type, so a subclass does not qualify; First throws if
                // no such factory is registered.
                var simulationControllerFactory = IoC.GetAll<ISimulationControllerFactory>().AsEnumerable().First(simControllerFactory => simControllerFactory.GetType() == typeof(OnlineSimulationControllerFactory));

                var krlController = simulationControllerFactory.GetController(ProgrammingEnvironment.ActiveKrlExecutor).KrlController;

                var remainingCycleTimeHours = krlController.Variables.GetVariable(new VariableIdentifier("=GET_BRAKETEST_TIME(#BT_REMAINING_CYCLE_TIME)")).GetValue<double>();

                // The value is taken as hours. For example, 26.5 gives a TotalHours of 26 after
                // truncation and a minutes part of 30, shown as "26:30"; hours under 10 are
                // zero-padded, as in "03:05".
                var time = System.TimeSpan.FromHours(remainingCycleTimeHours);
                RemainingCycleTime.Current = ((int)time.TotalHours).ToString("00") + ":" + time.ToString("mm");
            }

            // Applied in both branches, so Active and Current of the remaining time never
            // disagree.
            RemainingCycleTime.Activate();
        }
    }
}
