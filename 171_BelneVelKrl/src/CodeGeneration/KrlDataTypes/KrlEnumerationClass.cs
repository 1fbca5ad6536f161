/*
 * Models a KRL enumeration variable as a case-insensitive map from member names to
 * KrlCharArrayClass values, plus the currently selected member in Value. New variables of the same
 * type are made by copying a template's members. The selection starts at whichever member the
 * dictionary enumerates first. Setting Value, or calling SetValue, checks the name against the
 * members, marks HasChanged and raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public class KrlEnumerationClass : KrlComposedCustomTypeClass, IKrlEnumerationClass, IKrlComposedType
	{
		public KrlEnumerationClass()
		{
		}

		public KrlEnumerationClass(string name)
			: base(name)
		{
		}

		public KrlEnumerationClass(string typename, string name) : this(name)
		{
			TypeName = typename;
		}

		public KrlEnumerationClass(string name, KrlEnumerationClass template)
			: this(name, template, true)
		{
		}

		public KrlEnumerationClass(string name, KrlEnumerationClass template, bool usedDefaultValue) : this(name)
		{
			foreach (KeyValuePair<string, KrlCharArrayClass> krlEnumMember in template.EnumMembers)
			{
				KrlCharArrayClass krlCharArrayClass = krlEnumMember.Value;
				// Each member gets a new KrlCharArrayClass, so the copy shares no member objects
				// with the template. The selected value itself is not copied.
				EnumMembers.Add(krlEnumMember.Key, new KrlCharArrayClass(krlEnumMember.Value.Name, krlCharArrayClass.GetString()));
			}

			TypeName = template.TypeName;
			// With usedDefaultValue false, the selection stays null until Value or SetValue is
			// called.
			if (usedDefaultValue)
			{
			    SetDefaultValue();
			}
		}

		public KrlEnumerationClass(string typename, string name, params string[] elements)
			: this(typename, name)
		{
			foreach (string enumElementName in elements)
			{
				EnumMembers.Add(enumElementName, new KrlCharArrayClass(enumElementName, enumElementName));
			}
			SetDefaultValue();
		}

        public Dictionary<string, KrlCharArrayClass> EnumMembers { get; } = new Dictionary<string, KrlCharArrayClass>(StringComparer.OrdinalIgnoreCase);

		private KrlCharArrayClass value;
		public KrlCharArrayClass Value
		{
			get { return value; }
			set
			{
                if (value != null)
				{
                    // The check compares the string content of the given object with the member
                    // names, ignoring case, so an equally named object from another instance is
                    // accepted. A null value skips the check.
                    if (!GetMemberNames().ToList().Contains(value.GetString(), StringComparer.InvariantCultureIgnoreCase))
				    {
					    throw new ArgumentException(string.Format("A Member with the name {0} does not exist", value));
				    }
				}
			    
				this.value = value;
				FireValueChanged();
			}
		}

	    public KrlCharArrayClass this[string memberName]
	    {
	        get
	        {
	            // Accepts the KRL literal form: "#red" and "RED" both find member RED, because the
	            // leading '#' is removed and the match ignores case.
	            memberName = memberName.TrimStart('#');

	            foreach (KeyValuePair<string, KrlCharArrayClass> enumElement in EnumMembers)
	            {
	                if (enumElement.Key.Equals(memberName, StringComparison.InvariantCultureIgnoreCase))
	                {
	                    return enumElement.Value;
	                }
	            }

	            throw new ArgumentException(string.Format("A Member with the name {0} does not exist", memberName));
	        }
	    }

	    public IEnumerable<string> GetMemberNames()
		{
			return EnumMembers.Keys;
		}

		public string GetValue()
		{
			return Value.GetString();
		}

		public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
		{
			if (otherVariable is KrlEnumerationClass)
			{
				var otherEnumVariable = (KrlEnumerationClass) otherVariable;
				List<string> otherVaraibleMemberNames = new List<string>(otherEnumVariable.GetMemberNames());
				// Two enumerations match when their type names are equal ignoring case and they
				// have the same member names in any order, also ignoring case. The selected values
				// are not compared.
				if (!TypeName.Equals(otherEnumVariable.TypeName, StringComparison.InvariantCultureIgnoreCase))
				{
					return false;
				}

				if (otherVaraibleMemberNames.Count != EnumMembers.Count)
				{
					return false;
				}

				foreach (string s in EnumMembers.Keys)
				{
					if (!otherVaraibleMemberNames.Contains(s, StringComparer.InvariantCultureIgnoreCase))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

	    public override void Reset()
		{
		    SetDefaultValue();
		}

	    public virtual void SetValue(string enumValue)
		{
			Value = this[enumValue];
		}

		public override T GetNewInstance<T>(string variableName)
		{
			// T must be a type that KrlEnumerationClass can be assigned to, such as
			// KrlVariableBaseClass. The new instance copies this one as a template and selects the
			// default member.
			if (!typeof(T).IsAssignableFrom(typeof(KrlEnumerationClass)))
			{
				throw new InvalidCastException(string.Format("Type {0} not allowed. Only {1} is allowed.", typeof (T), GetType()));
			}

			return new KrlEnumerationClass(variableName, this) as T;
		}

		public override KrlComposedCustomTypeClass GetNewInstance(string variableName)
		{
			return new KrlEnumerationClass(variableName, this);
		}

		internal void SetDefaultValue()
	    {
	        // Writes the field rather than the Value property, so choosing the default skips
	        // validation and raises no ValueChanged, including when called from Reset.
	        using (var iterator = EnumMembers.Values.GetEnumerator())
	        {
                iterator.MoveNext();
                value = iterator.Current;
	        }
	    }

        protected override void FireValueChanged()
        {
            HasChanged = true;
            base.FireValueChanged();
        }
	}
}
