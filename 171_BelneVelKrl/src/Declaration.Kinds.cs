using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl {
	/// <summary>
    /// Encapsulates a declaration with normal statements.
    /// </summary>
    public class DeclarationStatement : Statement {

        public DeclarationStatement(Declaration declaration) {
            this.Declaration = declaration;
        }

        public Declaration Declaration { get; set; }

        public override string Comment {
            // Comments live on the wrapped declaration, so Declaration must not be null.
            get { return this.Declaration.Comment; }
            set { this.Declaration.Comment = value; }
        }

        public override int ParsedFromColumn {
            get { return this.Declaration.ParsedFromColumn; }
        }

        public override int ParsedFromLine {
            get { return this.Declaration.ParsedFromLine; }
        }

        public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
            return this.AppendCommentIfExisting(this.Declaration.ToKrl(version, indentationCounter));
        }
	}


	public abstract class DeclarationWithDataType : DeclarationWithModifiers, Interfaces.IDataTypedItem {
		private DataType type;

		protected DeclarationWithDataType() {}

		protected DeclarationWithDataType(DataType type) {
			Type = type;
		}

		/// <summary>
		/// Overrides base type for custom types, if module is present, and the type is present in typCache
		/// </summary>
		public DataType Type {
			// The getter can change the wrapped custom type by filling in its base type from the
			// model's type cache.
			get {
				var customType = type as CustomDataType;
				if (customType != null && HasModule && Module.HasModel && customType.Type == KnownCustomTypes.Unknown && customType.Name != null 
						&& Module.Model.TypCache.Contains(customType.Name)) {
					customType.Type = Module.Model.TypCache.GetType(customType.Name).Type;
					return customType;
				}
				return type;
			}
			set { type = value; }
		}

		public override KrlElement GetElement(int line, int column) {
			if (column < Type.ParsedFromColumn) {
				return null;
			}
			// Returns the type when the column falls inside the type's text, including the
			// position just after it.
			if (column >= Type.ParsedFromColumn && column <= Type.ParsedFromColumn + Type.ToKrl().Length) {
				return Type;
			}
			return this;
		}
	}

	/// <summary>
	/// Super class for all new declarations, offers some value for understandability and a central point for things
	/// related with modifiers, like <see cref="Global" />, <see cref="Const" />.
	/// </summary>
	public abstract class DeclarationWithModifiers : Declaration {
		private bool globalField;
		public Global GlobalStatement { get; set; }

		/// <summary>
		/// True, if the declaration is marked as global, either on it's own, or by <see cref="HasModule" /><br />
		/// If the declaration is placed in a special module, the property getter will return true, even if the <c>globalField</c> field is false. The property setter will set the <c>globalField</c> field.
		/// </summary>
		public bool Global {
			get {
				// Declarations in special modules always report global, whatever was set.
				if (HasModule && SpecialModules.IsSpecialModule(Module.Path)) {
					return true;
				}
				return globalField;
			}
			set { globalField = value; }
		}

		public bool Const { get; set; }
	}




	/// <summary>
	/// Represents a single declaration and may contain multiple identifiers without presets.
	/// </summary>
	public class DeclarationWithoutPreset : DeclarationWithDataType, Interfaces.IIdentifiable {
		public DeclarationWithoutPreset() {
			Ids = new System.Collections.Generic.List<Id>();
		}

		public DeclarationWithoutPreset(Id id, DataType type)
				: base(type) {
			Ids = new System.Collections.Generic.List<Id>() { id };
		}

		public DeclarationWithoutPreset(string idName, DataType type)
				: base(type) {
			Ids = new System.Collections.Generic.List<Id>() { new Id(idName) };
		}

		/// <summary>
		/// Throws if Ids is empty, and the default constructor leaves it empty.
		/// </summary>
		public Id Id {
			get { return Ids[0]; }
		}

		/// <summary>
		/// Adds the given id at the end of the list of Ids.
		/// </summary>
		public void AddId(Id id) {
			Ids.Add(id);
		}

		public bool Decl { get; set; }

		public Id GetFirstId() {
			return Id;
		}

		public System.Collections.Generic.IList<Id> GetIds() {
			return Ids;
		}

		public System.Collections.Generic.List<Id> Ids { get; set; }

		public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
			var sb = new StringBuilder();
			// Custom types always get DECL, because it cannot be left out for them.
			if (Type is CustomDataType || Decl || ForceDecl()) {
				sb.Append("DECL ");
			}
			if (Global) {
				sb.Append("GLOBAL ");
			}
			sb.Append(Type.ToKrl(version, indentationCounter));
			sb.Append(" ");
			var first = true;
			foreach (var id in Ids) {
				if (first) {
					first = false;
				} else {
					sb.Append(", ");
				}
				sb.Append(id.ToKrl(version, indentationCounter));
			}
			AppendCommentIfExisting(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Throws if the declaration has no ids.
		/// </summary>
		private bool ForceDecl() {
			// The decl is enforced on $SR_CART_BRK_POLY, even if it's not declared as custom type or declared as a decl.
			return Id.Name == "$SR_CART_BRK_POLY";
		}
	}




	/// <summary>
	/// Represents one single declaration with data type and an optional preset.
	/// </summary>
	public class DeclarationWithPreset : DeclarationWithDataType, Interfaces.IConstantHolding, Interfaces.IIdentifiable {
		public DeclarationWithPreset() {}

		/// <summary>
		/// Initialize with name. This constructor is useful if the type will be completed later on.
		/// </summary>
		public DeclarationWithPreset(string name)
				: this(new Id(name)) {}

		/// <summary>
		/// Initialize with id. This constructor is useful if the type will be completed later on.
		/// </summary>
		public DeclarationWithPreset(Id id) {
			Id = id;
		}

		public DeclarationWithPreset(string name, DataType type)
				: this(new Id(name), type) {}

		public DeclarationWithPreset(Id id, DataType type)
				: base(type) {
			Id = id;
		}

		public DeclarationWithPreset(string name, DataType type, Constant constant)
				: this(new Id(name), type, constant) {}

		public DeclarationWithPreset(Id id, DataType type, Constant constant)
				: base(type) {
			Id = id;
			Constant = constant;
		}

		public Interfaces.IConstant Constant { get; set; }

		public string Identifier {
			// Uses Id.ToKrl, so array indices are part of the identifier.
			get { return Id.ToKrl(); }
		}

		public Id Id { get; set; }

		/// <summary>
		/// Sets id field to given id, overriding any value that was set before.
		/// </summary>
		public void AddId(Id id) {
			// There is only one id, so the old one is replaced rather than added to.
			Id = id;
		}

		public bool Decl { get; set; }

		public Id GetFirstId() {
			return Id;
		}

		public System.Collections.Generic.IList<Id> GetIds() {
			// Returns a new list each time, so adding to it does not change the declaration.
			return new System.Collections.Generic.List<Id> { Id };
		}

		public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
			var sb = new StringBuilder();
			if (Type is CustomDataType || Decl) {
				sb.Append("DECL ");
			}
			if (Global) {
				sb.Append("GLOBAL ");
			}
			if (Const) {
				sb.Append("CONST ");
			}
			sb.Append(Type.ToKrl(version, indentationCounter));
			sb.Append(" ");
			sb.Append(Id.ToKrl(version, indentationCounter));
			if (Constant != null) {
				sb.Append("=");
				sb.Append(Constant.ToKrl(version, indentationCounter));
			}
			AppendCommentIfExisting(sb);
			return sb.ToString();
		}
	}




	/// <summary>
	/// Represents a declaration with a preset. Usually used for arrays.
	/// </summary>
	public class DeclArrayPreset : Declaration, Interfaces.IConstantHolding {

		public IdReference IdReference { get; set; }

		public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
			var sb = new StringBuilder();
			// Throws if Constant is null, even though the preset declaration itself allows a null
			// Constant.
			sb.Append(string.Format("{0}={1}", IdReference.ToKrl(version, indentationCounter), Constant.ToKrl(version, indentationCounter)));
			AppendCommentIfExisting(sb);
			return sb.ToString();
		}

		public Interfaces.IConstant Constant { get; set; }

		public string Identifier {
			get { return IdReference.ToKrl(); }
		}
	}
}
