using BelneVel.Contracts.OptionPackage;

namespace BelneVel.BackupManagerService.Contracts {
    /// <summary>
    /// This class contains all Backup manager information, 
    /// displayed by the option management in KRC
    /// </summary>
    public class BackupManagerOptionData : FullOptionData {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public BackupManagerOptionData() 
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of option</param>
        /// <param name="version">Version of option</param>
        public BackupManagerOptionData(string name, string version) 
            : base(name, version) 
        { }

        /// <summary>
        /// Availability of option on host machine
        /// </summary>
        public bool IsAvailableOnController { get; set; }
    }
}
