using System;
using System.Drawing.Design;
using System.Linq;
using Syritia.Internal.ObjectStore.Model;
using System.Runtime.Serialization;
using BelneVel.Atoms;

namespace BelneVel.Atoms.Actions
{
	/// <summary>
	/// The Statement class.
	/// </summary>
	[Serializable]
	public class Statement : NamedDomainObject, IStatement
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.Statement

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="Statement"/>.
		/// </summary>
		public Statement()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Statement"/>.
		/// </summary>
		public Statement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Statement"/>.
		/// </summary>
		public Statement(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Statement"/>.
		/// </summary>
		public Statement(Statement original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Statement has no fields of its own; this keeps the copy chain uniform with
			// subclasses.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="Statement"/>.
		/// </summary>
		public Statement(Statement original)
			: base(original)
		{
			// Clone path; only base state is copied.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="Statement"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public Statement(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="Statement"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="Statement"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="Statement"/>.</param>
		/// <param name="id">Unique id for the <see cref="Statement"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="Statement"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="Statement"/>.</param>
		/// <returns>New instance of the <see cref="Statement"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			// Used by the data service when loading; the subclasses supply their own overrides so
			// the right type is built.
			return new Statement(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="Statement"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="Statement">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="Statement"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new Statement((Statement)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="Statement"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="Statement"/>.</param>
		/// <param name="name">The name of the new <see cref="Statement"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="Statement"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new Statement(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new Statement(this);
		}

		#endregion


		#region Reference Implementation

		/// <summary>
		/// Empty because Statement adds no persistent fields.
		/// </summary>
		private void SetState(Statement original)
		{
		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Subclass overrides call this before their own private SetState, so base fields are
			// set first.
			base.SetState(original);
			// The cast yields null for a non-Statement; the empty overload ignores it.
			SetState(original as Statement);
		}

		#endregion
		//##ENDRGN
		#endregion


		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Subclasses override this with their own interface type.
			get { return typeof(IStatement); }
		}
	}
}
