/*
 * Holds a chain of arithmetic entities, each an optional run of operator signs followed by a
 * factor, and writes them back to KRL by joining their text with no separator. Every SetCall,
 * SetId and SetConstant overload appends one entity and never replaces the ones already there. A
 * non-null DummyExpression overrides the entities completely in ToKrl. The single-value accessors
 * work only when exactly one entity is present.
 */
using System;
using BelneVel.Krl.Serialization;
using System.Collections.Generic;

namespace BelneVel.Krl
{
    public class ExpressionArithmetic : KrlElement
    {
        /// <summary>
        /// Every constructor ends in the list-taking constructor, so Entities is never null; the
        /// value constructors then append exactly one entity.
        /// </summary>
        public ExpressionArithmetic() : this(new List<ExpressionArithmeticEntity>()) {
        }

        public ExpressionArithmetic(int value) : this() {
            SetConstant(value);
        }

        public ExpressionArithmetic(double value) : this() {
            SetConstant(value);
        }

        public ExpressionArithmetic(bool value) : this() {
            SetConstant(value);
        }

        public ExpressionArithmetic(string value) : this() {
            SetConstant(value);
        }

        public ExpressionArithmetic(Call value) : this() {
            SetCall(value);
        }

        public ExpressionArithmetic(IEnumerable<ExpressionArithmeticEntity> entities) : this(entities, null) {
        }

        /// <summary>
        /// Copies the given sequence into a new list, so later changes to the source do not reach
        /// this expression; module may be null.
        /// </summary>
        public ExpressionArithmetic(IEnumerable<ExpressionArithmeticEntity> entities, Module module)
        {
            Entities = new List<ExpressionArithmeticEntity>(entities);
            Module = module;
        }

        /// <summary>
        /// When set, ToKrl returns this text exactly as stored and ignores Entities.
        /// </summary>
        public string DummyExpression { get; set; }

        public IList<ExpressionArithmeticEntity> Entities { get; private set; }

        /// <summary>
        /// Entities are joined directly, so '5' and '+3' give '5+3'; each entity supplies its own
        /// operator signs.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            if (DummyExpression != null)
            {
                return DummyExpression;
            }
            var stb = new System.Text.StringBuilder();
            foreach (var arithmeticEntity in Entities)
            {
                stb.Append(arithmeticEntity.ToKrl(version, indentationCounter));
            }
            return stb.ToString();
        }

        public void SetCall(Call call) {
            var entity = new ExpressionArithmeticEntity();
            entity.Factor = new ExpressionFactorCall(call);
            Entities.Add(entity);
        }

        /// <summary>
        /// string, then Id, then IdReference: all three SetId overloads end in SetId(IdReference).
        /// </summary>
        public void SetId(string id) {
            SetId(new Id(id));
        }

        public void SetId(IdReference id)
        {
            var entity = new ExpressionArithmeticEntity(new ExpressionFactorId(id));
            Entities.Add(entity);
        }

        public void SetId(Id id)
        {
            SetId(new IdReference(id));
        }

        public void SetConstant(Constant constant)
        {
            var entity = new ExpressionArithmeticEntity(new ExpressionFactorConstant(constant));
            Entities.Add(entity);
        }

        public void SetConstant(string value)
        {
            SetConstant(new ConstantString(value));
        }

        public void SetConstant(int value)
        {
            SetConstant(new ConstantInteger(value));
        }

        /// <summary>
        /// The cast runs unchecked by default, so values above int.MaxValue wrap, e.g. 4294967295
        /// becomes -1.
        /// </summary>
        public void SetConstant(uint value)
        {
            SetConstant(new ConstantInteger((int)value));
        }

        public void SetConstant(bool value)
        {
            SetConstant(new ConstantBool(value));
        }

        /// <summary>
        /// Stores a character constant in the Char output style, which is a different constant kind
        /// from a one-character string.
        /// </summary>
        public void SetConstant(char value)
        {
            SetConstant(new ConstantCharacter(value, CharacterOutputStyle.Char));
        }

        public void SetConstant(double value)
        {
            SetConstant(new ConstantReal(value));
        }

        /// <summary>
        /// Picks the conversion by the given type. Convert throws if value cannot be converted, and
        /// any type other than string, int, double or bool adds nothing.
        /// </summary>
        public void SetConstant(Type type, object value) {
            if (type == typeof(string)) {
                SetConstant(value.ToString());
            } else if (type == typeof(int)) {
                SetConstant(Convert.ToInt32(value));
            } else if (type == typeof(double)) {
                SetConstant(Convert.ToDouble(value));
            } else if (type == typeof(bool)) {
                SetConstant(Convert.ToBoolean(value));
            }
        }

        /// <summary>
        /// Returns false for zero or several entities instead of throwing; GetConstantInt needs the
        /// same single-entity shape.
        /// </summary>
        public bool IsConstantInt() {
            if (Entities.Count != 1) {
                return false;
            }
            return Entities[0].IsConstantInt();
        }

        public int GetConstantInt() {
            if (Entities.Count != 1) {
                throw new InvalidOperationException("Could not retrieve uint, because the count of entities of the expression arithmetic was not 1.");
            }
            return Entities[0].GetConstantInt();
        }
        
        /// <summary>
        /// Accepts one integer or real constant entity, returning an integer widened to double;
        /// anything else throws.
        /// </summary>
        public double GetConstantDouble() {
            if (Entities.Count != 1) {
                throw new InvalidOperationException("Could not retrieve uint, because the count of entities of the expression arithmetic was not 1.");
            }
            return Entities[0].GetConstantDouble();
        }

        /// <summary>
        /// Returns the reference held by a single identifier entity; any other count or factor kind
        /// throws.
        /// </summary>
        public IdReference GetIdReference() {
            if (Entities.Count != 1) {
                throw new InvalidOperationException("Could not retrieve id reference, because the count of entities of the expression arithmetic was not 1.");
            }
            return Entities[0].GetIdReference();
        }
    }
}
