/*
 * Models a KRL structure variable as a case-insensitive map from member names to member variables.
 * A struct is built either from explicit member variables, which are kept as given, or from a
 * template struct, which is copied member by member into fresh default-valued variables. Every
 * member's ValueChanged is subscribed, so a change to any member raises the struct's own event.
 * Reset suppresses these forwarded events until all members are reset. Members are read and
 * written by name, and the indexer also resolves dotted paths into nested structs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public class KrlStructClass : KrlComposedCustomTypeClass, IKrlStruct
    {
        /// <summary>
        /// Keys ignore case, so "X" and "x" name the same member and cannot both be added.
        /// </summary>
        public readonly Dictionary<string, KrlVariableBaseClass> StructInternals =
            new Dictionary<string, KrlVariableBaseClass>(StringComparer.OrdinalIgnoreCase);

        public KrlStructClass()
            : base()
        {
        }

        public KrlStructClass(string name)
            : base(name)
        {
        }

        public KrlStructClass(string name, KrlStructClass template)
            : this(name)
        {
            // Copies only the structure: the members are new instances with default values, not
            // the template's current values.
            FillStructInternals(template, this);
            TypeName = template.TypeName;
        }

        public KrlStructClass(string typeName, IEnumerable<KrlVariableBaseClass> variables)
            : this(typeName, string.Empty, variables)
        {
        }

        public KrlStructClass(string typeName, params KrlVariableBaseClass[] variables)
            : this(typeName, string.Empty, variables)
        {
        }

        public KrlStructClass(string typeName, string name, IEnumerable<KrlVariableBaseClass> variables)
            : this(name)
        {
            FillStructInternals(variables);
            TypeName = typeName;
        }

        public KrlStructClass(string typeName, string name, params KrlVariableBaseClass[] variables)
            : this(name)
        {
            FillStructInternals(variables);
            TypeName = typeName;
        }

        public virtual KrlVariableBaseClass this[string name]
        {
            get
            {
                if (StructInternals.ContainsKey(name))
                {
                    return StructInternals[name];
                }
                // A name that is not a direct member is treated as a dotted path such as "POS.X"
                // and resolved through nested structs by InterpretExpression.
                return InterpretExpression(name);
            }
            private set
            {
                var pruefenderWert = StructInternals[name];
                // A replacement must keep the member's exact runtime type. The name must already
                // exist, because reading StructInternals[name] throws for a missing key.
                if (pruefenderWert.GetType() != value.GetType())
                    throw new InvalidCastException(string.Format("Invalid cast from {0} to {1}", value.GetType(),
                                                                     pruefenderWert.GetType()));

                StructInternals[name] = value;
            }
        }

        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
                if (otherVariable is KrlStructClass)
                {
                    KrlStructClass other = otherVariable as KrlStructClass;
                    List<string> otherVaraibleMemberNames = new List<string>(other.GetMemberNames());

                    // Unlike the enumeration check, the type name and member names here are
                    // compared case-sensitively, even though the dictionaries themselves ignore
                    // case.
                    if (!TypeName.Equals(other.TypeName))
                    {
                        return false;
                    }

                    if (otherVaraibleMemberNames.Count != StructInternals.Count)
                    {
                        return false;
                    }

                    foreach (string s in StructInternals.Keys)
                    {
                        if (!otherVaraibleMemberNames.Contains(s))
                        {
                            return false;
                        }
                    }

                    // Überprüfe die Typen der Members
                    foreach (var entry in StructInternals)
                    {
                        // Members must have the same runtime class. For composed members, the next
                        // loop also compares their inner structure recursively, so two structs
                        // whose members share classes and names but differ in a nested struct's
                        // layout do not match.
                        if (other.GetTypeOfMember(entry.Key) != GetTypeOfMember(entry.Key))
                        {
                            return false;
                        }
                    }

                    foreach (var entry in StructInternals)
                    {

                        if (entry.Value is KrlComposedCustomTypeClass)
                        {
                            KrlComposedCustomTypeClass member =
                                entry.Value as KrlComposedCustomTypeClass;
                            if (!member.IsTypeOf(other[entry.Key] as KrlComposedCustomTypeClass))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }

            return false;
        }

        public override void Reset()
        {
            // Setting EditingValues makes FireValueChanged return early, so each member's reset,
            // forwarded through its subscription, is ignored. The single call after clearing the
            // flag raises one event for the whole reset.
            EditingValues = true;
            foreach (var entry in StructInternals)
            {
                entry.Value.Reset();
            }
            EditingValues = false;
            FireValueChanged();
        }
       
        public string[] GetMemberNames()
        {
            // Returns a new array, so the caller may change it without touching the struct.
            string[] memberNames = new string[StructInternals.Count];
            StructInternals.Keys.CopyTo(memberNames, 0);
            return memberNames;
        }

        public Type GetTypeOfMember(string name)
        {
            return StructInternals[name].GetType();
        }

        public virtual void SetValue(string name, object value)
        {
            // Goes through the indexer, so dotted paths such as "POS.X" are accepted here, unlike
            // in GetValue.
            KrlVariableBaseClass member = this[name];
            var variable = member as IKrlBaseType;
            // The checks run in this order. Base types take the object as is, and char arrays take
            // it as a string, with a non-string becoming null. Frames need a double[], and
            // enumerations need a member name string, with or without '#'. Any other member, such
            // as a nested struct, throws.
            if (variable != null)
            {
                variable.SetValue(value);
                return;
            }
            var krlCharArray = member as KrlCharArrayClass;
            if (krlCharArray != null)
            {
                krlCharArray.SetString(value as string);
                return;
            }

            var krlFrame = member as KrlFrameClass;
            if (krlFrame != null)
            {
                krlFrame.SetValues((double[])value);
                return;
            }

            var krlEnum = member as KrlEnumerationClass;
            if (krlEnum != null)
            {
                krlEnum.Value = krlEnum[(string)value];
                return;
            }
            throw new InvalidOperationException("SetValue() not allowed on Composed Types");
        }

        public object GetValue(string name)
        {
            // Looks the name up directly, so only direct members work and a dotted path throws
            // KeyNotFoundException.
            KrlVariableBaseClass member = StructInternals[name];

            // Enumerations are checked first and return the selected KrlCharArrayClass rather than
            // a plain value.
            var enumerationMember = member as KrlEnumerationClass;
            if (enumerationMember != null)
            {
                return enumerationMember.Value;
            }

            var variable = member as IKrlBaseType;
            if (variable != null)
            {
                return variable.GetValue();
            }
            throw new InvalidOperationException("GetValue() not allowed on Composed Types");
        }

        public T GetTypedValue<T>(string name)
        {
            object value = GetValue(name);

            KrlComposedCustomTypeClass memberAsComposedType = StructInternals[name] as KrlComposedCustomTypeClass;

            if (memberAsComposedType is KrlEnumerationClass)
            {
                KrlCharArrayClass valueAsEnum = value as KrlCharArrayClass;
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)valueAsEnum.GetString();
                }
                else if (typeof(T) == typeof(KrlCharArrayClass))
                {
                    return (T) (object) valueAsEnum;
                }

                throw new InvalidOperationException("Only string and KrlCharArray allowed as generic parameter");
            }

            // This is a plain cast, so unboxing must match exactly. If a member's GetValue returns
            // a boxed int 5, GetTypedValue<int> gives 5, but GetTypedValue<double> throws
            // InvalidCastException.
            return (T)value;
        }


        public override T GetNewInstance<T>(string variableName)
        {
            // T must be assignable from KrlStructClass, for example KrlVariableBaseClass or
            // KrlStructClass. The result is built from this struct as a template.
            if (!typeof(T).IsAssignableFrom(typeof(KrlStructClass)))
            {
                throw new InvalidCastException(
                    string.Format("Type {0} not allowed. Only {1} is allowed.",
                                  typeof(T), GetType()));
            }
            return new KrlStructClass(variableName, this) as T;
        }

        public override KrlComposedCustomTypeClass GetNewInstance(string variableName)
        {
            return new KrlStructClass(variableName, this);
        }

        protected override void FireValueChanged()
        {
            // While editing, a change is neither recorded in HasChanged nor forwarded. The next
            // call after editing ends sets HasChanged itself.
            if (EditingValues)
            {
                return;
            }
            HasChanged = true;
            base.FireValueChanged();
        }

        private static void FillStructInternals(KrlStructClass sourceKrlStruct, KrlStructClass targetKrlStruct)
        {
            foreach (KeyValuePair<string, KrlVariableBaseClass> entry in sourceKrlStruct.StructInternals)
            {
                // Base and predefined types are recreated with their parameterless constructor and
                // keep only the member name. Composed members are cloned through their own
                // GetNewInstance, which recurses into nested structs and enumerations. Members of
                // any other kind are not copied.
                if (entry.Value is IKrlBaseType || entry.Value is KrlPredefinedTypesClass)
                {
                    KrlVariableBaseClass clone = System.Activator.CreateInstance(entry.Value.GetType()) as KrlVariableBaseClass;
                    clone.Name = entry.Value.Name;
                    targetKrlStruct.StructInternals.Add(entry.Key, clone);
                    // Subscribes on the target, so a change to the clone raises the new struct's
                    // event, not the template's.
                    clone.ValueChanged += ((sender, e) => { targetKrlStruct.FireValueChanged(); });
                }
                else if (entry.Value is KrlComposedCustomTypeClass)
                {
                    var entryAsComposedType = entry.Value as KrlComposedCustomTypeClass;
                    var cloned = entryAsComposedType.GetNewInstance(entryAsComposedType.Name);
                    targetKrlStruct.StructInternals.Add(entry.Key, cloned);
                    cloned.ValueChanged += ((sender, e) => { targetKrlStruct.FireValueChanged(); });
                }
            }
        }

        private KrlVariableBaseClass InterpretExpression(string expression)
        {
            int memberPoint = expression.IndexOf('.');

            // Only the first segment is resolved here, and the rest goes to the member's indexer,
            // so "A.B.C" recurses once per dot. An expression that starts with a dot or contains
            // none throws ArgumentException.
            if (memberPoint > 0)
            {
                string firstMember = expression.Substring(0, memberPoint);
                string subExpression = expression.Remove(0, memberPoint + 1);

                if (!StructInternals.ContainsKey(firstMember))
                {
                    throw new ArgumentException(string.Format("Member {0} not found in Struct-Type {1}", firstMember, TypeName));
                }
                var member = StructInternals[firstMember] as KrlStructClass;
                if (member == null)
                {
                    throw new ArgumentException("Member " + firstMember + " not of Struct-Type");
                }

                return member[subExpression];
            }
                throw new ArgumentException("Member " + expression + " not found in Struct-Type " + TypeName);
        }

        private void FillStructInternals(IEnumerable<KrlVariableBaseClass> variables)
        {
            foreach (KrlVariableBaseClass variable in variables)
            {
                // Members are kept by reference, not copied, and keyed by their own Name. That
                // name must be non-empty and not already used, ignoring case. On failure, the
                // members before the bad one remain added.
                if (variable.Name.Equals(string.Empty))
                {
                    throw new InvalidOperationException(string.Format("A Member of the type {0} is declared without Name", variable.GetType()));
                }
                
                else if (StructInternals.ContainsKey(variable.Name))
                {
                    throw new InvalidOperationException("A Member with the same name (" + variable.Name + ") has already been defined");
                }

                StructInternals.Add(variable.Name, variable);
                variable.ValueChanged += ((sender, e) => { FireValueChanged(); });
            }
        }
    }
}
