/*
 * Models KRL declarations and expressions as object trees and turns them back into KRL source text
 * through ToKrl. Enumeration keeps its name and its declared data type in step and writes a single
 * ENUM line. Exec holds either one expression or a list of aggregate components and writes
 * whichever it has. An Expression is a left comparable, an optional relational operator and an
 * optional right comparable; its Set overloads either replace the left side or append to it,
 * building the Expression, ExpressionComparable, ExpressionComparableEntity, ExpressionArithmetic
 * chain. Type inference walks down that same chain and refuses to start unless the expression
 * belongs to a Module.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// An ENUM declaration; ToKrl writes its items in the order they appear in Items.
    /// </summary>
    public class Enumeration : DeclarationWithDataType, IEquatable<Enumeration>
    {
        /// <summary>
        /// Backing field for Name, assigned only through the setter so that Type is rebuilt on
        /// every change.
        /// </summary>
        private string name;

        /// <summary>
        /// Starts with an empty item list so Contains and ToKrl work before any item is added.
        /// </summary>
        public Enumeration() {
            Items = new List<EnumerationItem>();
        }

        /// <summary>
        /// Only this class can replace the list, but callers can still add and remove items on it
        /// directly.
        /// </summary>
        public List<EnumerationItem> Items { get; private set; }
        public string Name
        {
            get {
                return name;
            }
            // Each assignment rebuilds Type as a custom enum type carrying the new name, so the
            // declared type never keeps an old name.
            set {
                name = value;
                Type = new CustomDataType(value, KnownCustomTypes.Enum);
            }
        }

        public int NameColumn { get; internal set; }

        /// <summary>
        /// Strips every leading '#' and then compares names ignoring case, so '#RED', 'red' and
        /// '##Red' all match an item named RED; member must not be null, because TrimStart is
        /// called on it.
        /// </summary>
        public bool Contains(string member)
        {
            member = member.TrimStart(new[] { '#' });
            return Items.Any(item => item.Name.Equals(member, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Identity rests on the name alone, compared case-sensitively; items, Global and comments
        /// play no part, and two enumerations with null names are equal.
        /// </summary>
        public bool Equals(Enumeration other) {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(other.Name, Name);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Exact type check: an instance of a subclass never counts as equal here, even with
            // the same name.
            if (obj.GetType() != typeof(Enumeration))
                return false;
            return Equals((Enumeration)obj);
        }

        public override int GetHashCode()
        {
            // XORs the name hash with the base hash; a null name contributes 0.
            return (Name != null ? Name.GetHashCode() : 0) ^ base.GetHashCode();
        }

        /// <summary>
        /// Builds one line such as 'Global ENUM COLOR RED,GREEN,BLUE', with items joined by a bare
        /// comma and no space; with no items the text ends in the name and a trailing space. No
        /// indentation is added here.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter) {
            var stb = new StringBuilder();
            if (Global)
            {
                stb.Append("Global ");
            }
            stb.Append("ENUM ");
            stb.Append(Name);
            stb.Append(" ");
            // Flag that puts the comma before every item except the first.
            var first = true;
            foreach (var item in Items)
            {
                if (first)
                {
                    first = false;
                }
                else
                {                
                    stb.Append(',');
                }

                stb.Append(item.ToKrl(version, indentationCounter));
            }
            AppendCommentIfExisting(stb);
            return stb.ToString();
        }
    }

    /// <summary>
    /// A single enumeration member; ToKrl returns the stored name exactly as it is, adding no '#'
    /// prefix.
    /// </summary>
    public class EnumerationItem : KrlElement
    {
        public EnumerationItem(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Name;
        }
    }

    /// <summary>
    /// An EXEC statement whose argument is either one Expression or a brace list of aggregate
    /// components; the Expression setter and AddComponent each refuse to run while the other kind
    /// is present.
    /// </summary>
    public class Exec : KrlElement
    {
        /// <summary>
        /// Kept private so that every addition goes through AddComponent and its check.
        /// </summary>
        private readonly IList<AggregateComponent> components = new List<AggregateComponent>();
        private Expression expression;

        /// <summary>
        /// Each read wraps the live list in a new read-only view, so callers see later changes but
        /// cannot add to it by going around AddComponent.
        /// </summary>
        public ReadOnlyCollection<AggregateComponent> Components => new ReadOnlyCollection<AggregateComponent>(components);

        /// <summary>
        /// Throws on any assignment, null included, while at least one component exists; remove the
        /// components first.
        /// </summary>
        public Expression Expression { get => expression; set {
            if (components.Any())
            {
                throw new InvalidOperationException("Exec can only have an expression or components");
            }

            expression = value;
        } }

        /// <summary>
        /// Throws while an expression is set. Duplicates are not checked, so the same component
        /// added twice is also written twice.
        /// </summary>
        public void AddComponent(AggregateComponent component)
        {
            if (Expression != null)
            {
                throw new InvalidOperationException("Exec can only have an expression or components");
            }
            components.Add(component);
        }

        public void RemoveComponent(AggregateComponent component)
        {
            components.Remove(component);
        }

        /// <summary>
        /// Removes only the first component whose IdReference name matches, ignoring case;
        /// components without an IdReference are skipped, and a name with no match changes nothing.
        /// </summary>
        public void RemoveComponent(string componentName)
        {
            var component = components.FirstOrDefault(c => c.IdReference != null && componentName.Equals(c.IdReference.Name, StringComparison.InvariantCultureIgnoreCase));
            if(component != null)
            {
                RemoveComponent(component);
            }
        }

        /// <summary>
        /// Output starts with a space: ' EXEC ' followed by the expression text, or ' EXEC { A, B
        /// }' for two components; with neither, the result is ' EXEC {  }'.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var stb = new StringBuilder(" EXEC ");
            if(Expression != null)
            {
                stb.Append(Expression.ToKrl(version, indentationCounter));
                return stb.ToString();
            }


            stb.Append("{ ");
            foreach (var component in Components)
            {
                stb.Append(component.ToKrl(version, indentationCounter));
                stb.Append(", ");
            }

            // Removes the ', ' left after the last component; skipped when the list is empty,
            // because then nothing was appended.
            if (components.Any())
            {
                stb.Remove(stb.Length - 2, 2);
            }
            stb.Append(" }");
            return stb.ToString();
        }
    }

    /// <summary>
    /// An EXIT statement with no operands, written with the current indentation and any attached
    /// comment.
    /// </summary>
    public class Exit : InstructionFlow
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var stb = new StringBuilder();
            stb.Append(indentationCounter.GetIndentation());
            stb.Append("EXIT");
            AppendCommentIfExisting(stb);
            return stb.ToString();
        }
    }

    /// <summary>
    /// ToKrl always writes ComparableLeft, so it must not be null; the operator and right side are
    /// written only when ComparableRight is set.
    /// </summary>
    public class Expression : KrlElement
    {
        /// <summary>
        /// Initial state: an empty left comparable, no right side and Operator None. Every value
        /// constructor starts here and then calls the matching Set, so the value it adds becomes
        /// the only left entity.
        /// </summary>
        public Expression() {
            Operator = OperatorsEqual.None;
            ComparableLeft = new ExpressionComparable();
        }

        /// <summary>
        /// Set(string) stores the text as a string constant, not as an identifier.
        /// </summary>
        public Expression(string value) : this() {
            Set(value);
        }

        public Expression(double value) : this() {
            Set(value);
        }

        public Expression(int value) : this() {
            Set(value);
        }

        public Expression(IdReference value) : this() {
            Set(value);
        }

        public Expression(Call value) : this() {
            Set(value);
        }

        /// <summary>
        /// Builds a comparison such as 'A == B'; passing null as variableId2 leaves just the left
        /// identifier.
        /// </summary>
        public Expression(string variableId1, OperatorsEqual op, string variableId2) : this() {
            Set(variableId1, op, variableId2);
        }

        public Expression(bool value) : this() {
            Set(value);
        }

        public ExpressionComparable ComparableLeft { get; set; }

        public ExpressionComparable ComparableRight { get; set; }

        public OperatorsEqual Operator { get; set; }

        /// <summary>
        /// Throws InvalidOperationException unless this expression is attached to a module.
        /// expectedType may be null; it is passed down to each entity to help resolve enum
        /// constants and aggregates.
        /// </summary>
        public DataType GetResultingType(DataType extectedType) {
            if (Module == null)
            {
                throw new InvalidOperationException("Expression must be part of a module to calculate the resulting type");
            }

            return GetResultingDataType(extectedType);
        }

        public DataType GetResultingType() {
            return GetResultingType(null);
        }

        public bool IsEnumConstant() {
            return IsEnumConstant(out _);
        }

        /// <summary>
        /// True only when there is no right side and the left side has one comparable entity
        /// holding one arithmetic entity whose factor is an enum constant; the constant's value is
        /// returned as stored. The unary and arithmetic operators on those entities are not
        /// inspected. In every other case it returns false and sets value to null.
        /// </summary>
        public bool IsEnumConstant(out string value) {
            if (ComparableRight == null && ComparableLeft != null && ComparableLeft.Entities != null && ComparableLeft.Entities.Count == 1) {
                // Just expression with factor.

                var expr = ComparableLeft.Entities[0];
                if (expr.ArithmeticExpression != null && expr.ArithmeticExpression.Entities != null &&
                    expr.ArithmeticExpression.Entities.Count == 1) {
                    var factor = expr.ArithmeticExpression.Entities[0].Factor as ExpressionFactorConstant;
                    if (factor != null) {
                        var constant = factor.Constant as ConstantEnum;
                        if (constant != null) {
                            value = constant.Value;
                            return true;
                        }
                    }
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Replaces the whole left side with one converted constant, leaving ComparableRight and
        /// Operator as they were. Only string, int, double and bool are converted; for any other
        /// type the new left entity holds an empty arithmetic expression.
        /// </summary>
        public void Set(Type type, object value) {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetConstant(type, value);
            var expressionComparable = new ExpressionComparable();
            expressionComparable.Entities.Add(new ExpressionComparableEntity() {
                ArithmeticExpression = expressionArithmetic
            });
            ComparableLeft = expressionComparable;
        }

        /// <summary>
        /// The text becomes a string constant, not an identifier (SetId makes identifiers). It is
        /// appended to the existing left entities rather than replacing them, so two calls give two
        /// space-separated entities, and type inference then reports Unknown.
        /// </summary>
        public void Set(string id) {
            if(ComparableLeft == null) {
                ComparableLeft = new ExpressionComparable();
            }
            var comparableEntity = new ExpressionComparableEntity();
            comparableEntity.Set(id);
            ComparableLeft.Entities.Add(comparableEntity);
        }

        /// <summary>
        /// Replaces the left side with a single boolean constant.
        /// </summary>
        public void Set(bool value) {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetConstant(value);
            var expressionComparable = new ExpressionComparable();
            expressionComparable.Entities.Add(new ExpressionComparableEntity() {
                ArithmeticExpression = expressionArithmetic
            });
            ComparableLeft = expressionComparable;
        }

        /// <summary>
        /// Replaces the left side with a single call factor; its type is later taken from the
        /// called function's return type.
        /// </summary>
        public void Set(Call call) {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetCall(call);
            var expressionComparable = new ExpressionComparable();
            expressionComparable.Entities.Add(new ExpressionComparableEntity() {
                ArithmeticExpression = expressionArithmetic
            });
            ComparableLeft = expressionComparable;
        }

        /// <summary>
        /// A double always becomes a real constant, even for a whole value such as 2.0.
        /// </summary>
        public void Set(double value) {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetConstant(value);
            var expressionComparable = new ExpressionComparable();
            expressionComparable.Entities.Add(new ExpressionComparableEntity() {
                ArithmeticExpression = expressionArithmetic
            });
            ComparableLeft = expressionComparable;
        }

        /// <summary>
        /// Stores an integer constant, so Set(5) and Set(5.0) build different constant kinds.
        /// </summary>
        public void Set(int value) {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetConstant(value);
            var expressionComparable = new ExpressionComparable();
            expressionComparable.Entities.Add(new ExpressionComparableEntity() {
                ArithmeticExpression = expressionArithmetic
            });
            ComparableLeft = expressionComparable;
        }

        /// <summary>
        /// Appends variableId1 to the first left entity's arithmetic chain, creating that entity if
        /// there is none, and does the same on the right. Example: on a fresh expression, ("A",
        /// Equal, "B") writes 'A == B'. A null variableId2 removes the right side, so ToKrl writes
        /// just 'A' and ignores the stored operator.
        /// </summary>
        public void Set(string variableId1, OperatorsEqual op, string variableId2) {
            if(ComparableLeft == null)
            {
                ComparableLeft = new ExpressionComparable();
            }
            ComparableLeft.SetId(variableId1);
            Operator = op;
            if(ComparableRight == null)
            {
                ComparableRight = new ExpressionComparable();
            }
            if (variableId2 != null) {
                ComparableRight.SetId(variableId2);
            } else {
                ComparableRight = null;
            }
        }

        /// <summary>
        /// Appends a new left entity holding the reference; existing entities are kept.
        /// </summary>
        public void Set(IdReference id) {
            if (ComparableLeft == null) {
                ComparableLeft = new ExpressionComparable();
            }
            var comparableEntity = new ExpressionComparableEntity();
            comparableEntity.SetId(id);
            ComparableLeft.Entities.Add(comparableEntity);
        }

        /// <summary>
        /// The obsolete SetExpression overloads only forward to the Set overload that takes the
        /// same arguments.
        /// </summary>
        [Obsolete("Please use Set")]
        public void SetExpression(string value) {
            Set(value);
        }

        [Obsolete("Please use Set")]
        public void SetExpression(bool value) {
            Set(value);
        }

        [Obsolete("Please use Set")]
        public void SetExpression(double value) {
            Set(value);
        }

        [Obsolete("Please use Set")]
        public void SetExpression(int value) {
            Set(value);
        }

        [Obsolete("Please use Set")]
        public void SetExpressionWithVariableIds(string variableId1, OperatorsEqual operatorsEqual, string variableId2) {
            Set(variableId1, operatorsEqual, variableId2);
        }

        /// <summary>
        /// Unlike Set(string), this replaces the whole left side with one identifier entity, so
        /// SetId("X") writes the name X while Set("X") writes a string constant.
        /// </summary>
        public void SetId(string value)
        {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetId(value);
            var expressionComparable = new ExpressionComparable();
            expressionComparable.Entities.Add(new ExpressionComparableEntity() {
                ArithmeticExpression = expressionArithmetic
            });
            ComparableLeft = expressionComparable;
        }

        [Obsolete("Please use Set")]
        public void SetIdReference(IdReference id) {
            Set(id);
        }

        /// <summary>
        /// Forwards to SetId, not Set, so the argument stays an identifier.
        /// </summary>
        [Obsolete("Please use SetId")]
        public void SetIdReference(string id) {
            SetId(id);
        }

        /// <summary>
        /// Example: left A, GreaterEqual and right B give 'A &gt;= B'. When a right side exists,
        /// Operator None or an undefined value throws ArgumentOutOfRangeException.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter) {
            var stb = new StringBuilder();
            stb.Append(ComparableLeft.ToKrl(version, indentationCounter));
            if (ComparableRight != null)
            {
                switch (Operator) {
                    case OperatorsEqual.Equal:
                        stb.Append(" == ");
                    break;
                    case OperatorsEqual.NotEqual:
                        stb.Append(" <> ");
                    break;
                    case OperatorsEqual.Less:
                        stb.Append(" < ");
                    break;
                    case OperatorsEqual.LessEqual:
                        stb.Append(" <= ");
                    break;
                    case OperatorsEqual.Greater:
                        stb.Append(" > ");
                    break;
                    case OperatorsEqual.GreaterEqual:
                        stb.Append(" >= ");
                    break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                stb.Append(ComparableRight.ToKrl(version, indentationCounter));
            }
            return stb.ToString();
        }

        /// <summary>
        /// One entity yields that entity's arithmetic type, zero entities yield DataType.None, and
        /// two or more yield Unknown.
        /// </summary>
        private DataType GetDataTypeFromComparable(ExpressionComparable comparableLeft, DataType expectedType) {
            if (comparableLeft.Entities.Count == 1) {
                return GetDataTypeFromComparableEntity(comparableLeft.Entities[0], expectedType);
            } else if (comparableLeft.Entities.Count == 0) {
                return DataType.None;
            } else {
                return DataType.Unknown;
            }
        }

        /// <summary>
        /// Only the arithmetic part is used; any unary or logical operator on the entity is
        /// ignored.
        /// </summary>
        private DataType GetDataTypeFromComparableEntity(ExpressionComparableEntity comparableLeft, DataType expectedType) {
            var arithmeticExpression = comparableLeft.ArithmeticExpression;
            return GetResultingDataType(arithmeticExpression, expectedType);
        }

        /// <summary>
        /// No right side gives the left side's type. A right side with any operator gives Bool. A
        /// right side with Operator None gives the shared type when both sides agree, and otherwise
        /// Unknown.
        /// </summary>
        private DataType GetResultingDataType(DataType expectedType) {
            if (ComparableRight == null) {
                return GetDataTypeFromComparable(ComparableLeft, expectedType);
            }
            if (Operator != OperatorsEqual.None) {
                // bool in KRL
                return new BaseDataType(BaseTypeEnum.Bool);
            }

            // left and right side must have the same type (otherwise not valid)
            // and the resulting type is that type
            var leftType = GetDataTypeFromComparable(ComparableLeft, expectedType);
            var rightType = GetDataTypeFromComparable(ComparableRight, expectedType);
            if (leftType != null && rightType != null && leftType.Equals(rightType)) {
                return leftType;
            }
            return DataType.Unknown;
        }

        /// <summary>
        /// A single entity gives its own type, and an empty chain gives Unknown. With several
        /// entities each must report Real or Int: the loop returns Real at the first Real it meets,
        /// returns Unknown at the first null or other type met before that, and returns Int only if
        /// every entity is Int. For [Int, Real, Char] it stops at Real and never looks at Char. The
        /// +, -, * and / on the entities do not change the result.
        /// </summary>
        private DataType GetResultingDataType(ExpressionArithmetic arithmeticExpression, DataType expectedType) {
            // if one expression -> type of expression
            // if > one expression -> int expected
            if (arithmeticExpression.Entities.Count == 1) {
                return arithmeticExpression.Entities[0].GetDataType(expectedType);
            } else if (arithmeticExpression.Entities.Count > 0) {
                foreach (var element in arithmeticExpression.Entities) {
                    var resultingType = element.GetDataType(expectedType);
                    if (resultingType == null) {
                        return DataType.Unknown;
                    }
                    if (resultingType.Equals(BaseDataType.Real) || resultingType.Equals(BaseDataType.Int)) {
                        // accepted cases
                        // ok to proceed
                        if (resultingType.Equals(BaseDataType.Real)) {
                            // result is real -> always real
                            return BaseDataType.Real;
                        } else {
                            continue;
                        }
                    } else {
                        return DataType.Unknown;
                    }
                }
                // if everything went fine, only integer values -> no decimals -> int
                return BaseDataType.Int;
            }
            return DataType.Unknown;
        }
    }
}
