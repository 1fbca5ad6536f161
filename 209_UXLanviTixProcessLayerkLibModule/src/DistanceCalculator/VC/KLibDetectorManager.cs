/*
 * Keeps a cached list of kLib wrappers in step with the detector manager's detectors. Each read of
 * AllDetectors wraps new detectors and drops wrappers whose detector is gone. Closing the layout
 * empties the cache.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.VC
{
    [Export(typeof(IKLibDetectorManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class KLibDetectorManager : IKLibDetectorManager
    {
        /// <summary>
        /// The wrappers persist between reads, so callers get the same wrapper instance for a
        /// detector across calls.
        /// </summary>
        private readonly List<IKLibCollisionDetector> _kLibDetectors;
        private readonly IDetectorManager _manager;

        [ImportingConstructor]
        protected KLibDetectorManager([Import] IApplication application, [Import] IDetectorManager manager)
        {
            _manager = manager;
            _kLibDetectors = new List<IKLibCollisionDetector>();
            application.LayoutClosing += Application_LayoutClosing;
        }

        public IList<IKLibCollisionDetector> AllDetectors
        {
            get
            {
                var vcDetectors = _manager.AllDetectors;
                var kLibCollisionDetectors = _kLibDetectors.Select(x => x.CollisionDetector).ToList();
                // Add new
                foreach (var detector in vcDetectors.Except(kLibCollisionDetectors))
                {
                    // A fresh wrapper is resolved from IoC for each detector not yet wrapped.
                    var kLibCollisionDetector = IoC.Get<IKLibCollisionDetector>();
                    kLibCollisionDetector.CollisionDetector = detector;
                    _kLibDetectors.Add(kLibCollisionDetector);
                }

                // Remove no longer existing
                foreach (var removedDetector in kLibCollisionDetectors.Except(vcDetectors).ToList())
                {
                    var detector = _kLibDetectors.First(x => x.CollisionDetector == removedDetector);
                    _kLibDetectors.Remove(detector);
                }

                // The live internal list is returned, not a copy, so changes made by a caller
                // alter the cache.
                return _kLibDetectors;
            }
        }

        private void Application_LayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            // The next read of AllDetectors rebuilds wrappers from whatever detectors the manager
            // then holds.
            _kLibDetectors.Clear();
        }
    }
}
