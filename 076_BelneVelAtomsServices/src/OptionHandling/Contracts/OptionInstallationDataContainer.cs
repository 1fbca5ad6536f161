using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// The installation data of one option command: the options to remove and the options to add.
    /// </summary>
    public class OptionInstallationDataContainer
    {
        public OptionInstallationDataContainer()
        {
            this.DataToAdd = new List<OptionInstallationData>();
            this.DataToRemove = new List<OptionInstallationData>();
        }

        public List<OptionInstallationData> DataToAdd { get; private set; }

        public List<OptionInstallationData> DataToRemove { get; private set; }
    }
}
