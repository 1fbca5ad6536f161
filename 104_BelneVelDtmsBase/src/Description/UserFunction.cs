/*
 * Describes one entry of a DTM's function menu and can run it. The public constructors differ in
 * what the entry does: a Func<bool> callback, a GUI type, or a FunctionAttribute plus MethodInfo
 * invoked on the owner. CreateSubmenu builds entries with no action whose Subfunctions hold
 * children. Every constructor passes through the private owner constructor, which rejects a null
 * owner and creates a subfunction collection that reports changes to the owner's function list.
 * Label and help come from ILocalizable, resolved either from resource names through the owner or
 * from fixed per-culture dictionaries, keyed on the owner's current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Description
{
	[System.CLSCompliant(false)]
	public class UserFunction : IOwnedByDtm
	{
		internal readonly ILocalizable Help;
		internal readonly ILocalizable Label;
		private readonly IFunctionCollectionBase subfunctions;
		private MethodInfo method;
		private object instance;

		public IDtmBase Owner { get; private set; }

		public UserLevels AvailableForUsers { get; private set; }

		public OperationPhases AvailableInPhases { get; private set; }

		public DtmStates AvailableInStates { get; private set; }

		public bool Checked { get; private set; }

		public bool CreatesGui { get; private set; }

		public bool Enabled { get; private set; }

		public Type GuiType { get; private set; }

		public bool HasGui
		{
			get { return GuiType != null; }
		}

		public bool Hidden { get; private set; }

		public int Id { get; internal set; }

		public bool IsStandardFunction
		{
			get { return StandardFunction != FdtStandardFunction.Undefined; }
		}

		public bool Separator { get; private set; }

		public FdtStandardFunction StandardFunction { get; private set; }

		public IFunctionCollectionBase Subfunctions
		{
			get { return subfunctions; }
		}

		public bool Toggle { get; private set; }

		public string CommandId { get; private set; }

		internal bool AllowMultipleInvokations { get; private set; }

		/// <summary>
		/// The chained constructor runs first, so owner, label and help are checked before the
		/// callback. The delegate is split into MethodInfo and Target, and for a static method the
		/// target is null.
		/// </summary>
		public UserFunction(IDtmBase owner, bool createsGui, UserLevels users, OperationPhases phases, DtmStates states,
			bool multipleCallsAllowed, Func<bool> callBack, string labelResource, string helpTextResource)
			: this(owner, labelResource, helpTextResource)
		{
			if (callBack == null)
			{
				throw new ArgumentNullException("callBack");
			}

			StandardFunction = FdtStandardFunction.Undefined;
			Checked = false;
			Toggle = false;
			Enabled = true;
			Hidden = false;
			Separator = false;
			GuiType = null;
			CreatesGui = createsGui;
			AvailableForUsers = users;
			AvailableInPhases = phases;
			AvailableInStates = states;
			method = callBack.Method;
			instance = callBack.Target;
			AllowMultipleInvokations = multipleCallsAllowed;
			CommandId = String.Empty;
		}

		/// <summary>
		/// No method is stored, so Invoke returns false. GuiType carries the behavior, and
		/// CreatesGui stays false.
		/// </summary>
		public UserFunction(IDtmBase owner, UserLevels users, OperationPhases phases, DtmStates states,
			bool multipleCallsAllowed, Type guiType, string labelResource, string helpTextResource)
			: this(owner, labelResource, helpTextResource)
		{
			if (guiType == null)
			{
				throw new ArgumentNullException("guiType");
			}

			StandardFunction = FdtStandardFunction.Undefined;
			Checked = false;
			Toggle = false;
			Enabled = true;
			Hidden = false;
			Separator = false;
			GuiType = guiType;
			CreatesGui = false;
			AvailableForUsers = users;
			AvailableInPhases = phases;
			AvailableInStates = states;
			method = null;
			instance = null;
			AllowMultipleInvokations = multipleCallsAllowed;
			CommandId = String.Empty;
		}

		public UserFunction(IDtmBase owner, bool createsGui, UserLevels users, OperationPhases phases, DtmStates states,
			bool multipleCallsAllowed, Func<bool> callBack, Dictionary<CultureInfo, string> label,
			Dictionary<CultureInfo, string> help)
			: this(owner, label, help)
		{
			if (callBack == null)
			{
				throw new ArgumentNullException("callBack");
			}

			StandardFunction = FdtStandardFunction.Undefined;
			Checked = false;
			Toggle = false;
			Enabled = true;
			Hidden = false;
			Separator = false;
			GuiType = null;
			CreatesGui = createsGui;
			AvailableForUsers = users;
			AvailableInPhases = phases;
			AvailableInStates = states;
			method = callBack.Method;
			instance = callBack.Target;
			AllowMultipleInvokations = multipleCallsAllowed;
			CommandId = String.Empty;
		}

		/// <summary>
		/// Chains to the resource-name constructor, so the attribute's Label and HelpText must be
		/// non-empty. The method runs on the owner itself. Subfunctions is replaced by a read-only
		/// empty collection, so these entries take no children.
		/// </summary>
		public UserFunction(IDtmBase owner, FunctionAttribute attribute, MethodInfo method)
			: this(owner, attribute.Label, attribute.HelpText)
		{
			Owner = owner;
			StandardFunction = attribute.StandardFunction;
			Checked = false;
			Toggle = false;
			Enabled = true;
			Hidden = false;
			Separator = false;
			GuiType = null;
			CreatesGui = attribute.CreatesGui;
			AvailableForUsers = attribute.Users;
			AvailableInPhases = attribute.Phases;
			AvailableInStates = attribute.States;
			this.method = method;
			instance = owner;
			AllowMultipleInvokations = attribute.MultipleCallsAllowed;
			subfunctions = new EmptyFunctionCollection();
			CommandId = attribute.CommandId;
		}

		/// <summary>
		/// The FunctionAttribute is read from the UserInterface type. Passing a null method leaves
		/// Invoke returning false, and GuiType marks the entry as a GUI function.
		/// </summary>
		internal UserFunction(IDtmBase owner, FunctionReferenceAttribute attribute)
			: this(owner, AttributeHelper.GetAttribute<FunctionAttribute>(attribute.UserInterface), null)
		{
			GuiType = attribute.UserInterface;
		}

		/// <summary>
		/// Every constructor ends here first, and the SubfunctionCollection created here stays
		/// unless a later constructor replaces it.
		/// </summary>
		private UserFunction(IDtmBase owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			Owner = owner;
			subfunctions = new SubfunctionCollection(this);
		}

		private UserFunction(IDtmBase owner, string labelResource, string helpTextResource)
			: this(owner)
		{
			if (string.IsNullOrEmpty(labelResource))
			{
				throw new ArgumentNullException("labelResource");
			}

			if (string.IsNullOrEmpty(helpTextResource))
			{
				throw new ArgumentNullException("helpTextResource");
			}

			Label = new DynamicLocalizable(owner, labelResource);
			Help = new DynamicLocalizable(owner, helpTextResource);
		}

		private UserFunction(IDtmBase owner, Dictionary<CultureInfo, string> label, Dictionary<CultureInfo, string> helpText)
			: this(owner)
		{
			if (label == null)
			{
				throw new ArgumentNullException("label");
			}

			if (helpText == null)
			{
				throw new ArgumentNullException("helpText");
			}

			Label = new StaticLocalizable(owner, label);
			Help = new StaticLocalizable(owner, helpText);
		}

		/// <summary>
		/// The object initializer can set private fields because it runs inside the class. With
		/// method null, Invoke returns false. The entry is open to all users, phases and states and
		/// keeps the writable subfunction collection for children.
		/// </summary>
		public static UserFunction CreateSubmenu(IDtmBase owner, Dictionary<CultureInfo, string> label,
			Dictionary<CultureInfo, string> helpText)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			if (label == null)
			{
				throw new ArgumentNullException("label");
			}

			if (helpText == null)
			{
				throw new ArgumentNullException("helpText");
			}

			return new UserFunction(owner, label, helpText)
			{
				Owner = owner,
				CreatesGui = false,
				Checked = false,
				Toggle = false,
				Enabled = true,
				Hidden = false,
				Separator = false,
				StandardFunction = FdtStandardFunction.Undefined,
				GuiType = null,
				AvailableForUsers = UserLevels.All,
				AvailableInPhases = OperationPhases.All,
				AvailableInStates = DtmStates.All,
				AllowMultipleInvokations = true,
				instance = null,
				method = null
			};
		}

		/// <summary>
		/// Same as the dictionary overload, but label and help are resource names looked up through
		/// the owner per culture.
		/// </summary>
		public static UserFunction CreateSubmenu(IDtmBase owner, string labelResource, string helpTextResource)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			if (string.IsNullOrEmpty(labelResource))
			{
				throw new ArgumentNullException("labelResource");
			}
			if (string.IsNullOrEmpty(helpTextResource))
			{
				throw new ArgumentNullException("helpTextResource");
			}

			return new UserFunction(owner, labelResource, helpTextResource)
			{
				Owner = owner,
				CreatesGui = false,
				Checked = false,
				Toggle = false,
				Enabled = true,
				Hidden = false,
				Separator = false,
				StandardFunction = FdtStandardFunction.Undefined,
				GuiType = null,
				AvailableForUsers = UserLevels.All,
				AvailableInPhases = OperationPhases.All,
				AvailableInStates = DtmStates.All,
				AllowMultipleInvokations = true,
				instance = null,
				method = null
			};
		}

		public string GetHelp()
		{
			return Help.GetValue();
		}

		public string GetLabel()
		{
			return Label.GetValue();
		}

		/// <summary>
		/// Returns false when no method is stored, as for submenus and GUI-type functions.
		/// Otherwise the method runs on instance through the Invoke extension. A null result counts
		/// as false, and any other result must be a bool or the cast throws.
		/// </summary>
		internal bool Invoke()
		{
			if (method == null)
			{
				return false;
			}

			return (bool)(this.Invoke(instance, method, null) ?? false);
		}

		internal interface ILocalizable
		{
			string GetValue();
		}

		private class DynamicLocalizable : ILocalizable
		{
			private readonly Dictionary<CultureInfo, string> content = new Dictionary<CultureInfo, string>();
			private readonly IDtmBase owner;
			private readonly string resource;

			public DynamicLocalizable(IDtmBase owner, string resource)
			{
				this.owner = owner;
				this.resource = resource;
			}

			/// <summary>
			/// Each culture causes one GetLocalizedString call. The call is made inside the lock,
			/// so two threads cannot both add the key, and later calls reuse the cached text. For
			/// example, the first call under de-DE looks up and stores the string, and switching to
			/// en-US causes a second lookup.
			/// </summary>
			public string GetValue()
			{
				var key = owner.CurrentCulture;

				lock (content)
				{
					if (!content.ContainsKey(key))
					{
						content.Add(key, owner.GetLocalizedString(resource));
					}
				}

				return content[key];
			}
		}

		/// <summary>
		/// Used for attribute-based functions. It is built read-only, and its FireChanged throws
		/// NotSupportedException.
		/// </summary>
		private class EmptyFunctionCollection : FunctionCollectionBase
		{
			public EmptyFunctionCollection()
				: base(isReadOnly: true)
			{
			}

			protected override void FireChanged()
			{
				throw new NotSupportedException();
			}
		}

		private class StaticLocalizable : ILocalizable
		{
			private readonly Dictionary<CultureInfo, string> content = new Dictionary<CultureInfo, string>();
			private readonly IDtmBase owner;

			public StaticLocalizable(IDtmBase owner, Dictionary<CultureInfo, string> values)
			{
				this.owner = owner;
				// The caller's dictionary is stored by reference in place of the initializer's
				// empty one, so later changes by the caller show through.
				content = values;
			}

			/// <summary>
			/// Walks from the current culture up its Parent chain until a key matches, for example
			/// de-CH, then de, then the invariant culture. The invariant culture is its own parent,
			/// which ends the walk. Then whichever value the dictionary enumerates first is
			/// returned, or null if it is empty.
			/// </summary>
			public string GetValue()
			{
				var key = owner.CurrentCulture;

				while (!content.ContainsKey(key))
				{
					if (Object.Equals(key, key.Parent))
					{
						foreach (var fallback in content.Values)
						{
							return fallback;
						}

						return null;
					}

					key = key.Parent;
				}

				return content[key];
			}
		}

		private class SubfunctionCollection : FunctionCollectionBase
		{
			public SubfunctionCollection(UserFunction owner)
				: base(isReadOnly: false)
			{
				Owner = owner;
			}

			public UserFunction Owner { get; private set; }

			/// <summary>
			/// Changes to a submenu's children are reported through the owning DTM's
			/// Functions.Changed notifier.
			/// </summary>
			protected override void FireChanged()
			{
				Owner.Owner.Functions.Changed.Notify();
			}
		}
	}
}
