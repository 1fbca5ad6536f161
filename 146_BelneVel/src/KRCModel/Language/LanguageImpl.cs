/*
 * Supplies localized strings by delegating lookups to the shared RuntimeClient, and mirrors the
 * current culture's LCID into the registry. The constructor subscribes to
 * CultureSwitch.CultureChanged and writes the LCID once. Each later culture change rewrites the
 * registry value and raises LanguageChanged with the new LCID. Dispose removes the subscription
 * and clears the client.
 */
namespace BelneVel.KRCModel.Language
{
	using System;
	using System.Diagnostics;
	using System.Globalization;

	using Microsoft.Win32;

	using BelneVel.Common.XmlResources.RuntimeClient;

	/// <summary>
	/// setzt ILanguage um.
	/// </summary>
	public class LanguageImpl : ModelElementImpl, ILanguage
	{
		/// <summary>
		/// Taken from the RuntimeClient singleton. It is set to null in Dispose, which uses that to
		/// unsubscribe only once.
		/// </summary>
		private RuntimeClient client;

		private const string currentLCIDRegPath = @"Software\BelneVel GmbH\RobotData";
		private const string currentLCIDRegEntry = "LanguageID";

		/// <summary>
		/// The handler is added to a static event, which keeps this instance reachable until
		/// Dispose removes the handler.
		/// </summary>
		public LanguageImpl(ModelElementImpl parent) : base(parent)
		{
			this.client = RuntimeClient.Instance;

			BelneVel.Common.ResourceAccess.CultureSwitch.CultureChanged += new EventHandler<BelneVel.Common.ResourceAccess.CultureChangedEventArgs>(OnCultureChanged);

			// The value is written at construction so the registry holds the current culture even
			// if no change event ever fires.
			WriteCurrentLCIDToRegistry();
		}

		public event LanguageChangedEventHandler LanguageChanged;

		public CultureInfo[] GetAvailableCultures()
		{
			throw new NotImplementedException("GetAvailableCultures");
		}
		public CultureInfo[] GetAvailableCultures(bool includeCurrent)
		{
			throw new NotImplementedException("GetAvailableCultures");
		}
		
		public short GetCurCharsetCode()
		{
			throw new NotImplementedException("GetCurCharsetCode");
		}

		/// <summary>
		/// These shorter overloads pass true, so a missing key does not throw; the caller gets
		/// whatever TryGetString left in its out value.
		/// </summary>
		public string GetLanguageString(string module, string key)
		{
			return GetLanguageString(true, module, key);
		}
		public string GetLanguageString(string module, string key, string[] parameter)
		{
			return GetLanguageString(true, module, key, parameter);
		}

		public string GetLanguageString(string module, string key, string[] parameter, bool[] areParameterDB)
		{
			return GetLanguageString(true, module, key, parameter, areParameterDB);
		}

		public string GetLanguageString(bool IgnorUnkownKey, string module, string key)
		{
			string text;
			// The method throws only when the lookup fails and IgnorUnkownKey is false; a failed
			// lookup with the flag set still returns text.
			if( !this.client.TryGetString(module, key, out text) && !IgnorUnkownKey )
			{
				ThrowNotFoundException(module, key);
			}
			return text;
		}

		public string GetLanguageString(bool IgnorUnkownKey, string module, string key, string[] parameter)
		{
			string text;
			// Null is passed for the per-parameter database flags, the same as the four-argument
			// form without areParameterDB.
			if( !this.client.TryGetString(module, key, parameter, null, out text) && !IgnorUnkownKey )
			{
				ThrowNotFoundException(module, key);
			}
			return text;
		}

		public string GetLanguageString(bool IgnorUnkownKey, string module, string key, string[] parameter, bool[] areParameterDB)
		{
			string text;
			if( !this.client.TryGetString(module, key, parameter, areParameterDB, out text) && !IgnorUnkownKey )
			{
				ThrowNotFoundException(module, key);
			}
			return text;
		}

		public bool RefreshConfDB()
		{
			return true;
		}

		public bool RefreshLangDB()
		{
			return true;
		}

		public bool SetLanguage(UInt16 langID, bool user)
		{
			return true;
		}

		public bool SetLanguage(CultureInfo ci)
		{
			return true;
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(this.client != null)
			{
				// A newly created delegate removes the one added in the constructor because
				// delegates compare equal by target and method.
				BelneVel.Common.ResourceAccess.CultureSwitch.CultureChanged -= new EventHandler<BelneVel.Common.ResourceAccess.CultureChangedEventArgs>(OnCultureChanged);
				this.client = null;
			}
		}

		private void OnCultureChanged(object sender, BelneVel.Common.ResourceAccess.CultureChangedEventArgs e)
		{
			WriteCurrentLCIDToRegistry();

			if(LanguageChanged != null)
			{
				// The LCID is cast to UInt16 for the event arguments, and the charset code is
				// always passed as 0.
				LanguageChanged(this, new LanguageChangedEventArgs((UInt16)e.NewCulture.LCID, 0) );
			}
		}

		private void ThrowNotFoundException(string module, string key)
		{
			// The message names the key first and the module second.
			throw new ArgumentException(string.Format("LanguageString \"{0}\" not found in module \"{1}\"!", key, module) );
		}

		/// <summary>
		/// The LCID goes under HKLM as a DWORD, and the key is created if missing. Any exception,
		/// for example missing write rights, is only traced, so a culture change still raises
		/// LanguageChanged.
		/// </summary>
		private void WriteCurrentLCIDToRegistry()
		{
			try
			{
				using(RegistryKey regKey = Registry.LocalMachine.CreateSubKey(currentLCIDRegPath))
				{
					regKey.SetValue(currentLCIDRegEntry, BelneVel.Common.ResourceAccess.CultureSwitch.CurrentCulture.LCID, RegistryValueKind.DWord );
				}
			}
			catch(Exception ex)
			{
				Trace.TraceError("LanguageImpl: Writing registry \"HKLM\\{0}\\{1}\" failed: {2}", currentLCIDRegPath, currentLCIDRegEntry, ex.ToString() );
			}
		}

	}
}
