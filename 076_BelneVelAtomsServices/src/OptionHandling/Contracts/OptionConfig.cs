using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    ///     Description of all option configurations for direct, integrated updates
    /// </summary>
    public class OptionConfig
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionConfig"/> class.
        /// </summary>
        public OptionConfig()
        {
            // Starts with an empty list so callers can add entries without a null check.
            ExcludeFromHybridIntegratedUpdates = new List<ExcludeFromHybridIntegratedUpdate>();
        }

        /// <summary>
        ///  List of options to be directly installed with an integrated update of hybrid environments
        /// </summary>
        public List<ExcludeFromHybridIntegratedUpdate> ExcludeFromHybridIntegratedUpdates { get; set; }
    }
}
