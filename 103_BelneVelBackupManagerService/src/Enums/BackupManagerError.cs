/*
 * Numeric error codes returned by the backup manager, grouped by range. Codes 12 to 20 cover
 * configuration and environment, 100 to 152 restore, 160 to 210 backup, and 300 to 330 network and
 * access. The codes from 340 up are user session, option IO, RDC data, service concurrency,
 * restore targets and the catch-all Unknown. The numbers are part of the contract with callers, so
 * new members need unused values rather than renumbering. BackupConfigurationProvider raises
 * ConfigFileCorrupted, CannotWriteConfig, AccessDenied and Unknown.
 */
namespace BelneVel.BackupManagerService.Enums
{
	public enum BackupManagerError
	{
		//errorcode 1000 indicates an unknown error, do not decrease for compatibility reasons
		None                                     = 0,

		DefaultConfigRestored                    = 12,
		ConfigFileCorrupted                      = 13,
		CannotWriteConfig                        = 14,
		InvalidSubfolderPatternChars             = 15,
		InvalidSubfolderPatternNoKeywords        = 16,

		NeedAKrcEnvironment                      = 20,

		// Restore
		RestoreProjectPathUnknown                = 100,
		RestoreRdcPathUnknown                    = 101,
		RestoreKopFileDirectoryUnknown           = 110,
		RestoreProjectFileNotFound               = 120,
		RestoreCommonWrongCredentials            = 130,
		RestoreInvalidSolution                   = 135,
		RestoreMissingOptions                    = 136,
		RestoreFailed                            = 137,
		RestoreOptionNotFound                    = 138,
		RestoreOptionPackagesDirectoryNotFound   = 139,
		RestoreRdcFileNotFound                   = 140,
		RestoreRdcZipInvalid                     = 141,
		RestoreRdcZipError                       = 142,
		RestoreRdcCopyToRdc                      = 143,
		RestoreNoActivationInAutExtMode          = 144,
		RestoreActivationOnlineError             = 146,
		RestoreActivationUnknownError            = 147,
		RestoreActivationUninstalledOptions      = 148,
		RestoreActivationUserNotAgree            = 149,
		RestoreWrongUserModeForActivation        = 150,
		RestoreActivationProjectIsPinned         = 151,
		RestoreKrcVersionMismatch                = 152,

		// Backup
		BackupPathUnknown                        = 160,
		BackupFailed                             = 167,
		BackupPathNotPossible                    = 170,
		BackupCommonWrongCredentials             = 180,
		BackupMissingOption                      = 190,
		BackupBaseProjectNotAvailable            = 200,
		BackupInitialProjectNotAvailable         = 210,

		// General Network
		NetworkError                             = 300,
		NetworkNoNetOrBadPath                    = 310,
		NetworkAccessDenied                      = 320,

		//Both
		UserCanceledExecutionWithAdministratorRights = 321,
		InsufficientRights                       = 322,
		AccessDenied                             = 330,
		// Name the backup manager program (045) reads for the same denial.
		BackupStartOnKrcDenied                   = AccessDenied,
		/// <summary>
		/// Declared before 340, but enum order does not matter; only the values are compared.
		/// </summary>
		AcquiringTokenFromLandaliaUserFailed     = 341,
		UserSessionDenied                        = 340,

		//Rest
		OptionIOError                            = 400,

		RdcBackupFailed                          = 700,
		RdcRestoreFailed                         = 710,

		BackupManagerServiceAlreadyInUse         = 920,
		RunningBackupManagerIPAddress            = 921,
		BackupSignalConfigurationNotValid        = 930,

		NoRestoreOnOfflineProgrammingSystem      = 990,
		NoRestoreTarget                          = 991,

		Unknown                                  = 1000
	}
}
