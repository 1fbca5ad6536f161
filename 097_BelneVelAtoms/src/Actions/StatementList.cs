using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.Runtime.Serialization;
using BelneVel.Atoms;

namespace BelneVel.Atoms.Actions
{
	/// <summary>
	/// Represents a list of statements.
	/// </summary>
	[Serializable]
	public class StatementList : NamedDomainObject, IStatementList
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.StatementList

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="StatementList"/>.
		/// </summary>
		public StatementList()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StatementList"/>.
		/// </summary>
		public StatementList(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StatementList"/>.
		/// </summary>
		public StatementList(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StatementList"/>.
		/// </summary>
		public StatementList(StatementList original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// StatementList has no fields of its own; the child statements come from the
			// composition.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StatementList"/>.
		/// </summary>
		public StatementList(StatementList original)
			: base(original)
		{
			// Clone path; only base state is copied.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="StatementList"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public StatementList(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="StatementList"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="StatementList"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="StatementList"/>.</param>
		/// <param name="id">Unique id for the <see cref="StatementList"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="StatementList"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="StatementList"/>.</param>
		/// <returns>New instance of the <see cref="StatementList"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new StatementList(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="StatementList"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="StatementList">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="StatementList"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new StatementList((StatementList)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="StatementList"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="StatementList"/>.</param>
		/// <param name="name">The name of the new <see cref="StatementList"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="StatementList"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new StatementList(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new StatementList(this);
		}

		#endregion


		#region Reference Implementation

		/// <summary>
		/// Empty because the statements are composed children, not fields.
		/// </summary>
		private void SetState(StatementList original)
		{
		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Base first, then this type's (empty) state.
			base.SetState(original);
			SetState(original as StatementList);
		}

		#endregion
		//##ENDRGN
		#endregion

		#region Referenced Objects implementation
		//##RGN:GeneratedCode.StatementList.ReferencedObjects

		/// <summary>
		/// Accessor method for the <b>IDomainObjectList{IStatement}</b> property: Statements.
		/// </summary>
		[Editor(typeof(global::Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(UITypeEditor))]
		public virtual global::Syritia.ObjectStore.DomainObjects.IDomainObjectList<global::BelneVel.Atoms.Actions.IStatement> Statements
		{
			// A new wrapper is created per get over the composed children named "Statements";
			// order and contents come from the object store.
			get { return new global::Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IStatement>(this, "Statements"); }
		}

		#endregion
		//##ENDRGN


		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Tells the object store which interface this object is exposed as.
			get { return typeof(IStatementList); }
		}
	}
}
