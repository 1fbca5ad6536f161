using BelneVel.CoreUtil.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace BelneVel.Contracts.Deployment
{
	/// <summary>
	///     Diese Klasse enthält Informationen zu einzelnen Kategorien, die für die
	///     Freigaben verwendet werden können. Dazu gehört der Name der Kategorie, ein
	///     Ressourcenschlüssel, aus dem bei Bedarf ein anzuzeigender Namen zu ermitteln
	///     ist, das erforderliche Recht, um die Kategorie verwenden zu können, sowie die
	///     Unterkategorien, die für diese Kategorie relevant sind.
	/// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class ModificationCategory : ModificationBase
	{
		#region Construction

		/// <summary>
		///     Initialisiert eine neue Instanz der Klasse <see
		///     cref="ModificationCategory" />.
		/// </summary>
		public ModificationCategory()
		{
			Children = new List<ModificationBase>();
		}

		/// <summary>
		///     Initialisiert eine neue Instanz der Klasse <see
		///     cref="ModificationCategory" />.
		/// </summary>
		/// <param name="name">
		///     Name der Kategorie. Der Name muss <i>nicht</i> synonym für die Registry-HashKeys stehen
		/// </param>
		public ModificationCategory(string name)
		{
			// The name must be non-empty; only the parameterless constructor leaves Name unset.
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (name == string.Empty)
			{
				throw new ArgumentException(nameof(name));
			}

			Name = name;
			Children = new List<ModificationBase>();
		}

		#endregion

		#region Properties

		/// <summary>
		///     Liste mit den Unterkategorien und Elemente, aus denen sich die Kategorie
		///     zusammensetzt.
		/// </summary>
		[DataMember]
		public IList<ModificationBase> Children
		{
			[ExcludeFromAutomaticTest]
			get
			{
				return _children;
			}
			[ExcludeFromAutomaticTest]
			set
			{
				_children = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		///     Gibt alle Freigabeelemente zurück, die dieser Kategorie zugeordnet sind.
		/// </summary>
		/// <returns>Auflistung der Freigabelelemente</returns>
		public IList<ModificationElement> GetElements()
		{
			// Only direct children are returned; elements inside sub-categories are not collected.
			if (Children != null)
			{
				// A new list is returned, so changing it does not change Children.
				return Children.OfType<ModificationElement>().ToList();
			}

			return new List<ModificationElement>();
		}

		/// <summary>
		///     Gibt alle Freigabekategorien zurück, die dieser Kategorie direkt zugeordnet
		///     sind.
		/// </summary>
		/// <returns>Auflistung der Kategorien</returns>
		public IList<ModificationCategory> GetCategories()
		{
			if (Children != null)
			{
				return Children.OfType<ModificationCategory>().ToList();
			}

			return new List<ModificationCategory>();
		}

		/// <summary>
		///     Gibt eine Stringrepräsentation dieser Kategorie zurück.
		/// </summary>
		/// <returns>Stringrepräsentation der Kategorie</returns>
		public override string ToString()
		{
			// Example: category "A" with element "x" of type T gives "{A: x: T}", and nested
			// categories nest their braces.
			StringBuilder builder = new StringBuilder("{");

			builder.Append(Name);
			builder.Append(": ");

			if (Children != null)
			{
				for (int i = 0; i < Children.Count; i++)
				{
					ModificationBase child = Children[i];

					if (i > 0)
					{
						builder.Append(", ");
					}

					// A null child here throws NullReferenceException.
					builder.Append(child.ToString());
				}
			}

			builder.Append("}");

			return builder.ToString();
		}

		#endregion

		private IList<ModificationBase> _children;
	}
}
