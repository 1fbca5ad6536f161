using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;
using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Class Aggregate.
    /// </summary>
    public class Aggregate : KrlElement, IDataTypedItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Aggregate"/> class.
        /// </summary>
        public Aggregate()
        {
            // The list is created up front so the indexer, the add methods and ToKrl can enumerate
            // it without a null check.
            this.Components = new List<AggregateComponent>();
        }

        /// <summary>
        /// Gets the components.
        /// </summary>
        /// <value>The components.</value>
        public List<AggregateComponent> Components { get; private set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public DataType Type { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="AggregateComponent"/> at the specified component name.
        /// </summary>
        /// <value>The <see cref="AggregateComponent"/>.</value>
        /// <param name="componentName">Name of the component.</param>
        /// <returns><see cref="AggregateComponent"/>.</returns>
        public AggregateComponent this[string componentName]
        {
            get
            {
                if (string.IsNullOrEmpty(componentName))
                {
                    throw new InvalidOperationException("The aggregate component name can not be NULL or empty!");
                }

                // Lookup here ignores case, while the setter, ContainsComponent, GetComponent and
                // ReplaceAggregateComponent compare names exactly, so a name differing only in
                // case can be found here yet be added again as a second component.
                var component =
                    this.Components.FirstOrDefault(
                        c => c.IdReference.Name.Equals(componentName, StringComparison.InvariantCultureIgnoreCase));

                // A missing name throws here, unlike GetComponent, which returns null for the same
                // case.
                if (component == null)
                {
                    throw new KeyNotFoundException("A component with the given name " + componentName + " was not found.");
                }

                return component;
            }

            set
            {
                if (string.IsNullOrEmpty(componentName))
                {
                    throw new InvalidOperationException("The aggregate component name can not be NULL or empty!");
                }

                if (value == null)
                {
                    throw new InvalidOperationException("The aggregate component " + componentName + "  can not be NULL!");
                }

                // Replacing keeps the component at its old position, so the order of the written
                // aggregate stays stable; an unknown name is appended at the end instead.
                int index = this.Components.FindIndex(c => c.IdReference.Name.Equals(componentName));

                if (index < 0)
                {
                    this.Components.Add(value);
                }
                else
                {
                    // Remove then insert at the same index puts the new component exactly where
                    // the old one was.
                    this.Components.RemoveAt(index);
                    this.Components.Insert(index, value);
                }
            }
        }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // Components are joined with a bare comma and no space, giving for example {X 1.0,Y
            // 2.0}; an aggregate with no components is written as {}.
            sb.Append("{");

            bool first = true;
            foreach (var component in this.Components)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(",");
                }

                sb.Append(component.ToKrl(version, indentationCounter));
            }

            sb.Append("}");

            // The comment is added after the closing brace so it never ends up inside the braces.
            this.AppendCommentIfExisting(sb);

            return sb.ToString();
        }

        /// <summary>
        /// Adds a new aggregate component and returns it.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">component</exception>
        /// <exception cref="System.ArgumentException">An AggregateComponent of the same Name is already present;component</exception>
        public AggregateComponent AddAggregateComponent(AggregateComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            // Duplicates are checked by exact, case-sensitive name, so names differing only in
            // case are both accepted.
            if (this.ContainsComponent(component.IdReference.Name))
            {
                throw new ArgumentException("An AggregateComponent of the same Name is already present", "component");
            }

            Components.Add(component);

            return component;
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and constant value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constant">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, IConstant constant)
        {
            return this.AddAggregateComponent(new AggregateComponent(name, constant));
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and boolean value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, bool constantValue)
        {
            return this.AddAggregateComponent(new AggregateComponent(name, new ConstantBool(constantValue)));
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and integer value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, int constantValue)
        {
            return this.AddAggregateComponent(new AggregateComponent(name, new ConstantInteger(constantValue)));
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and real value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, double constantValue)
        {
            return this.AddAggregateComponent(new AggregateComponent(name, new ConstantReal(constantValue)));
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and string value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, string constantValue)
        {
            return this.AddAggregateComponent(new AggregateComponent(name, new ConstantString(constantValue)));
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and aggregate value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, Aggregate constantValue)
        {
            return this.AddAggregateComponent(new AggregateComponent(name, new ConstantAggregate(constantValue)));
        }

        /// <summary>
        /// Adds a new aggregate component with the specified name and enum value and returns the new component.
        /// </summary>
        /// <param name="name">The name of the component.</param>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>AggregateComponent.</returns>
        public AggregateComponent AddAggregateComponent(string name, Enum constantValue)
        {
            // The enum member name is prefixed with "#", so a member named Tool becomes the
            // constant #Tool.
            return this.AddAggregateComponent(new AggregateComponent(name, new ConstantEnum("#" + constantValue)));
        }

        /// <summary>
        /// Replaces the specified component.
        /// </summary>
        /// <param name="component">The component.</param>
        public void ReplaceAggregateComponent(AggregateComponent component)
        {
            // Unlike the indexer setter, there is no null check here, so a null component throws
            // NullReferenceException inside the lookup.
            int index = this.Components.FindIndex(c => c.IdReference.Name.Equals(component.IdReference.Name));

            if (index < 0)
            {
                this.Components.Add(component);
            }
            else
            {
                this.Components.RemoveAt(index);
                this.Components.Insert(index, component);
            }
        }

        /// <summary>
        /// Determines whether this instance contains a component with a specified name.
        /// </summary>
        public bool ContainsComponent(string componentName)
        {
            // Comparison is ordinal and case-sensitive.
            return Components.Any(aggregateComponent => aggregateComponent.IdReference.Name.Equals(componentName));
        }

        /// <summary>
        /// Gets the component with the specified name, or null if not found.
        /// </summary>
        public AggregateComponent GetComponent(string componentName)
        {
            // Comparison is case-sensitive; a missing name yields null rather than an exception.
            return this.Components.FirstOrDefault(c => c.IdReference.Name.Equals(componentName));
        }
    }

    /// <summary>
    /// Class AggregateComponent.
    /// </summary>
    public class AggregateComponent : KrlElement, IConstantHolding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateComponent"/> class.
        /// </summary>
        public AggregateComponent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateComponent"/> class for string reference.
        /// </summary>
        /// <param name="name">The name.</param>
        public AggregateComponent(string name)
        {
            this.IdReference = new IdReference(name);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateComponent"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="constant">The constant.</param>
        public AggregateComponent(string name, IConstant constant)
            : this(new IdReference(name), constant)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateComponent"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="constant">The constant.</param>
        public AggregateComponent(Id id, IConstant constant)
            : this(new IdReference(id), constant)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateComponent"/> class.
        /// </summary>
        /// <param name="idReference">The identifier.</param>
        /// <param name="constant">The constant.</param>
        public AggregateComponent(IdReference idReference, IConstant constant)
        {
            // A string constant gets index 0 added to its reference, so the component is written
            // as its name with that index appended. The index is added to the IdReference that was
            // passed in, so a shared reference gains an extra index each time it is reused.
            if (constant is ConstantString)
            {
                idReference.AddIndex(0);
            }

            this.IdReference = idReference;
            this.Constant = constant;
        }

        /// <summary>
        /// Gets or sets the constant of the aggregate.
        /// </summary>
        /// <value>The constant.</value>
        public IConstant Constant { get; set; }

        /// <summary>
        /// Gets the name of the identifier.
        /// </summary>
        /// <value>The name of the identifier.</value>
        public string Identifier
        {
            // This uses the parameterless ToKrl, so it may differ from the version-aware output
            // written by this class's own ToKrl.
            get { return IdReference.ToKrl();}
        }

        public IdReference IdReference { get; set; }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(this.IdReference.ToKrl(version, indentationCounter));
            sb.Append(" ");
            // A component with no constant throws NullReferenceException here.
            sb.Append(this.Constant.ToKrl(version, indentationCounter));

            return sb.ToString();
        }
    }

    /// <summary>
    /// Class AninOff.
    /// </summary>
    public class AninOff : Anout
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder("ANIN OFF " + SignalName);
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class AninOn.
    /// </summary>
    public class AninOn : Anout
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public ExpressionArithmetic Expression { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder("ANIN ON " + SignalName + " = " + Expression.ToKrl(version, indentationCounter));
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class Anout.
    /// </summary>
    public abstract class Anout : InstructionTech
    {
        /// <summary>
        /// Gets or sets the name of the signal.
        /// </summary>
        /// <value>The name of the signal.</value>
        public string SignalName { get; set; }
    }

    /// <summary>
    /// Class AnoutOff.
    /// </summary>
    public class AnoutOff : Anout
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder("ANOUT OFF " + SignalName);
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class AnoutOn.
    /// </summary>
    public class AnoutOn : Anout
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public ExpressionArithmetic Expression { get; set; }

        /// <summary>
        /// Gets or sets the delay.
        /// </summary>
        /// <value>The delay.</value>
        public ExpressionArithmetic Delay { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder("ANOUT ON " + SignalName + " = " + Expression.ToKrl(version, indentationCounter));
            if (Delay != null)
                sb.Append(" DELAY=").Append(Delay.ToKrl(version, indentationCounter));
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class Assignment.
    /// </summary>
    public class Assignment : Statement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="expression">The expression.</param>
        public Assignment(string id, Expression expression)
            : this(new IdReference(id), expression)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="call">The call.</param>
        public Assignment(string id, Call call)
            : this(id)
        {
            // This chains to the one-argument constructor, which sets Expression to null, and then
            // replaces it with the call's expression.
            Expression = new Expression(call);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public Assignment(string id)
            : this(new IdReference(id), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="idLeft">The identifier left.</param>
        /// <param name="idRight">The identifier right.</param>
        public Assignment(string idLeft, string idRight)
            : this(idLeft)
        {
            // The right-hand side is taken as an identifier name, not as a string literal.
            SetIdRight(idRight);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public Assignment(Id id)
            : this(new IdReference(id), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="idRef">The identifier reference.</param>
        public Assignment(IdReference idRef)
            : this(idRef, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="expression">The expression.</param>
        public Assignment(Id id, Expression expression)
            : this(new IdReference(id), expression)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Assignment"/> class from being created.
        /// </summary>
        internal Assignment() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="idRef">The identifier.</param>
        /// <param name="expression">The expression.</param>
        public Assignment(IdReference idRef, Expression expression)
        {
            IdReference = idRef;
            Expression = expression;
        }

        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public Expression Expression { get; set; }

        public IdReference IdReference { get; set; }

        /// <summary>
        /// Gets the right identifier reference.
        /// </summary>
        /// <returns>IdReference.</returns>
        public IdReference GetRightIdReference()
        {
            // This assumes the right side is a single comparable whose first entity holds an
            // arithmetic expression; a null Expression or an empty entity list throws.
            return this.Expression.ComparableLeft.Entities.First().ArithmeticExpression.GetIdReference();
        }

        /// <summary>
        /// Sets the right hand side to the specified constant value.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetRight(bool value)
        {
            var arithExp = new ExpressionArithmetic();
            arithExp.SetConstant(value);

            var compExp = new ExpressionComparable();
            compExp.Entities.Add(new ExpressionComparableEntity { ArithmeticExpression = arithExp });

            // Each SetRight overload replaces the whole right-hand side with a new one-entity
            // expression, discarding anything there before.
            this.Expression = new Expression { ComparableLeft = compExp };
        }

        /// <summary>
        /// Sets the right hand side to the specified constant value.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetRight(string value)
        {
            var arithExp = new ExpressionArithmetic();
            arithExp.SetConstant(value);

            var compExp = new ExpressionComparable();
            compExp.Entities.Add(new ExpressionComparableEntity { ArithmeticExpression = arithExp });

            this.Expression = new Expression { ComparableLeft = compExp };
        }
        
        /// <summary>
        /// Sets the left hand side to the given id and the right hand side to the specified constant value.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void Set(string id, bool value)
        {
            IdReference = new IdReference(id);
            SetRight(value);
        }

        /// <summary>
        /// Sets the left hand side to the given id  and the right hand side to the specified constant value.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void Set(string id, string value)
        {
            IdReference = new IdReference(id);
            SetRight(value);
        }
        
        /// <summary>
        /// Sets the expression to a constant value.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        [Obsolete("Please use SetRight now.")]
        public void SetExpression(bool value)
        {
            this.SetRight(value);
        }

        /// <summary>
        /// Sets the expression to a constant value.
        /// </summary>
        /// <param name="value">The value.</param>
        [Obsolete("Please use SetRight now.")]
        public void SetExpression(string value)
        {
            this.SetRight(value);
        }

        /// <summary>
        /// Sets the expression to a id.
        /// </summary>
        /// <param name="value">The value.</param>
        [Obsolete("Please use SetRight now.")]
        public void SetExpression(IdReference value)
        {
            this.SetRight(value);
        }

        /// <summary>
        /// Sets the expression to a id.
        /// </summary>
        /// <param name="value">The value.</param>
        [Obsolete("Please use SetRight now.")]
        public void SetExpression(Id value)
        {
            this.SetIdRight(value.Name);
        }

        /// <summary>
        /// Sets the identifier and right hand side to the given values.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">The value.</param>
        [Obsolete("Please use Set now.")]
        public void SetIdAndBool(Id id, bool value)
        {
            this.Set(id.Name, value);
        }

        /// <summary>
        /// Sets the identifier and right hand side to the given values.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">The value.</param>
        [Obsolete("Please use Set now.")]
        public void SetIdAndString(Id id, string value)
        {
            this.Set(id.Name, value);
        }
        
        /// <summary>
        /// Sets the left and right identifiers.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">The identifier.</param>
        [Obsolete("Please use Set now.")]
        public void SetIdExpression(Id id, Id value)
        {
            this.SetId(id.Name, value.Name);
        }

        /// <summary>
        /// Sets the left and right identifiers.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">The identifier.</param>
        public void SetId(string id, string value)
        {
            this.IdReference = new IdReference(id);
            this.SetIdRight(value);
        }

        /// <summary>
        /// Sets the expression to a id reference.
        /// </summary>
        public void SetRight(IdReference value)
        {
            var arithExp = new ExpressionArithmetic();
            arithExp.SetId(value);

            var compExp = new ExpressionComparable();
            compExp.Entities.Add(new ExpressionComparableEntity { ArithmeticExpression = arithExp });

            this.Expression = new Expression { ComparableLeft = compExp };
        }
        
        /// <summary>
        /// Sets the expression to a id.
        /// </summary>
        public void SetIdRight(string value)
        {
            var arithExp = new ExpressionArithmetic();
            arithExp.SetId(value);

            var compExp = new ExpressionComparable();
            compExp.Entities.Add(new ExpressionComparableEntity { ArithmeticExpression = arithExp });

            this.Expression = new Expression { ComparableLeft = compExp };
        }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(this.IdReference.ToKrl(version, indentationCounter));
            sb.Append(" = ");
            // A null Expression, as left by the one-argument constructors, throws here, so the
            // right side must be set before writing.
            sb.Append(this.Expression.ToKrl(version, indentationCounter));

            this.AppendCommentIfExisting(sb);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Class AsyncPtp.
    /// </summary>
    public class AsyncPtp : InstructionMove
    {
        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        /// <value>The point.</value>
        public ExpressionGeometric Point { get; set; }

        /// <summary>
        /// To the KRL.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns></returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            // The comment goes after the point text, on the same line.
            return AppendCommentIfExisting(string.Format("ASYPTP {0}",
                Point.ToKrl(version, indentationCounter)));
        }
    }

    /// <summary>
    /// Class BaseDataType.
    /// </summary>
    public class BaseDataType : DataType
    {
        /// <summary>
        /// The axis
        /// </summary>
        public static readonly BaseDataType Axis = new BaseDataType(BaseTypeEnum.Axis);

        /// <summary>
        /// The bool
        /// </summary>
        public static readonly BaseDataType Bool = new BaseDataType(BaseTypeEnum.Bool);

        /// <summary>
        /// The char
        /// </summary>
        public static readonly BaseDataType Char = new BaseDataType(BaseTypeEnum.Char);

        /// <summary>
        /// The e6 axis
        /// </summary>
        public static readonly BaseDataType E6Axis = new BaseDataType(BaseTypeEnum.E6Axis);

        /// <summary>
        /// The e6 position
        /// </summary>
        public static readonly BaseDataType E6Pos = new BaseDataType(BaseTypeEnum.E6Pos);

        /// <summary>
        /// The frame
        /// </summary>
        public static readonly BaseDataType Frame = new BaseDataType(BaseTypeEnum.Frame);

        /// <summary>
        /// The int
        /// </summary>
        public static readonly BaseDataType Int = new BaseDataType(BaseTypeEnum.Integer);

        /// <summary>
        /// The position
        /// </summary>
        public static readonly BaseDataType Pos = new BaseDataType(BaseTypeEnum.Pos);

        /// <summary>
        /// The real
        /// </summary>
        public static readonly BaseDataType Real = new BaseDataType(BaseTypeEnum.Real);

        /// <summary>
        /// The string
        /// </summary>
        public static readonly BaseDataType String = new BaseDataType(BaseTypeEnum.String);

        /// <summary>
        /// The call stack
        /// </summary>
        public static readonly BaseDataType CallStack = new BaseDataType(BaseTypeEnum.CallStack);

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDataType"/> class.
        /// </summary>
        /// <param name="baseType">The base type.</param>
        public BaseDataType(BaseTypeEnum baseType)
        {
            Type = baseType;
        }

        public string Name
        {
            get
            {
                // Name is the enum member name, for example "Integer", and can differ from the KRL
                // keyword that GetName returns, for example "INT".
                return Enum.GetName(typeof (BaseTypeEnum), Type);
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public BaseTypeEnum Type { get; set; }

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns>IEnumerable&lt;BaseDataType&gt;.</returns>
        public static IEnumerable<BaseDataType> GetAll()
        {
            // A fresh instance is made for each value, so results match the static fields by value
            // but never by reference.
            foreach (var type in Enum.GetValues(typeof(BaseTypeEnum)))
            {
                yield return new BaseDataType((BaseTypeEnum)type);
            }
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns><c>true</c> if the two objects are equal, <c>false</c> otherwise.</returns>
        private bool Equals(BaseDataType other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Comparing through the enum values means two separate instances of the same base type
            // are equal.
            return Equals(other.Type, Type);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only an exact BaseDataType matches; an instance of a derived type is never equal,
            // even with the same Type.
            if (obj.GetType() != typeof (BaseDataType))
            {
                return false;
            }

            return Equals((BaseDataType) obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // The hash depends only on Type, in line with Equals.
            return Type.GetHashCode();
        }

        /// <summary>
        /// To the KRL.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>System.String.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return GetName();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>System.String.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public override string GetName()
        {
            switch (Type)
            {
                case BaseTypeEnum.Axis:
                    return "AXIS";
                case BaseTypeEnum.Bool:
                    return "BOOL";
                case BaseTypeEnum.Char:
                    return "CHAR";
                case BaseTypeEnum.E3Axis:
                    return "E3Axis";
                case BaseTypeEnum.E3Pos:
                    return "E3Pos";
                case BaseTypeEnum.E6Axis:
                    return "E6AXIS";
                case BaseTypeEnum.E6Pos:
                    return "E6POS";
                case BaseTypeEnum.Frame:
                    return "FRAME";
                case BaseTypeEnum.Integer:
                    return "INT";
                case BaseTypeEnum.Pos:
                    return "POS";
                case BaseTypeEnum.Real:
                    return "REAL";
                case BaseTypeEnum.String:
                    // String and Char both produce "CHAR", so writing them out cannot tell the two
                    // apart.
                    return "CHAR";
                case BaseTypeEnum.CallStack:
                    return "CALL_STACK";
                case BaseTypeEnum.Unknown:
                    return "Unknown";
                default:
                    // An enum value not listed here yields an empty type name rather than an
                    // exception.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether this instance is unknown.
        /// </summary>
        /// <returns><c>true</c> if this instance is unknown; otherwise, <c>false</c>.</returns>
        public override bool IsUnknown()
        {
            return Type == BaseTypeEnum.Unknown;
        }

        /// <summary>
        /// Determines whether the current data type is assignable from the given aggregate data type.
        /// </summary>
        /// <param name="dataType">The aggregate.</param>
        /// <returns><c>true</c> if the datatypes are assignable, <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public override bool IsAssignableFrom(ConstantAggregate dataType)
        {
            // Every valid base type returns false; the switch only makes an undefined enum value
            // throw.
            switch (Type)
            {
                case BaseTypeEnum.Bool:
                case BaseTypeEnum.Char:
                case BaseTypeEnum.Integer:
                case BaseTypeEnum.Real:
                case BaseTypeEnum.String:
                case BaseTypeEnum.Unknown:
                    return false;
                case BaseTypeEnum.Axis:
                case BaseTypeEnum.E3Axis:
                case BaseTypeEnum.E6Axis:
                case BaseTypeEnum.E3Pos:
                case BaseTypeEnum.E6Pos:
                case BaseTypeEnum.Frame:
                case BaseTypeEnum.Pos:
                case BaseTypeEnum.CallStack:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return false;
        }

        /// <summary>
        /// Determines whether the current data type is assignable from the given data type.
        /// </summary>
        public override bool IsAssignableFrom(DataType dataType)
        {
            // The base check runs first, and only if it fails are the conversions below tried.
            if (base.IsAssignableFrom(dataType))
            {
                return true;
            }

            var bdt = dataType as BaseDataType;
            if (bdt != null)
            {
                // numbers convertable
                if ((Type == BaseTypeEnum.Integer) && (bdt.Type == BaseTypeEnum.Real))
                {
                    return true;
                }

                if ((Type == BaseTypeEnum.Real) && (bdt.Type == BaseTypeEnum.Integer))
                {
                    return true;
                }

                // FRAME and E6POS are accepted in either direction, in the same way as INT and
                // REAL above.
                if (Type.Equals(BaseTypeEnum.Frame) && bdt.Type.Equals(BaseTypeEnum.E6Pos))
                {
                    return true;
                }

                if (Type.Equals(BaseTypeEnum.E6Pos) && bdt.Type.Equals(BaseTypeEnum.Frame))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Implements the ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(BaseDataType left, BaseDataType right)
        {
            // This uses object.Equals, which handles nulls and then calls the Equals override, so
            // two nulls compare equal and a single null does not.
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(BaseDataType left, BaseDataType right)
        {
            return !Equals(left, right);
        }
    }

    /// <summary>
    /// Class Brake.
    /// </summary>
    public class Brake : InstructionMove
    {
        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        [Obsolete("Use the force flags instead")]
        public bool Force
        {
            get
            {
                // This reads true only for F; FF reads false even though a force is set.
                return Flags == ForceFlags.F;
            }
            set
            {
                // Setting false clears any flag, FF included.
                this.Flags = value ? ForceFlags.F : ForceFlags.None;
            }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        public ForceFlags Flags { get; set; }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // Unlike most elements here, BRAKE adds its own indentation, so callers must not
            // indent it again.
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("BRAKE");
            // F and FF exclusive of each other, so at most one suffix is written; any other flag
            // value writes a bare BRAKE.
            if (Flags == ForceFlags.F)
            {
                sb.Append(" F");
            }

            if (Flags == ForceFlags.FF)
            {
                sb.Append(" FF");
            }
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class Call.
    /// </summary>
    public class Call : Statement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Call"/> class.
        /// </summary>
        public Call()
        {
            Arguments = new List<Expression>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Call"/> class.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parameters">The parameters.</param>
        public Call(string functionName, params object[] parameters)
        {
            FunctionName = functionName;
            // A null or empty params array gives an empty list, so Arguments is never null after
            // construction.
            if (parameters != null && parameters.Length > 0)
            {
                Arguments = GetParameterExpressionsFrom(parameters);
            }
            else
            {
                Arguments = new List<Expression>();
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public List<Expression> Arguments { get; set; }

        /// <summary>
        /// Gets the function.
        /// </summary>
        /// <value>The function.</value>
        [Obsolete("Please use FunctionName to specify the called function.")]
        public Function Function
        {
            get { return new Function { Name = FunctionName }; }
            set { FunctionName = value.Name; }
        }

        public string FunctionName { get; set; }

        /// <summary>
        /// Determines if the Function call is an Interperter TokenCall.
        /// </summary>
        public bool IsInterPreterTokenCall
        {
            get
            {
                // Matching ignores case and the current culture, so "pulse" and "PULSE" both
                // count.
                return string.Compare(FunctionName, "Pulse", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Copen", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Cwrite", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Cread", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Cclose", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Swrite", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Sread", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Cast_From", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(FunctionName, "Cast_To", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
                    
            }
        }

        /// <summary>
        /// Gets the parameter expressions.
        /// </summary>
        /// <value>The parameter expressions.</value>
        [Obsolete("Please use Arguments instead.")]
        public List<CallParameter> Parameters
        {
            // Every read builds new wrappers, so changes to the returned list or its items never
            // reach Arguments.
            get { return Arguments.Select(x => new CallParameter { Expression = x }).ToList(); }
            set { Arguments = value.Select(x => x.Expression).ToList(); }
        }

        /// <summary>
        /// Determines whether [is declaration match] [the specified function declaration].
        /// </summary>
        /// <param name="function">The function declaration.</param>
        /// <returns><c>true</c> if [is declaration match] [the specified function declaration]; otherwise, <c>false</c>.</returns>
        public bool DoParameterMatch(Function function)
        {
            int parameterCount = function.ParamterDefinitions.Count;
            int expressionCount = Arguments.Count;

            // More arguments than parameters fails. Fewer is accepted, so parameters left out at
            // the end are treated as optional.
            if (parameterCount < expressionCount)
            {
                return false;
            }

            // Check if all parameters before the number of expressions match
            for (int index = 0; index < Arguments.Count; index++)
            {
                Expression expression = Arguments[index];
                ParameterDefinition parameter = function.ParamterDefinitions[index];
                // A parameter whose type cannot be resolved is skipped, so it accepts any
                // argument.
                if (parameter.Type != null || parameter.TryLoadType())
                {
                    var dataType = parameter.Type;
                    var expDataType = expression.GetResultingType(dataType);

                    // An argument of type None is taken as a match. The check asks whether the
                    // argument's type is assignable from the parameter's type, not the other way
                    // round.
                    if (expDataType != DataType.None && !expDataType.IsAssignableFrom(dataType))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public Function FindCandidate()
        {
            // Without a module there is nothing to search, so null is returned.
            if (!this.HasModule) return null;

            // The first function with a matching name and matching parameters wins, so the order
            // from GetFunctions decides between overloads.
            foreach (var f in this.Module.GetFunctions().Where(f => f.Name.Equals(this.FunctionName, StringComparison.InvariantCultureIgnoreCase)))
            {
                if (this.DoParameterMatch(f))
                {
                    return f;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the called functions declaration.
        /// </summary>
        /// <returns>Function.</returns>
        public Function GetCalledFunction()
        {
            // Lookup order is: functions in the calling module, then main or global functions in
            // the model, then external declarations. A match found earlier hides one found later.
            if (HasModule)
            {
                Function func = FindCandidate();
                if (func != null)
                    return func;

                if (Module.HasModel)
                {
                    foreach (var f in this.Module.Model.GetFunctions(this.FunctionName))
                    {
                        // Local, non-global functions of other modules are skipped, since they
                        // cannot be called from here.
                        if (f.IsMainfunction || f.Global)
                        {
                            if (this.DoParameterMatch(f))
                            {
                                return f;
                            }
                        }
                    }
                
                    foreach (var extDeclaration in this.Module.Model.GetDeclarations<ExtBase>())
                    {
                        // External declarations match by name only; their parameters are not
                        // checked.
                        if (extDeclaration.Function != null && extDeclaration.Function.Name.Equals(this.FunctionName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return extDeclaration.Function;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the specified parameters.
        /// </summary>
        public void Set(IEnumerable<object> parameters)
        {
            Arguments = GetParameterExpressionsFrom(parameters);
        }

        /// <summary>
        /// Sets the specified name of the function.
        /// </summary>
        public void Set(string functionName, IEnumerable<object> parameters)
        {
            this.FunctionName = functionName;
            Set(parameters);
        }

        /// <summary>
        /// Sets the specified parameter expressions.
        /// </summary>
        public void Set(IEnumerable<Expression> parameterExpressions)
        {
            Arguments = parameterExpressions.ToList();
        }

        /// <summary>
        /// Sets the specified parameter at the current index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="parameter">The parameter.</param>
        public void Set(int index, object parameter)
        {
            // The index must already exist, since list indexing cannot grow the list;
            // Set(IEnumerable) must be used to add arguments.
            Arguments[index] = GetParameterExpressionFrom(parameter);
        }

        /// <summary>
        /// Sets the specified parameter expression at the current index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="parameterExpressions">The parameter expressions.</param>
        public void Set(int index, Expression parameterExpressions)
        {
            Arguments[index] = parameterExpressions;
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="parameterExpressions">The parameter expressions.</param>
        [Obsolete("Use Set instead.")]
        public void SetParameters(IEnumerable<Expression> parameterExpressions)
        {
            this.Set(parameterExpressions);
        }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();

            sb.Append(this.FunctionName);
            sb.Append("(");
            // The flag is set after the first argument, so ", " goes only between arguments.
            bool first = false;
            foreach (var p in this.Arguments)
            {
                if (first)
                {
                    sb.Append(", ");
                }
                else
                {
                    first = true;
                }
                sb.Append(p.ToKrl(version, indentationCounter));
            }
            sb.Append(")");
            this.AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format("{0} : line {1}, column {2}", FunctionName, ParsedFromLine, ParsedFromColumn);
        }

        private static Expression GetParameterExpressionFrom(object parameter)
        {
            // Parameter is a constant or an id...
            var expression = new Expression();
            // Only int, double, bool, Id, IdReference and string are supported. Other numeric
            // types such as long or float throw NotSupportedException.
            if (parameter is Int32)
            {
                expression.Set((int) parameter);
            }
            else if (parameter is Double)
            {
                expression.Set((double) parameter);
            }
            else if (parameter is bool)
            {
                expression.Set((bool) parameter);
            }
            else if (parameter is Id)
            {
                expression.SetId(((Id) parameter).Name);
            }
            else if (parameter is IdReference)
            {
                // The new Expression has no comparable yet, so one is made before the identifier
                // entity is added.
                if (expression.ComparableLeft == null)
                {
                    expression.ComparableLeft = new ExpressionComparable();
                }

                var newEntry = new ExpressionComparableEntity();

                newEntry.ArithmeticExpression = new ExpressionArithmetic();
                // The IdReference is wrapped as it is, keeping any indices, while an Id goes
                // through SetId with its name only.
                var aidef = new ExpressionArithmeticEntity(new ExpressionFactorId(parameter as IdReference));
                newEntry.ArithmeticExpression.Entities.Add(aidef);

                expression.ComparableLeft.Entities.Add(newEntry);
            }
            else if (parameter is string)
            {
                expression.Set((string) parameter);
            }
            else if (parameter != null)
            {
                // A null parameter throws nothing and gives an empty Expression.
                throw new NotSupportedException();
            }
            return expression;
        }

        private List<Expression> GetParameterExpressionsFrom(IEnumerable<object> parameters)
        {
            var parameterExpressions = new List<Expression>();
            foreach (var parameter in parameters)
            {
                var expression = GetParameterExpressionFrom(parameter);
                parameterExpressions.Add(expression);
            }
            return parameterExpressions;
        }
    }

    /// <summary>
    /// Class CallParameter is used to bind a parameter expression to a particular parameter definition of a function.
    /// </summary>
    public class CallParameter : KrlElement
    {
        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <value>The parameter.</value>
        public ParameterDefinition ParameterDefinition { get; set; }

        /// <summary>
        /// Gets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public Expression Expression { get; set; }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return this.Expression.ToKrl(version, indentationCounter);
        }
    }

    /// <summary>
    /// Class Channel.
    /// </summary>
    public class Channel : DeclarationWithModifiers, IIdentifiable
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Id Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the predef channel.
        /// </summary>
        /// <value>The name of the predef channel.</value>
        public PredefChannelName PredefChannelName { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>The name of the variable.</value>
        public ChannelVariableId VariableName { get; set; }

        public void AddId(Id id)
        {
            this.Id = id;
        }

        public Id GetFirstId()
        {
            return this.Id;
        }

        /// <summary>
        /// This always returns a one-element list, which holds null when no Id is set.
        /// </summary>
        public IList<Id> GetIds()
        {
            var list = new List<Id>();
            list.Add(this.Id);
            return list;
        }

        /// <summary>
        /// Generates the KRL source code for this element.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        /// <returns>The generated KRL source code.</returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            // The output has the form "CHANNEL :name :predef variable"; a null Id,
            // PredefChannelName or VariableName throws.
            return AppendCommentIfExisting(string.Format(
                "CHANNEL :{0} :{1} {2}",
                this.Id.ToKrl(version, indentationCounter),
                this.PredefChannelName.Id.ToKrl(version, indentationCounter),
                VariableName.Id.ToKrl(version, indentationCounter)));
        }
    }

    /// <summary>
    /// Class ChannelName.
    /// </summary>
    public class ChannelName : IdentifiableImpl
    {
        public ChannelName(Id id) : base(id)
        {

        }
    }

    /// <summary>
    /// Class ChannelVariable.
    /// </summary>
    public class ChannelVariableId : IdentifiableImpl
    {
        public ChannelVariableId(Id id)
            : base(id)
        {

        }
    }

    public class Circ : MovementBase
    {
        /// <summary>
        /// Gets or sets the help point.
        /// </summary>
        /// <value>The help point.</value>
        public ExpressionGeometric HelpPoint { get; set; }

        /// <summary>
        /// Gets or sets the angel.
        /// </summary>
        /// <value>The angel.</value>
        public ExpressionArithmetic Angel { get; set; }

        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        /// <value>The point.</value>
        public ExpressionGeometric Point { get; set; }

        /// <summary>
        /// To the KRL.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="indentationCounter">The indentation counter.</param>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // CIRC_REL is chosen when Relative is set, otherwise CIRC.
            sb.Append(Relative ? "CIRC_REL " : "CIRC ");
            sb.Append(HelpPoint.ToKrl(version, indentationCounter));
            sb.Append(", ");
            sb.Append(Point.ToKrl(version, indentationCounter));
            // The CA angle part is written only when an angle is set; otherwise it is left out.
            if (Angel != null)
            {
                sb.Append(", CA ");
                sb.Append(Angel.ToKrl(version, indentationCounter));
            }

            // A second blending parameter is written only after the first; if only the second is
            // set, both are left out.
            if (BlendingParameterFirst != BlendingParameters.None)
            {
                sb.AppendFormat(" {0}", BlendingParameterFirst.ToString());

                if (BlendingParameterSecond != BlendingParameters.None)
                {
                    sb.AppendFormat(" {0}", BlendingParameterSecond.ToString());
                }
            }

            // The space is added for any set direction, but text follows only for Tool and Base,
            // so any other value leaves a trailing space.
            if (RelativeDirection != RelativeDirection.None)
            {
                sb.Append(" ");
            }

            if (RelativeDirection == RelativeDirection.Tool)
            {
                sb.Append("#TOOL");
            }

            if (RelativeDirection == RelativeDirection.Base)
            {
                sb.Append("#BASE");
            }
            this.AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Class Confirm.
    /// </summary>
    public class Confirm : InstructionFlow
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public ExpressionArithmetic Expression { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("CONFIRM ");
            sb.Append(Expression.ToKrl(version, indentationCounter));
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Abstract Class Constant.
    /// </summary>
    public abstract class Constant : KrlElement, IConstant
    {
        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public abstract void SetValue(object value);

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>System.Object.</returns>
        public abstract object GetValue();

        /// <summary>
        /// Initializes a new instance of the <see cref="Constant"/> class.
        /// </summary>
        protected Constant()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Constant"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        protected Constant(Module module)
        {
            // Only this constructor links the constant to a module; the parameterless one leaves
            // Module unset.
            Module = module;
        }
    }
}
