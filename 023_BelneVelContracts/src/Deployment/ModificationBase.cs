using BelneVel.CoreUtil.Attributes;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.Deployment
{
	/// <summary>
	///     Diese Klasse ist die Ausgangsbasis für Serialisierbare Freigaben. Alle
	///     konkreten Freigaben und Kategorien haben diese Klasse als Basis.
	///     Eine Freigabe kann mit einem Resourcen-Schlüssel einen lokalisierbaren Text,
	///     sowie mit dem erforderlichen Recht die erforderliche Berechtigung definieren
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	[KnownType(typeof(ModificationCategory))]
	[KnownType(typeof(ModificationElement))]
	public abstract class ModificationBase
	{
		#region Properties

		/// <summary>Name der Anpassung</summary>
		[DataMember(IsRequired = true)]
		public string Name
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _name;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_name = value;
			}
		}

		/// <summary>Resourcenschlüssel</summary>
		[DataMember(IsRequired = false)]
		public string ResourceKey
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _resourceKey;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_resourceKey = value;
			}
		}

		/// <summary>Erforderliches Benutzerrecht.</summary>
		[DataMember(IsRequired = false)]
		public string RequiredRight
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _requiredRight;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_requiredRight = value;
			}
		}

		/// <summary>Sortierreihenfolge</summary>
		[DataMember(IsRequired = false)]
		public int Sequence
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _sequence;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_sequence = value;
			}
		}

		#endregion

		#region Attributes

		private string _name;
		private string _requiredRight;
		private string _resourceKey;
		private int _sequence;

		#endregion
	}
}
