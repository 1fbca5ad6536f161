/*
 * A caller sets UnsortedSequence and then calls GetSequence. The first call stamps each wrapper's
 * AxisId from its joint's drive id, adds the wrappers to an ExternalAxisSequence in ascending
 * AxisId order, and caches that sequence until Reset. GetInstance keeps one provider per process
 * and builds a new one whenever reset is set.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration
{
    /// <summary>
    /// Orders the external kinematic nodes by their drive channel (the joint's drive id) into one shared sequence.
    /// </summary>
    public class ExternalAxisSequenceProvider : ISequenceProvider<IKinematicNodeWrapper>
    {
        /// <summary>
        /// Shared by all callers. A GetInstance call with reset set replaces it, and the cached
        /// sequence goes with it.
        /// </summary>
        private static ExternalAxisSequenceProvider instance;

        private readonly IMadaParameterProviderFactory madaParameterProviderFactory;

        private readonly IMessageLogger logger;

        /// <summary>
        /// Null means GetSequence must rebuild the sequence. Assigning UnsortedSequence after the
        /// first build changes nothing until Reset.
        /// </summary>
        private ExternalAxisSequence sequence;

        private ExternalAxisSequenceProvider(IMadaParameterProviderFactory madaParameterProviderFactory, IMessageLogger logger)
        {
            this.madaParameterProviderFactory = madaParameterProviderFactory;
            this.logger = logger;
        }

        public IEnumerable<IKinematicNodeWrapper> UnsortedSequence { get; set; }

        /// <summary>
        /// The shared provider; reset gives a new one so nothing of an earlier run is kept.
        /// </summary>
        public static ISequenceProvider<IKinematicNodeWrapper> GetInstance(bool reset, IMadaParameterProviderFactory madaParameterProviderFactory, IMessageLogger logger)
        {
            if (reset || instance == null)
            {
                instance = new ExternalAxisSequenceProvider(madaParameterProviderFactory, logger);
            }

            return instance;
        }

        public void SetRules(object rules)
        {
        }

        public IList<IKinematicNodeWrapper> GetSequence()
        {
            if (this.sequence == null)
            {
                this.sequence = new ExternalAxisSequence(this.madaParameterProviderFactory, this.logger);
                // A null input gives an empty sequence. ToList fixes the items, so the AxisId
                // writes and the ordering work on the same wrappers.
                var wrappers = (this.UnsortedSequence ?? Enumerable.Empty<IKinematicNodeWrapper>()).ToList();
                foreach (var wrapper in wrappers)
                {
                    int driveId;
                    // A drive id that is null or not a plain integer becomes 0. For example, "12"
                    // gives 12 but "A2" gives 0, so such nodes sort first.
                    wrapper.AxisId = int.TryParse(wrapper.KinematicNode.Joint.DriveID, NumberStyles.Integer, CultureInfo.InvariantCulture, out driveId) ? driveId : 0;
                }

                // OrderBy is stable, so wrappers with equal AxisId keep their input order.
                foreach (var wrapper in wrappers.OrderBy(w => w.AxisId))
                {
                    this.sequence.Add(wrapper);
                }
            }

            return this.sequence;
        }

        public void Reset()
        {
            this.sequence = null;
        }
    }
}
