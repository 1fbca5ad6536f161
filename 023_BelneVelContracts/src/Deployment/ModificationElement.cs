using BelneVel.CoreUtil.Attributes;
using System;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.Deployment
{
	/// <summary>
	///     Diese Klasse speichert die Informationen zu einer einzelnen Freigabe. So gehört
	///     zu einer Freigabe der Name der Freigabe, ein Ressourcenschlüssel aus dem sich
	///     ein anzuzeigender Name ermitteln lässt, das erforderliche Recht für die
	///     Freigabe sowie der Typ der Freigabe.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class ModificationElement : ModificationBase
	{
		#region Construction

		/// <summary>
		///     Initialisiert eine neue Instanz einer <see cref="ModificationElement" />.
		/// </summary>
		public ModificationElement()
		{
		}

		/// <summary>
		///     Initialisiert eine neue Instanz einer <see cref="ModificationElement" />.
		/// </summary>
		/// <param name="name">Name der Freigabe</param>
		/// <param name="type">Typ der Freigabe</param>
		public ModificationElement(string name, ModificationType type)
		{
			// The name must not be null or empty.
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (name == string.Empty)
			{
				throw new ArgumentException(nameof(name));
			}

			Name = name;
			Type = type;
		}

		#endregion

		#region Properties

		/// <summary>Typ der Freigabe.</summary>
		[DataMember(IsRequired = true)]
		public ModificationType Type
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _type;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_type = value;
			}
		}

		/// <summary>Kennzeichen, ob die Freigabe als oberstes Element gilt.</summary>
		[DataMember(IsRequired = false)]
		public bool IsTopmost
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _isTopmost;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_isTopmost = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		///     Gibt eine String-Repräsentation dieser Freigabe zurück.
		/// </summary>
		/// <returns>Stringrepräsentation dieser Freigabe</returns>
		public override string ToString()
		{
			// Uses the current culture and shows the enum member name, for example "x: T".
			return string.Format("{0}: {1}", Name, Type);
		}

		#endregion

		private ModificationType _type;
		private bool _isTopmost;
	}
}
