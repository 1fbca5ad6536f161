    namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Represents settings for the transformation.
	/// </summary>
	internal class TransformationSettings : ITransformationSettings
	{
		/// <summary>
		/// The default transformation settings.
		/// </summary>
		public static readonly ITransformationSettings Default = new TransformationSettings();

		/// <summary>
		/// The setting of this instance.
		/// </summary>
		private readonly Dictionary<string, object> settings;

		/// <summary>
		/// Initializes a new instance of the <see cref="TransformationSettings"/> class.
		/// </summary>
		public TransformationSettings()
		{
			this.settings = new Dictionary<string, object>();
		}

		/// <summary>
		/// Gets a transformation setting.
		/// </summary>
		/// <typeparam name="T">The type of the setting.</typeparam>
		/// <param name="name">The name of the setting.</param>
		/// <param name="defaultValue">
		/// The value which will be returned if the value does not exist or is not of type <typeparamref name="T"/>.
		/// </param>
		/// <exception cref="ArgumentNullException">name</exception>
		/// <returns>
		/// The value of the setting or a default value if the setting does not exist or is not readable.
		/// </returns>
		public T GetSetting<T>(string name, T defaultValue)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			object value;
			// A stored value of the wrong type, or a stored null, falls back to the default
			// instead of throwing.
			if (this.settings.TryGetValue(name, out value) && value is T t)
			{
				return t;
			}

			return defaultValue;
		}

		/// <summary>
		/// Gets a transformation setting.
		/// </summary>
		/// <typeparam name="T">The type of the setting.</typeparam>
		/// <param name="name">The name of the setting.</param>
		/// <param name="defaultValue">
		/// The function to get the default value if the value does not exist or is not of type <typeparamref name="T"/>.
		/// </param>
		/// <returns>
		/// The value of the setting or a default value if the setting does not exist or is not readable.
		/// </returns>
		/// <exception cref="ArgumentNullException">name</exception>
		public T GetSetting<T>(string name, Func<string, T> defaultValue)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			object value;
			if (this.settings.TryGetValue(name, out value) && value is T t)
			{
				return t;
			}

			// The factory receives the setting name and runs only on a miss. The value it returns
			// is not stored.
			return defaultValue(name);
		}

		/// <summary>
		/// Sets a transformation setting.
		/// </summary>
		/// <typeparam name="T">The type of the setting.</typeparam>
		/// <param name="name">The name of the setting.</param>
		/// <param name="value">The new value of the setting.</param>
		/// <exception cref="ArgumentNullException">name</exception>
		public void SetSetting<T>(string name, T value)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			// A later set replaces the earlier value, whatever its type.
			this.settings[name] = value;
		}
	}
}
