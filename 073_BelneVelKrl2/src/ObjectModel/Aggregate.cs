/*
 * Models a brace-delimited aggregate value as an ordered list of named components, and works out
 * which structure declaration it belongs to from where it sits in the tree. Components are kept in
 * insertion order, which is also the order ToKrl writes them in, and every lookup by name scans
 * that same list. GetStrucDeclaration drives the type search. TryGetDataType reads the expected
 * type from the surrounding node, and TryGetStrucDeclarationFromContext turns that type into a
 * declaration, either built from a base type or looked up by name in the function, module and
 * model. Components call back into GetStrucDeclaration to learn their own member types, and nested
 * aggregates ask their parent aggregate the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Aggregate : KrlElement, IKrlAggregate, IDataTypedItem, IDataTypedItemInternal
    {
        #region Construction
        public Aggregate()
        {
            // Components is created here and never replaced, so it is never null; an aggregate
            // with no components renders as {}.
            Components = new List<AggregateComponent>();
        }
        #endregion

        #region DataType
        public void SetType(IKrlDataType dataType)
        {
            Type = dataType;
        }
        public IKrlDataType Type { get; internal set; }

        public IList<AggregateComponent> Components { get; }

        /// <summary>
        /// This explicit interface view returns a fresh array snapshot, so later changes to the
        /// aggregate are not reflected in it. Because arrays are fixed size, Add or Remove on the
        /// returned list throw NotSupportedException.
        /// </summary>
        IList<IKrlAggregateComponent> IKrlAggregate.Components
        {
            get { return Components.OfType<IKrlAggregateComponent>().ToArray(); }
        }

        /// <summary>
        /// Returns null when no type can be inferred from the context or no declaration is found
        /// for that type. AggregateComponent.GetDataType and GetDataTypeFromParent treat null as
        /// Unknown.
        /// </summary>
        public IKrlStrucDeclaration GetStrucDeclaration()
        {
            IKrlStrucDeclaration result;
            if (TryGetStrucDeclarationFromContext(out result))
            {
                return result;
            }

            return null;
        }
        #endregion

        #region Overrides of KrlElement
        /// <summary>
        /// Each component is cloned, re-parented to the new aggregate and added through
        /// AddComponent. The clone therefore keeps the original order and goes through the same
        /// duplicate-name check.
        /// </summary>
        public override object Clone()
        {
            Aggregate clone = new Aggregate
            {
                Line = Line,
                Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine
            };
            clone.Type = this.CloneProperty(clone, c => c.Type);

            foreach (AggregateComponent component in Components)
            {
                AggregateComponent clonedComponent = (AggregateComponent)component.Clone();
                clonedComponent.Parent = clone;
                clone.AddComponent(clonedComponent);
            }

            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            StringBuilder result = new StringBuilder();

            result.Append("{");
            // first suppresses the separator before the first component. Two components give
            // {A,B}, where A and B are each component's own text, with no leading or trailing
            // comma.
            bool first = true;

            foreach (var aggregateComponent in Components)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    result.Append(",");
                }

                result.Append(aggregateComponent.ToKrl(context));
            }

            result.Append("}");

            // Any attached comment is appended after the closing brace.
            AppendCommentIfExisting(result);
            return result.ToString();
        }
        #endregion

        #region Components
        /// <summary>
        /// Name lookup ignores case under invariant culture rules, so a component named Speed
        /// matches speed. Unlike GetComponent, the getter throws KeyNotFoundException on a miss
        /// instead of returning null.
        /// </summary>
        public AggregateComponent this[string componentName]
        {
            get
            {
                if (String.IsNullOrEmpty(componentName))
                {
                    throw new InvalidOperationException("The aggregate component name can not be NULL or empty!");
                }

                AggregateComponent component =
                    Components.FirstOrDefault(
                        c => String.Equals(c.IdReference.Name, componentName, StringComparison.InvariantCultureIgnoreCase));
                if (component == null)
                {
                    throw new KeyNotFoundException("A component with the given name " + componentName + " was not found.");
                }
                return component;
            }
            // The match uses componentName, not the name inside value. An existing match is
            // replaced at the same index, so component order and output order are kept; otherwise
            // value is appended without a duplicate-name check.
            set
            {
                if (String.IsNullOrEmpty(componentName))
                {
                    throw new InvalidOperationException("The aggregate component name can not be NULL or empty!");
                }
                if (value == null)
                {
                    throw new InvalidOperationException("The aggregate component " + componentName + "  can not be NULL!");
                }

                AggregateComponent component =
                    Components.FirstOrDefault(
                        c => String.Equals(c.IdReference.Name, componentName, StringComparison.InvariantCultureIgnoreCase));
                if (component == null)
                {
                    Components.Add(value);
                }
                else
                {
                    int index = Components.IndexOf(component);
                    Components.Remove(component);
                    Components.Insert(index, value);
                }
            }
        }

        /// <summary>
        /// Rejects null and any component whose name is already present, and returns the added
        /// component so callers can keep a reference to it.
        /// </summary>
        public AggregateComponent AddComponent(AggregateComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            // ContainsComponent compares names with case-sensitive string Equals, so this check
            // only blocks names that match exactly.
            if (ContainsComponent(component.IdReference.Name))
            {
                throw new ArgumentException("An AggregateComponent of the same Name is already present", "component");
            }

            Components.Add(component);

            return component;
        }
        /// <summary>
        /// The typed overloads wrap the value in the matching constant class and bind the new
        /// component to this aggregate. The string overload also gets index 0 on its reference from
        /// the AggregateComponent constructor.
        /// </summary>
        public AggregateComponent AddComponent(string name, IKrlConstant constant)
        {
            return AddComponent(new AggregateComponent(this, name, constant));
        }

        public AggregateComponent AddComponent(string name, bool constantValue)
        {
            return AddComponent(new AggregateComponent(this, name, new ConstantBool(constantValue)));
        }

        public AggregateComponent AddComponent(string name, int constantValue)
        {
            return AddComponent(new AggregateComponent(this, name, new ConstantInteger(constantValue)));
        }

        public AggregateComponent AddComponent(string name, double constantValue)
        {
            return AddComponent(new AggregateComponent(this, name, new ConstantReal(constantValue)));
        }

        public AggregateComponent AddComponent(string name, string constantValue)
        {
            return AddComponent(new AggregateComponent(this, name, new ConstantString(constantValue)));
        }

        public bool ContainsComponent(string componentName)
        {
            // Uses case-sensitive Equals, while the indexer and GetComponent ignore case.
            return Components.Any(aggregateComponent => aggregateComponent.IdReference.Name.Equals(componentName));
        }

        /// <summary>
        /// Returns null when no name matches, ignoring case.
        /// </summary>
        public AggregateComponent GetComponent(string componentName)
        {
            return
                Components.FirstOrDefault(
                    c => string.Equals(c.IdReference.Name, componentName, StringComparison.InvariantCultureIgnoreCase));
        }

        IKrlAggregateComponent IKrlAggregate.GetComponent(string componentName)
        {
            return GetComponent(componentName);
        }
        #endregion

        #region DataType computation
        /// <summary>
        /// For a target with a path such as a.b.c, the type of the last path element (c) is used,
        /// since that is the member receiving the aggregate. A plain name uses its own type.
        /// </summary>
        private static IKrlDataType GetDataType(IKrlAssignment assignment)
        {
            if (!assignment.IdReference.HasPath())
            {
                return assignment.IdReference.GetDataType();
            }

            return assignment.IdReference.Path.Last().GetDataType();
        }

        /// <summary>
        /// Maps the aggregate's argument position to the called function's parameter list. As the
        /// third argument it gets index 2 and takes ParameterDefinitions[2].Type; a missing call,
        /// an unresolved function or too few parameters give Unknown.
        /// </summary>
        private IKrlDataType CallTypeFromCallArguments(IKrlCallArguments callArguments)
        {
            var parameterIndex = GetParameterIndex(callArguments);
            if (parameterIndex < 0)
                return DataType.Unknown;

            var function = callArguments.Call?.GetCalledFunction();
            if (function != null && (function.ParameterDefinitions.Count > parameterIndex))
            {
                return function.ParameterDefinitions[parameterIndex].Type;
            }

            return DataType.Unknown;
        }

        
        /// <summary>
        /// Handles nested aggregates by finding the parent component whose constant wraps this
        /// exact instance (reference equality). It then takes that component's member type from the
        /// parent's structure declaration, which may itself be inferred recursively. A parent with
        /// no declaration gives Unknown at once, while a missing member name lets the scan
        /// continue.
        /// </summary>
        private IKrlDataType GetDataTypeFromParent(IKrlAggregate aggregate)
        {
            foreach (var component in aggregate.Components)
            {
                ConstantAggregate c = component.Constant as ConstantAggregate;
                if ((c != null) && ReferenceEquals(c.Value, this))
                {
                    IKrlStrucDeclaration strucDecl = aggregate.GetStrucDeclaration();
                    if (strucDecl == null)
                    {
                        return DataType.Unknown;
                    }
                    
                    IKrlStrucMember m;
                    if (strucDecl.TryGetMember(component.Name, out m))
                    {
                        return m.Type;
                    }
                }
            }

            return DataType.Unknown;
        }
        /// <summary>
        /// Returns the zero-based position of the argument that holds this aggregate, or -1 when
        /// none does.
        /// </summary>
        private int GetParameterIndex(IKrlCallArguments callArguments)
        {
            var index = 0;
            foreach (var argument in callArguments)
            {
                IKrlAggregate a;
                if (argument.TryGetAggregate(out a) && Equals(a, this))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }
        /// <summary>
        /// Contexts are tried in a fixed order: parent aggregate, call arguments, return statement,
        /// assignment, then variable declaration or array initialization. The first kind present
        /// decides. For the first three, an Unknown result returns false without trying later
        /// contexts, while assignments and variable declarations return true even when their type
        /// is Unknown.
        /// </summary>
        private bool TryGetDataType(out IKrlDataType dataType)
        {
            var parentAggregate = this.GetParentNode<IKrlAggregate>();
            if (parentAggregate != null)
            {
                dataType = GetDataTypeFromParent(parentAggregate);
                return (!dataType.IsUnknown());
            }

            var parentCallArguments = this.GetParentNode<IKrlCallArguments>();
            if (parentCallArguments != null)
            {
                dataType = CallTypeFromCallArguments(parentCallArguments);
                return (!dataType.IsUnknown());
            }

            var parentReturn = this.GetParentNode<IKrlReturn>();
            if (parentReturn != null)
            {
                // A return value takes the enclosing function's return type; outside a function
                // this is Unknown.
                var krlFunction = parentReturn.GetParentNode<IKrlFunction>();
                dataType = krlFunction?.ReturnType ?? DataType.Unknown;
                return (!dataType.IsUnknown());
            }
            
            var parentAssignment = this.GetParentNode<IKrlStatement>() as IKrlAssignment;
            if (parentAssignment != null)
            {
                dataType = GetDataType(parentAssignment);
                return true;
            }

            var declaration = this.GetParentNode<IKrlDeclaration>();

            IVariableDeclaration varDecl = declaration as IVariableDeclaration;
            if (varDecl != null)
            {
                dataType = varDecl.Type;
                return true;
            }


            // For an array initialization, the array is looked up by name in the enclosing
            // declaration list's symbol table. An array type contributes its element type, so an
            // aggregate inside a structure array gets the structure type; any other declared type
            // is used as is.
            IKrlArrayInitialization arrayInit = declaration as IKrlArrayInitialization;
            if (arrayInit != null)
            {
                var containingSymbolTable = arrayInit.GetParentNode<IDeclarationList>().SymbolTable;
                IVariableDeclaration arrayDecl;
                if (containingSymbolTable.TryGetDeclaration(arrayInit.ArrayName, out arrayDecl))
                {
                    var arrayType = arrayDecl.Type as IKrlArrayType;

                    if ( arrayType != null)
                    {
                        dataType = arrayType.ElementType;
                    }
                    else
                    {
                        dataType = arrayDecl.Type;
                    }
                    return true;
                }
            }

            dataType = DataType.Unknown;
            return false;
        }
        private bool TryGetStrucDeclarationFromContext(out IKrlStrucDeclaration strucDeclaration)
        {
            IKrlDataType dataType;
            // IsUnknown is checked again because some branches of TryGetDataType return true with
            // an Unknown type.
            if (TryGetDataType(out dataType) && !dataType.IsUnknown())
            {
                // Base data types have their structure built directly by
                // StrucDeclaration.FromType; all other types are resolved by name.
                var baseType = dataType as BaseDataType;
                if ( baseType != null)
                {
                    strucDeclaration = StrucDeclaration.FromType(baseType);
                    return true;
                }
                if (TryGetStructForCustomDataType(out strucDeclaration, dataType))
                {
                    return true;
                }

            }

            strucDeclaration = null;
            return false;
        }

        /// <summary>
        /// Searches the narrowest scope first: declarations visible from the enclosing function,
        /// then the module's declaration list, then the whole model when the module belongs to a
        /// KrlModel. The first match wins, so a local structure hides a module or model structure
        /// of the same name.
        /// </summary>
        private bool TryGetStructForCustomDataType(out IKrlStrucDeclaration strucDeclaration, IKrlDataType expectedDataType)
        {
            // Try locally first
            var function = this.GetParentNode<IKrlFunction>();
            string name = expectedDataType.GetName();
            strucDeclaration = function?.GetVisibleStrucDeclaration(name);

            if (strucDeclaration != null)
                return true;

            var declarations = Module?.DeclarationList;
            strucDeclaration = declarations?.GetStrucDeclaration(name);

            if (strucDeclaration != null)
                return true;

            var model = Module?.Model as KrlModel;
            if (model != null)
            {
                strucDeclaration = model.GetStruct(name);
                if (strucDeclaration != null)
                    return true;
            }

            return false;
        }
        #endregion
    }
}
