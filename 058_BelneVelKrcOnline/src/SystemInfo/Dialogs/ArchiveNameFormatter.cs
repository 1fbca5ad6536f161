namespace BelneVel.KrcOnline.SystemInfo.Dialogs
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Text;
	using BelneVel.AtomsServices.DeviceControllerServices;
	using BelneVel.Contracts.DeviceInfoService;
	using BelneVel.KrcOnline.SystemInfo.Resources;

	/// <summary>
	/// Provides mechanics to format archive names through templates.
	/// Template parts are replaced by according tokens. For a full list of possible tokens see <see cref="ValidTokens"/>
	/// </summary>
	public class ArchiveNameFormatter
	{
		#region Token
		private const string baseAddressToken = "{address}";
		private const string cellToken = "{cell}";
		private const string hostNameToken = "{hostname}";
		private const string idToken = "{id}";
		private const string nameToken = "{robotname}";
		private const string serialnumberToken = "{serialnumber}";
		private const string timeStampToken = "{timestamp}";
		private const string typeToken = "{type}";
		#endregion

		/// <summary>
		/// Property for direct access to the template
		/// </summary>
		private string template;

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the ArchiveNameFormatter class.
		/// </summary>
		/// <param name="template">
		/// Complete String including the tokens. Every token in the string gets
		/// replaced with the corresponding device data.
		/// </param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "default case handled within constructor body.")]
		public ArchiveNameFormatter(string template)
		{ 
			// A null or empty template falls back to the resource default format.
			this.template = !string.IsNullOrEmpty(template) ? template : SystemInfoResource.DefaultArchiveNameFormat;
		}

		/// <summary>
		/// Initializes a new instance of the ArchiveNameFormatter class with a default template 
		/// </summary>
		public ArchiveNameFormatter() : this(SystemInfoResource.DefaultArchiveNameFormat)
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Complete String including the tokens. Every token in the string gets
		/// replaced with the corresponding device data.
		/// </summary>
		public string Template
		{
			get
			{
				return this.template;
			}

			set
			{
				this.template = value;
			}
		}

		/// <summary>
		/// Valid tokens to personalize the template string
		/// </summary>
		public string[] ValidTokens
		{
			get
			{
				return this.validTokens;
			}
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Formats the given deviceInfo data. All tokens in the template
		/// will be replaced by the corresponding data.
		/// <example>
		/// The tokens in the template will be replaced with the following fields:
		/// {cell} with Cellname,
		/// {hostname} with HostName,
		/// {id} with Id,
		/// {robotname} with Name,
		/// {serialnumber} with Serialnumber,
		/// {type} with Type
		/// </example>
		/// </summary>
		/// <param name="fullDeviceInfo">
		/// Data of the KRC controller to be included in the formatted name (if the token is part of the template)
		/// </param>
		/// <returns>Formatted archive name</returns>
		public string Format(FullDeviceInfo fullDeviceInfo)
		{
			return this.Format(this.CreateTemplateBuilder(), fullDeviceInfo);
		}

		protected StringBuilder CreateTemplateBuilder()
		{
			// Checked again here because Template can be set to null or empty after construction.
			return new StringBuilder(!string.IsNullOrEmpty(this.template) ? this.template : SystemInfoResource.DefaultArchiveNameFormat);
		}

		/// <summary>
		/// Formats the given deviceInfo data. All tokens in the template
		/// will be replaced by the corresponding data.
		/// <example>
		/// The tokens in the template will be replaced with the following fields:
		/// {address} with BaseAddress,
		/// {cell} with Cellname,
		/// {hostname} with HostName,
		/// {id} with Id,
		/// {robotname} with Name,
		/// {serialnumber} with Serialnumber,
		/// {timestamp} with current Timestamp of format yyyyMMdd-HHmmss
		/// {type} with Type
		/// </example>
		/// </summary>
		/// <param name="templateBuilder">Builder holding the template</param>
		/// <param name="fullDeviceInfo">
		/// Data of the KRC controller to be included in the formatted name (if the token is part of the template)
		/// </param>
		/// <returns>Formatted archive name</returns>
		protected virtual string Format(StringBuilder templateBuilder, FullDeviceInfo fullDeviceInfo)
		{
			// Timestamp is taken per call, so two formats of the same device can differ; for
			// example "20240102-030405" for yyyyMMdd-HHmmss.
			templateBuilder.Replace(timeStampToken, DateTime.Now.ToString("yyyyMMdd-HHmmss"));
			// Each Replace substitutes every occurrence of the token; tokens absent from the
			// template leave the text unchanged.
			templateBuilder.Replace(cellToken, fullDeviceInfo.CellName);
			templateBuilder.Replace(serialnumberToken, fullDeviceInfo.Serialnumber);
			templateBuilder.Replace(baseAddressToken, fullDeviceInfo.BaseAddress);
			templateBuilder.Replace(hostNameToken, fullDeviceInfo.HostName);
			templateBuilder.Replace(idToken, fullDeviceInfo.Id);
			templateBuilder.Replace(nameToken, fullDeviceInfo.Name);
			templateBuilder.Replace(typeToken, fullDeviceInfo.Type);

			return templateBuilder.ToString();
		}

		#endregion

		#region Constants

		private readonly string[] validTokens =
		{
			baseAddressToken,
			cellToken,
			hostNameToken,
			idToken,
			nameToken,
			serialnumberToken,
			timeStampToken,
			typeToken
		};

		#endregion
	}
}
