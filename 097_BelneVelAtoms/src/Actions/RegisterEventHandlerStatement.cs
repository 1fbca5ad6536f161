using System;
using System.Drawing.Design;
using System.Linq;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;

namespace BelneVel.Atoms.Actions
{
	/// <summary>
	/// Represents a statement for registering or unregistering event handlers.
	/// </summary>
	[Serializable]
	public class RegisterEventHandlerStatement : Statement, IRegisterEventHandlerStatement
	{
		#region Generated code and regions
		// WARNING - DO NOT MODIFY THIS GENERATED DOMAIN OBJECT IMPLEMENTATION
		//##RGN:GeneratedCode.RegisterEventHandlerStatement

		#region Constructors and Initializers

		/// <summary>
		/// Creates a new instance of the <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		public RegisterEventHandlerStatement()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		public RegisterEventHandlerStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		public RegisterEventHandlerStatement(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		public RegisterEventHandlerStatement(RegisterEventHandlerStatement original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			// Copies Subscribe from the original.
			SetState(original);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		public RegisterEventHandlerStatement(RegisterEventHandlerStatement original)
			: base(original)
		{
			// Clone path; same value copy as the paste constructor.
			SetState(original);
		}

		#endregion


		#region De-Serialization constructors and GetObjectData method

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisterEventHandlerStatement"/> class using serialized data.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public RegisterEventHandlerStatement(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// GetBoolean throws if "_Subscribe" is absent, so the key must match GetObjectData.
			_Subscribe = info.GetBoolean("_Subscribe");
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		/// <param name="info">Serialization data storage.</param>
		/// <param name="context">Streaming context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data first, then the flag.
			base.GetObjectData(info, context);
			info.AddValue("_Subscribe", _Subscribe);
		}

		#endregion


		#region Persistence/Data Methods

		/// <summary>
		/// Reads the one-time serialized data for this <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		/// <param name="reader">The <see cref="IFieldReader"/> from which to read the data.</param>
		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// The name must match OnWriting.
			_Subscribe = reader.ReadValue<bool>("_Subscribe");
		}

		/// <summary>
		/// Writes the one-time serialized data for this <see cref="RegisterEventHandlerStatement"/>.
		/// </summary>
		/// <param name="writer">The <see cref="IFieldWriter"/> to which to write the data.</param>
		protected override void OnWriting(IFieldWriter writer)
		{
			// Base first, then the flag, mirroring OnReading.
			base.OnWriting(writer);
			writer.Write("_Subscribe", _Subscribe);
		}

		#endregion


		#region Factory Methods

		/// <summary>
		/// Creates a new instance of <see cref="RegisterEventHandlerStatement"/> used while reading an <see cref="AutomationObject"/> from the data service.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="RegisterEventHandlerStatement"/>.</param>
		/// <param name="container">The <see cref="AutomationComposite"/> that will contain the <see cref="RegisterEventHandlerStatement"/>.</param>
		/// <param name="id">Unique id for the <see cref="RegisterEventHandlerStatement"/> that will be created.</param>
		/// <param name="name">Name of the <see cref="RegisterEventHandlerStatement"/> that will be created.</param>
		/// <param name="index">Zero-based index in the container.</param>
		/// <param name="switches">Switches.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the <see cref="RegisterEventHandlerStatement"/>.</param>
		/// <returns>New instance of the <see cref="RegisterEventHandlerStatement"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new RegisterEventHandlerStatement(root, container, id, name, index, switches, parent);
		}

		/// <summary>
		/// Creates a new instance of <see cref="RegisterEventHandlerStatement"/> used in Copy/paste operations.
		/// </summary>
		/// <param name="original">The original <see cref="RegisterEventHandlerStatement">on which the new object will be based</see>.</param>
		/// <param name="parent">The <see cref="AutomationComposite"/> that will be the parent of the copy.</param>
		/// <param name="args">Arguments for the copy/paste operation, such as the translation table.</param>
		/// <returns>New instance of the <see cref="RegisterEventHandlerStatement"/>.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new RegisterEventHandlerStatement((RegisterEventHandlerStatement)original, parent, args);
		}

		/// <summary>
		/// Creates a new instance of <see cref="RegisterEventHandlerStatement"/> used when adding or moving an <see cref="AutomationObject"/> in the hierarchy.
		/// </summary>
		/// <param name="root">The <see cref="AutomationRoot"/> that will contain the <see cref="RegisterEventHandlerStatement"/>.</param>
		/// <param name="name">The name of the new <see cref="RegisterEventHandlerStatement"/>.</param>
		/// <param name="args">A set of key/value pairs used to initialize the object.</param>
		/// <returns>New instance of the <see cref="RegisterEventHandlerStatement"/>.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new RegisterEventHandlerStatement(root, name, args);
		}

		/// <summary>
		/// Creates a clone of this <see cref="AutomationObject"/>.
		/// </summary>
		public override AutomationObject Clone()
		{
			return new RegisterEventHandlerStatement(this);
		}

		#endregion


		#region Reference Implementation

		private void SetState(RegisterEventHandlerStatement original)
		{
			// Notifies only on an actual change of the flag.
			if (_Subscribe != original._Subscribe) {
				_Subscribe = original._Subscribe;
				OnPropertyChanged("Subscribe");
			}

		}

		/// <summary>
		/// Sets the field values of this <see cref="AutomationObject"/> to the values of another.
		/// </summary>
		/// <param name="original">The original <see cref="AutomationObject"/>.</param>
		protected override void SetState(AutomationObject original)
		{
			// Base first; original must be a RegisterEventHandlerStatement.
			base.SetState(original);
			SetState(original as RegisterEventHandlerStatement);
		}

		#endregion
		//##ENDRGN
		#endregion

		#region Properties

		/// <summary>
		/// Accessor method for the <b>bool</b> property: Subscribe.
		/// </summary>
		public virtual bool Subscribe
		{
			get { return _Subscribe; }
			// SetField handles the change notification for "Subscribe".
			set { SetField<bool>("Subscribe", ref _Subscribe, value); }
		}

		#endregion

		#region Persistent Fields
		//##RGN:GeneratedCode.RegisterEventHandlerStatement.PersistentAttributes

		/// <summary>
		/// Backing field for the <see cref="Subscribe"/> property.
		/// </summary>
		[Persistent] private bool _Subscribe;
		//##ENDRGN

		#endregion


		/// <summary>
		/// Interface type
		/// </summary>
		public override global::System.Type InterfaceType
		{
			// Tells the object store which interface this object is exposed as.
			get { return typeof(IRegisterEventHandlerStatement); }
		}
	}
}
