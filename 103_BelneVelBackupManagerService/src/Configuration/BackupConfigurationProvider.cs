/*
 * Reads the backup manager settings from a controller into a BackupConfiguration and writes them
 * back. GetConfiguration starts from GetDefaultConfiguration and resolves the device, either the
 * one passed in or one queried from the factory. It picks the key names for that device's firmware
 * version through BackupSettingsFactory, fetches all keys in one settings request, and lays each
 * stored value over the default through ReadKeyFailSave or CheckBool. SetConfiguration chooses a
 * settings facade for the target and asks the device for its firmware version. It then writes the
 * values under the matching keys in one Set call and raises BackupConfigurationChanged. Failures
 * in either direction reach the caller wrapped in a backup exception that carries a
 * BackupManagerError code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Common.Configuration;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BackupManagerService.Configuration
{
	/// <summary>
	/// Signature of BackupConfigurationChanged; SetConfiguration passes the provider as sender and
	/// a fresh, empty EventArgs.
	/// </summary>
	public delegate void BackupConfigurationChangedEventHandler(object sender, EventArgs args);

	/// <summary>
	/// Holds no settings state of its own: every GetConfiguration call builds a new configuration
	/// object, so two calls never share an instance.
	/// </summary>
	public class BackupConfigurationProvider : IBackupConfigurationProvider
	{
		/// <summary>
		/// Supplies the key names for a firmware version; reading and writing both go through it,
		/// so a value written by SetConfiguration is read back under the same name.
		/// </summary>
		private readonly BackupSettingsFactory backupSettingsFactory;

		public BackupConfigurationProvider([NotNull] BackupSettingsFactory backupSettingsFactory)
		{
			// Rejecting null here lets every later method use the factory without checking it.
			if (backupSettingsFactory == null)
			{
				throw new ArgumentNullException("backupSettingsFactory");
			}

			this.backupSettingsFactory = backupSettingsFactory;
		}

		#region IBackupConfigurationProvider Members

		/// <summary>
		/// Raised only by SetConfiguration, after the Set call has returned, and never by
		/// GetConfiguration.
		/// </summary>
		public event BackupConfigurationChangedEventHandler BackupConfigurationChanged;

		/// <summary>
		/// Each setting falls back to its default when the controller has no usable value. An
		/// unparsable value aborts the whole read rather than being skipped, so the result is never
		/// a partly read configuration.
		/// </summary>
		public BackupConfiguration GetConfiguration(FullDeviceInfo device, IFacadeFactory facadeFactory)
		{
			try
			{
				// The defaults are the fallback for every key the controller lacks or leaves
				// empty.
				BackupConfiguration config = GetDefaultConfiguration();

				// use ip address from device parameter if provided otherwise request it from the controller
				var fullDeviceInfo = device ?? facadeFactory.GetDeviceInfoFacade().GetDeviceInfo();
				// The address comes from the device info, never from the stored settings.
				config.IpAddress = fullDeviceInfo.BaseAddress;

				// The facade is disposed as soon as the values have been read, before any
				// conversion result is returned.
				using (var settingsFacade = facadeFactory.GetSettingsFacade(fullDeviceInfo))
				{
					// The same configuration property can map to a different setting name
					// depending on the firmware version.
					IBackupManagerSettingKeys keys = backupSettingsFactory.CreateSettings(fullDeviceInfo.FirmwareVersion);

					// All sixteen key names go out in one request; a key missing from the returned
					// dictionary is handled by the helpers below, which fall back to the default.
					IDictionary<string, string> values = settingsFacade.Get(new List<string>()
	                                                                    {
	                                                                        keys.BackupManagerUseSubDirectoryWithRobotNameKey,
	                                                                        keys.BackupManagerOnlySaveActiveProjectKey,
	                                                                        keys.BackupManagerPasswordKey,
	                                                                        keys.BackupManagerUsernameKey,
	                                                                        keys.BackupManagerSuppressHistoryKey,
	                                                                        keys.BackupManagerSuppressOptionsKey,
	                                                                        keys.BackupManagerSuppressRdcDataKey,
	                                                                        keys.BackupManagerProjectBackupDirectoryPathKey,
	                                                                        keys.BackupManagerKopBackupDirectoryPathKey,
	                                                                        keys.BackupManagerHistoryCountSettingKey,
	                                                                        keys.BackupManagerOnlyLocallyKey,
	                                                                        keys.KopFileDirectoryFlagKey,
	                                                                        keys.ProjectDirectoryBackupPathFlagKey,
	                                                                        keys.BackupManagerSignalInterfaceEnabledKey,
	                                                                        keys.BackupManagerSignalInterfaceOutputPulseLengthKey,
	                                                                        keys.BackupManagerSignalInterfaceWriteLongText,
	                                                                    });

					config.UseSubDirectoryWithRobotName = CheckBool(values, keys.BackupManagerUseSubDirectoryWithRobotNameKey, config.UseSubDirectoryWithRobotName);
					config.OnlySaveActiveProject = CheckBool(values, keys.BackupManagerOnlySaveActiveProjectKey, config.OnlySaveActiveProject);
					config.Password = ReadKeyFailSave(values, keys.BackupManagerPasswordKey, config.Password);
					config.Username = ReadKeyFailSave(values, keys.BackupManagerUsernameKey, config.Username);
					config.SuppressHistory = CheckBool(values, keys.BackupManagerSuppressHistoryKey, config.SuppressHistory);
					config.ProjectBackupDirectoryPath = ReadKeyFailSave(values, keys.BackupManagerProjectBackupDirectoryPathKey, config.ProjectBackupDirectoryPath);
					config.KopBackupDirectoryPath = ReadKeyFailSave(values, keys.BackupManagerKopBackupDirectoryPathKey, config.KopBackupDirectoryPath);
					// The stored text goes through Convert.ToInt32: "12" gives 12, and a missing
					// key gives the default "5", which gives 5. Text such as "abc" throws
					// FormatException, which the final catch turns into ConfigFileCorrupted.
					config.HistoryCount = Convert.ToInt32(ReadKeyFailSave(values, keys.BackupManagerHistoryCountSettingKey, config.HistoryCount.ToString()));
					config.OnlyLocally = CheckBool(values, keys.BackupManagerOnlyLocallyKey, config.OnlyLocally);
					// The fallback here is String.Empty, not the default path, so a missing or
					// empty key clears the directory that GetDefaultConfiguration set.
					config.KopFileDirectoryFlag = ReadKeyFailSave(values, keys.KopFileDirectoryFlagKey, String.Empty);
					config.ProjectDirectoryBackupPathFlag = ReadKeyFailSave(values, keys.ProjectDirectoryBackupPathFlagKey, String.Empty);
					config.SuppressOptions = CheckBool(values, keys.BackupManagerSuppressOptionsKey, config.SuppressOptions);
					config.SuppressRdcData = CheckBool(values, keys.BackupManagerSuppressRdcDataKey, config.SuppressRdcData);
					config.SignalInterfaceEnabled = CheckBool(values, keys.BackupManagerSignalInterfaceEnabledKey, config.SignalInterfaceEnabled);
					// Parsed the same way as HistoryCount, with the configuration's current value
					// as the textual fallback.
					config.SignalInterfaceOutputPulseLength = Convert.ToInt32(ReadKeyFailSave(values, keys.BackupManagerSignalInterfaceOutputPulseLengthKey, config.SignalInterfaceOutputPulseLength.ToString()));
					config.SignalInterfaceWriteLongText = CheckBool(values, keys.BackupManagerSignalInterfaceWriteLongText, config.SignalInterfaceWriteLongText);
				}
            
				return config;
			}
			catch (OnlineServiceFaultException e)
			{
				// Credential faults are reported as AccessDenied so the caller can tell them apart
				// from other online-service failures, which become Unknown.
				if (e is InvalidCredentialsException || e is NoCredentialsAvailableException)
				{
					throw new BackupOnlineServiceException(Enums.BackupManagerError.AccessDenied, e);
				}

				throw new BackupOnlineServiceException(Enums.BackupManagerError.Unknown, e);
			}
			catch (Exception e)
			{
				// Catches everything else, including the ArgumentException from CheckBool and a
				// FormatException from Convert.ToInt32. These are reported as a corrupted
				// configuration.
				throw new BackupInvalidConfigurationException(Enums.BackupManagerError.ConfigFileCorrupted, e);
			}
		}

		/// <summary>
		/// Returns a new object on each call, so a caller may change it freely. Properties not set
		/// here, such as IpAddress, the robot-name subdirectory flag and the signal-interface
		/// values, keep whatever BackupConfiguration gives them on construction.
		/// </summary>
		public BackupConfiguration GetDefaultConfiguration()
		{
			BackupConfiguration backupConfiguration = new BackupConfiguration
			{
				HistoryCount = 5,
				KopBackupDirectoryPath = "D:\\ProjectBackup",
				KopFileDirectoryFlag = "D:\\ProjectBackup",
				OnlySaveActiveProject = false,
				Password = "landalia",
				ProjectBackupDirectoryPath = "D:\\ProjectBackup",
				ProjectDirectoryBackupPathFlag = "D:\\ProjectBackup",
				SuppressHistory = false,
				SuppressRdcData = false,
				SuppressOptions = false,
				Username = "user",
				OnlyLocally = true,
			};

			return backupConfiguration;
		}

		/// <summary>
		/// Except on an Office installation, an empty IpAddress selects the factory's parameterless
		/// settings facade. An Office installation, or a non-empty address, always gets a facade
		/// built for that address. The device's firmware version is read through the same target
		/// before writing, so the key names match what GetConfiguration will later use.
		/// </summary>
		public void SetConfiguration(IBackupConfiguration backupConfiguration, IFacadeFactory facadeFactory, ICredentialProvider credentialProvider)
		{
			using (ISettingsFacade settingsFacade =
				ApplicationEnvironment.Current.InstallationType != KRCInstallationType.Office && String.IsNullOrEmpty(backupConfiguration.IpAddress)
					? facadeFactory.GetSettingsFacade()
					: facadeFactory.GetSettingsFacade(new DeviceInfo { BaseAddress = backupConfiguration.IpAddress }))
			{
				try
				{
					FullDeviceInfo fullDeviceInfo;

					// The device facade uses the settings facade's target and the caller's
					// credentials, and is disposed before any setting is written.
					using (var deviceFacade = new DeviceInfoFacade(settingsFacade.Target, credentialProvider))
					{
						fullDeviceInfo = deviceFacade.GetDeviceInfo();
					}

					var keys = backupSettingsFactory.CreateSettings(fullDeviceInfo.FirmwareVersion);

					// Booleans are written as "True" or "False", which Boolean.TryParse in
					// CheckBool accepts, so they round-trip. The password is encrypted only when
					// PasswordSecurity says it is not already encrypted, so saving a configuration
					// that was just loaded does not encrypt it a second time.
					settingsFacade.Set(new Dictionary<string, string>
					                   {
					                   	{ keys.BackupManagerOnlySaveActiveProjectKey, backupConfiguration.OnlySaveActiveProject.ToString(CultureInfo.InvariantCulture) },
					                   	{ keys.BackupManagerPasswordKey, (PasswordSecurity.IsEncrypted(backupConfiguration.Password) ? backupConfiguration.Password : PasswordSecurity.Encrypt(backupConfiguration.Password)) },
					                   	{ keys.BackupManagerUsernameKey, backupConfiguration.Username },
					                   	{ keys.BackupManagerUseSubDirectoryWithRobotNameKey, backupConfiguration.UseSubDirectoryWithRobotName.ToString(CultureInfo.InvariantCulture) },
					                   	{ keys.BackupManagerSuppressHistoryKey, backupConfiguration.SuppressHistory.ToString() },
					                   	{ keys.BackupManagerProjectBackupDirectoryPathKey, backupConfiguration.ProjectBackupDirectoryPath },
					                   	{ keys.BackupManagerKopBackupDirectoryPathKey, backupConfiguration.KopBackupDirectoryPath },
					                   	{ keys.BackupManagerHistoryCountSettingKey, backupConfiguration.HistoryCount.ToString(CultureInfo.InvariantCulture) },
					                   	{ keys.BackupManagerOnlyLocallyKey, backupConfiguration.OnlyLocally.ToString(CultureInfo.InvariantCulture) },
					                   	{ keys.KopFileDirectoryFlagKey, backupConfiguration.KopFileDirectoryFlag },
					                   	{ keys.ProjectDirectoryBackupPathFlagKey, backupConfiguration.ProjectDirectoryBackupPathFlag },
					                   	{ keys.BackupManagerSignalInterfaceEnabledKey, backupConfiguration.SignalInterfaceEnabled.ToString(CultureInfo.InvariantCulture) },
					                   	{ keys.BackupManagerSignalInterfaceOutputPulseLengthKey, backupConfiguration.SignalInterfaceOutputPulseLength.ToString(CultureInfo.InvariantCulture) },
					                   	{ keys.BackupManagerSignalInterfaceWriteLongText, backupConfiguration.SignalInterfaceWriteLongText.ToString() },
					                   });

					// The delegate is copied to a local first, so a handler removed between the
					// null check and the call cannot leave a null to invoke.
					var handler = BackupConfigurationChanged;
					if (handler != null)
					{
						handler(this, new EventArgs());
					}
				}
				catch (Exception e)
				{
					// Failures in the device query, in the Set call or in a handler of the event
					// all arrive here and become CannotWriteConfig.
					throw new BackupInvalidConfigurationException(Enums.BackupManagerError.CannotWriteConfig, e);
				}
			}
		}

		/// <summary>
		/// Returns the stored text unchanged when it is present and non-empty. An absent key logs a
		/// warning and an empty or null value logs a verbose line, and both return defaultValue.
		/// Whitespace-only text is returned as it is, unlike in CheckBool.
		/// </summary>
		private static string ReadKeyFailSave(IDictionary<string, string> settings, string key, string defaultValue)
		{
			string retVal;
			if (!settings.TryGetValue(key, out retVal))
			{
				LogHelper.WriteWarning("Cannot read Parameter '{0}' from controller, use default value '{1}'.", key, defaultValue);
				return defaultValue;
			}
			if (string.IsNullOrEmpty(retVal))
			{
				LogHelper.WriteVerbose("Parameter '{0}' not initialized on controller, use default value '{1}'.", key, defaultValue);
				return defaultValue;
			}
			return retVal;
		}

		/// <summary>
		/// An absent key returns defaultValue without logging, and empty or whitespace text returns
		/// it with a verbose log. Otherwise the text must parse with Boolean.TryParse, which
		/// accepts "true" or "False" in any casing plus surrounding whitespace. Text such as "1" or
		/// "yes" throws an ArgumentException, which GetConfiguration reports as
		/// ConfigFileCorrupted.
		/// </summary>
		private bool CheckBool(IDictionary<string, string> settings, string key, bool defaultValue)
		{
			string value;
			if (!settings.TryGetValue(key, out value))
			{
				return defaultValue;
			}
			if (string.IsNullOrWhiteSpace(value))
			{
				LogHelper.WriteVerbose("Parameter '{0}' not initialized on controller, use default value '{1}'.", key, defaultValue);
				return defaultValue;
			}
			bool result;
			if (!Boolean.TryParse(value, out result))
			{
				throw new ArgumentException("Problem while parsing type bool in settings.xml");
			}
			return result;
		}

		#endregion
	}
}
