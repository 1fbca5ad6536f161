/*
 * Caches kLib distance calculators, one built from all detectors together and one per collision
 * detector, and rebuilds a calculator only when a settings string describing its detectors
 * changes. `GetSettingsString` builds that string. `CalculatorForAll` and `GetCalculator` compare
 * it with the string stored when the calculator was created, and ask the calculator service for a
 * new one when they differ. `Reset` empties both caches; it runs at construction and whenever the
 * application layout closes. The class is a shared MEF export, so every importer uses the same
 * instance and caches.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager
{
    [Export(typeof(IKLibDistanceCalculatorManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class KLibDistanceCalculatorManager : IKLibDistanceCalculatorManager
    {
        /// <summary>
        /// Variables
        /// </summary>
        private LANDALIA.klib.kdist.BaseDistanceCalculator _calculatorForAll;
        /// <summary>
        /// Each entry pairs a detector's calculator with the settings string it was built from, so
        /// staleness can be checked later.
        /// </summary>
        private IDictionary<TelveVo.Create3D.ICollisionDetector, (LANDALIA.klib.kdist.BaseDistanceCalculator Calculator, string Settings)> _calculators;
        private readonly TelveVo.UX.Shared.MenuCommands.CollisionDetection.IDetectorManager _detectorManager;
        /// <summary>
        /// Settings string of all detectors at the time `_calculatorForAll` was last built.
        /// </summary>
        private string _lastCalculatorForAllSettings;
        private readonly ISelectionVsWorldDetectorService _selectionVsWorldDetectorService;

        #region Constructor
        [ImportingConstructor]
        protected KLibDistanceCalculatorManager(
            [Import] IApplication application,
            [Import] TelveVo.UX.Shared.MenuCommands.CollisionDetection.IDetectorManager detectorManager,
            [Import] ISelectionVsWorldDetectorService selectionVsWorldDetectorService)
        {
            this._detectorManager = detectorManager;
            this._selectionVsWorldDetectorService = selectionVsWorldDetectorService;
            // Ties the cache lifetime to the layout, so calculators are not reused after it
            // closes.
            application.LayoutClosing += this.Application_LayoutClosing;
            this.Reset();
        }
        #endregion

        #region Methods

        public LANDALIA.klib.kdist.BaseDistanceCalculator CalculatorForAll
        {
            get
            {
                // Per-detector strings are appended in `AllDetectors` order, so a change to any
                // one detector, or to the order of the detectors, yields a different string.
                string settings = "";
                this._detectorManager.AllDetectors.ForEach(
                    new Action<TelveVo.Create3D.ICollisionDetector>(
                        x =>
                        {
                            settings += this.GetSettingsString(x);
                        }));
                // The null check covers the first call and the first call after `Reset`.
                if (this._calculatorForAll == null || settings != this._lastCalculatorForAllSettings)
                {
                    this._calculatorForAll = IoC.Get<IKLibDistanceCalculatorService>().CreateDistanceCalculators(this._detectorManager.AllDetectors);
                    this._lastCalculatorForAllSettings = settings;
                    return this._calculatorForAll;
                }
                return this._calculatorForAll;
            }
        }

        #region Public Methods

        public void Reset()
        {
            this._calculators = new Dictionary<TelveVo.Create3D.ICollisionDetector, (LANDALIA.klib.kdist.BaseDistanceCalculator Calculator, string Settings)>();
            this._calculatorForAll = null;
        }

        public LANDALIA.klib.kdist.BaseDistanceCalculator GetCalculator(TelveVo.Create3D.ICollisionDetector detector)
        {
            // A detector seen for the first time gets a calculator, stored together with its
            // current settings string.
            if (!this._calculators.ContainsKey(detector))
            {
                var calc = IoC.Get<IKLibDistanceCalculatorService>().CreateDistanceCalculator(detector);
                this._calculators.Add(detector, (calc, this.GetSettingsString(detector)));
                return calc;
            }

            var settingsString = this.GetSettingsString(detector);
            // A stored string that differs from the current one marks the calculator as stale, and
            // the entry is replaced.
            if (this._calculators[detector].Item2 != settingsString)
            {
                this._calculators[detector] = (IoC.Get<IKLibDistanceCalculatorService>().CreateDistanceCalculator(detector), settingsString);
                return this._calculators[detector].Item1;
            }

            return this._calculators[detector].Item1;        }

        #endregion

        #region Private Methods

        private void Application_LayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            this.Reset();
        }

        private string GetSettingsString(ICollisionDetector detector)
        {
            var settingsString = "";
            // The selection detector is described by the selected component's name; with no
            // selection the `?.` yields null, which `+=` appends as nothing.
            if (detector == this._detectorManager.SelectionDetector)
            {
                settingsString += this._selectionVsWorldDetectorService.GetSelectedSimComponent()?.Name;
            }
            else
            {
                // The node IDs of each list are joined with ";", and the two lists are appended
                // with no separator between them.
                settingsString += string.Join(";", detector.NodeListA.ToSimNodeCollisionList().Select(x => x.ToGNodeID()));
                settingsString += string.Join(";", detector.NodeListB.ToSimNodeCollisionList().Select(x => x.ToGNodeID()));
            }

            // Tolerance and both kLib flags are appended, so changing any of them forces a
            // rebuild.
            settingsString += detector.Tolerance.ToString();
            settingsString += detector.GetKLibSettings().CreateNodeByNode.ToString();
            settingsString += detector.GetKLibSettings().CreateInactive.ToString();

            return settingsString;
        }

        #endregion
        #endregion
    }
}
