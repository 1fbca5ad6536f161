/*
 * Gives access to user-defined configuration texts through the UserTextClient singleton.
 * SetConfigString stores the text, and only when the client reports a modification does it raise
 * ConfigChanged and then write the data.
 */
namespace BelneVel.KRCModel.Language
{
	using System;

	using BelneVel.Common.XmlResources.UserText;

	public class UserTextImpl : ModelElementImpl, IUserText
	{
		public UserTextImpl(ModelElementImpl parent) : base(parent)
		{
		}

		public event ConfigChangedEventHandler ConfigChanged;

		public string GetConfigString(string module, string key)
		{
			// Unknown keys are ignored by default.
			return this.GetConfigString(true, module, key);
		}
	
		public string GetConfigString(bool ignorUnkownKey, string module, string key)
		{
			return UserTextClient.Instance.GetUserText(ignorUnkownKey, module, key);
		}

		public bool RefreshConfDB()
		{
			UserTextClient.Instance.Reload();
			return true;
		}

		public bool SetConfigString(string text, string module, string key)
		{
			UserTextClient utclient = UserTextClient.Instance;
			utclient.SetUserText(module, key, text);
			if(utclient.IsModified)
			{
				if(ConfigChanged != null)
					ConfigChanged(this, EventArgs.Empty);
				utclient.Write(false);
			}

			return true;
		}
	}
}
