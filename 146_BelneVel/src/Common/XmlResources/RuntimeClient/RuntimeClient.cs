namespace BelneVel.Common.XmlResources.RuntimeClient
{
	using System.Collections.Generic;
	using System.Globalization;

	using BelneVel.Common.ResourceAccess;

	/// <summary>
	/// The texts of the controller's language database by module and key: read from the application's KXR
	/// resource files (one <see cref="FrameworkResourceAccessor"/> per module) in the current culture.
	/// Parameters replace <c>%1</c>, <c>%2</c> ... (and <c>{0}</c>, <c>{1}</c> ...); a parameter marked as database
	/// parameter is itself a key of the same module.
	/// </summary>
	public sealed class RuntimeClient
	{
		private static readonly RuntimeClient instance = new RuntimeClient();

		private readonly Dictionary<string, FrameworkResourceAccessor> modules = new Dictionary<string, FrameworkResourceAccessor>();

		private RuntimeClient()
		{
		}

		public static RuntimeClient Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Ends the use of the language database at the application's end: the modules read so far are released
		/// (a later lookup reads its module anew).
		/// </summary>
		public static void Exit()
		{
			lock (instance.modules)
			{
				instance.modules.Clear();
			}
		}

		/// <summary>
		/// The text of <paramref name="key"/> in <paramref name="module"/>; false (and the key as text) when there is none.
		/// </summary>
		public bool TryGetString(string module, string key, out string text)
		{
			return this.TryGetString(module, key, null, null, out text);
		}

		/// <summary>
		/// The text of <paramref name="key"/> in <paramref name="module"/> with its parameters filled in.
		/// </summary>
		public bool TryGetString(string module, string key, string[] parameters, bool[] areParametersDB, out string text)
		{
			if (!this.Lookup(module, key, out text))
			{
				text = key;
				return false;
			}
			if (parameters == null)
			{
				return true;
			}
			for (int i = parameters.Length - 1; i >= 0; i--)
			{
				string value = parameters[i] ?? string.Empty;
				string dbText;
				if (areParametersDB != null && i < areParametersDB.Length && areParametersDB[i] && this.Lookup(module, value, out dbText))
				{
					value = dbText;
				}
				text = text.Replace("%" + (i + 1).ToString(CultureInfo.InvariantCulture), value)
					.Replace("{" + i.ToString(CultureInfo.InvariantCulture) + "}", value);
			}
			return true;
		}

		private bool Lookup(string module, string key, out string text)
		{
			text = null;
			if (string.IsNullOrEmpty(module) || string.IsNullOrEmpty(key))
			{
				return false;
			}
			FrameworkResourceAccessor accessor;
			lock (this.modules)
			{
				if (!this.modules.TryGetValue(module, out accessor))
				{
					accessor = new FrameworkResourceAccessor(module, false);
					this.modules.Add(module, accessor);
				}
			}
			// the accessor answers "#key" for a key its files lack
			string found = accessor.GetString(this, key);
			if (found == "#" + key)
			{
				return false;
			}
			text = found;
			return true;
		}
	}
}
