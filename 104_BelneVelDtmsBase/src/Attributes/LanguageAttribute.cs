using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute naming a neutral language.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class LanguageAttribute : Attribute
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="LanguageAttribute"/> class.
		/// </summary>
		/// <param name="languageId">The language id.</param>
		/// <exception cref="ArgumentException"><paramref name="languageId"/> is not a neutral language.</exception>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public LanguageAttribute(int languageId)
		{
			// The CultureInfo constructor itself throws for an unknown LCID. Only a known but
			// specific culture reaches the neutral check below.
			this.Culture = new CultureInfo(languageId);
			if (!this.Culture.IsNeutralCulture)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Culture {0} is not neutral", languageId));
			}
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets the culture determined by the value supplied to the constructor.
		/// </summary>
		public CultureInfo Culture { get; private set; }

		/// <summary>
		/// Gets the locale ID.
		/// </summary>
		public int LCID
		{
			get { return this.Culture.LCID; }
		}
		#endregion Properties
	}
}
