using System;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;

namespace BelneVel.Atoms.Actions
{
	/// <summary>
	/// The ProfileNode class.
	/// </summary>
	[Serializable]
	public class ProfileNode : NamedDomainObject, IProfileNode
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.ProfileNode

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="ProfileNode"/>.
		/// </summary>
		public ProfileNode()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ProfileNode"/>.
		/// </summary>
		public ProfileNode(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ProfileNode"/>.
		/// </summary>
		public ProfileNode(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ProfileNode"/>.
		/// </summary>
		public ProfileNode(ProfileNode original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Copies Distance and Expression by value from the original.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ProfileNode"/>.
		/// </summary>
		public ProfileNode(ProfileNode original)
			: base(original)
		{
			// Clone path; same value copy as the paste constructor.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="ProfileNode"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public ProfileNode(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Keys must match GetObjectData. GetDouble throws if "_Distance" is missing from the
			// stored data.
			_Distance = info.GetDouble("_Distance");
			// A null Expression round-trips as null.
			_Expression = info.GetString("_Expression");
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the <see cref="ProfileNode"/>.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data first, then Distance and Expression, in the same order they are read.
			base.GetObjectData(info, context);
			info.AddValue("_Distance", _Distance);
			info.AddValue("_Expression", _Expression);
		}

		#endregion


		#region Persistence/Data Methods

		/// <summary>
		/// Reads the one-time serialized data for this <see cref="ProfileNode"/>.
		/// </summary>
		/// <param name="reader">The <see cref="IFieldReader"/> from which to read the data.</param>
		protected override void OnReading(IFieldReader reader)
		{
			// Read order mirrors OnWriting.
			base.OnReading(reader);
			// The field names must stay in step with OnWriting or loaded nodes fall back to
			// whatever the reader returns.
			_Distance = reader.ReadValue<double>("_Distance");
			_Expression = reader.ReadValue<string>("_Expression");
		}

		/// <summary>
		/// Writes the one-time serialized data for this <see cref="ProfileNode"/>.
		/// </summary>
		/// <param name="writer">The <see cref="IFieldWriter"/> to which to write the data.</param>
		protected override void OnWriting(IFieldWriter writer)
		{
			// Base first, then the two value fields.
			base.OnWriting(writer);
			writer.Write("_Distance", _Distance);
			writer.Write("_Expression", _Expression);
		}

		/// <summary>
		/// Callback that notifies the <see cref="ProfileNode"/> that the given <see cref="AutomationObject">referenced object</see> is being removed.
		/// </summary>
		/// <param name="obj">The <see cref="AutomationObject">AutomationObject reference</see> that is being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnRemoved(AutomationComposite obj)
		{
			// This class keeps no references to detach.
			base.OnRemoved(obj);
		}

		/// <summary>
		/// Invoked by the suppler object when it is removed.
		/// </summary>
		/// <param name="obj">The object being removed.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnSupplierRemoved(AutomationObject obj)
		{
			// No supplier references are held here; only the base reacts.
			base.OnSupplierRemoved(obj);

		}

		/// <summary>
		/// Invoked after a copy pasting operation was performed.
		/// </summary>
		/// <param name="copyRoot">Root of the copy hierarchy.</param>
		/// <param name="originalRoot">Root of the original hierarchy.</param>
		/// <param name="original">The <see cref="AutomationObject"/> from which the copy was created.</param>
		/// <remarks>Do not call this method directly.</remarks>
		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			// Only the base remaps references; Distance and Expression are plain values.
			base.OnResolveReferences(copyRoot, originalRoot, original);
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="ProfileNode"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="ProfileNode"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="ProfileNode"/>.</param>
		/// <param name="id">Unique id for the <see cref="ProfileNode"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="ProfileNode"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="ProfileNode"/>.</param>
		/// <returns>New instance of the <see cref="ProfileNode"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new ProfileNode(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="ProfileNode"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="ProfileNode">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="ProfileNode"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new ProfileNode((ProfileNode)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="ProfileNode"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="ProfileNode"/>.</param>
		/// <param name="name">The name of the new <see cref="ProfileNode"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="ProfileNode"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new ProfileNode(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new ProfileNode(this);
		}

		#endregion


		#region Reference Implementation

		/// <summary>
		/// Each field is compared separately so only changed properties raise notifications.
		/// </summary>
		private void SetState(ProfileNode original)
		{
			// This is exact double equality, so 0.1 and 0.1000000001 count as a change. NaN never
			// equals itself, so a NaN distance is always rewritten and notified.
			if (_Distance != original._Distance) {
				_Distance = original._Distance;
				OnPropertyChanged("Distance");
			}

			// Ordinal string equality; null and empty string count as different values.
			if (_Expression != original._Expression) {
				_Expression = original._Expression;
				OnPropertyChanged("Expression");
			}

		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Base first; original must be a ProfileNode.
			base.SetState(original);
			SetState(original as ProfileNode);
		}

		#endregion
		//##ENDRGN
		#endregion

		#region Referenced Objects implementation
		//##RGN:GeneratedCode.ProfileNode.ReferencedObjects

		/// <summary>
		/// Accessor method for the <b>IMotionNode</b> property: MotionNode.
		/// </summary>
		public virtual global::BelneVel.Atoms.Path.IMotionNode MotionNode
		{
			// Looked up through the consumer relation "MotionNode" on each get; nothing is stored
			// here.
			get { return GetConsumer<global::BelneVel.Atoms.Path.IMotionNode>("MotionNode"); }
		}

		#endregion
		//##ENDRGN

		#region Properties

		/// <summary>
		/// Accessor method for the <b>double</b> property: Distance.
		/// </summary>
		public virtual double Distance
		{
			get { return _Distance; }
			// SetField handles the change notification for "Distance".
			set { SetField<double>("Distance", ref _Distance, value); }
		}

		/// <summary>
		/// Accessor method for the <b>string</b> property: Expression.
		/// </summary>
		public virtual string Expression
		{
			get { return _Expression; }
			// SetField handles the change notification for "Expression".
			set { SetField<string>("Expression", ref _Expression, value); }
		}

		#endregion

		#region Opposite Relations
		//##RGN:GeneratedCode.ProfileNode.OppositeRelations

		/// <summary>
		/// Gets the opposite <see cref="BelneVel.Atoms.Actions.IParameterProfile"/> association object.
		/// </summary>
		public virtual global::BelneVel.Atoms.Actions.IParameterProfile ParameterProfile
		{
			// Derived from the parent; it is null when the node is not composed under an
			// IParameterProfile.
			get { return this.Parent as global::BelneVel.Atoms.Actions.IParameterProfile; }
		}

		#endregion
		//##ENDRGN

		#region Persistent Fields
		//##RGN:GeneratedCode.ProfileNode.PersistentAttributes

		/// <summary>
		/// Backing field for the <see cref="Distance"/> property.
		/// </summary>
		[Persistent] private double _Distance;

		/// <summary>
		/// Backing field for the <see cref="Expression"/> property.
		/// </summary>
		[Persistent] private string _Expression;
		//##ENDRGN

		#endregion


		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Tells the object store which interface this object is exposed as.
			get { return typeof(IProfileNode); }
		}
	}
}
