/*
 * Holds the entities that make up one side of a KRL comparison; ToKrl joins them with single
 * spaces and each entity writes its own unary and logical operators. SetConstant and SetId write
 * into the first entity and create it when the list is empty.
 */
using System;
using BelneVel.Krl.Serialization;
using System.Collections.Generic;

namespace BelneVel.Krl
{
    public class ExpressionComparable : KrlElement
    {
        public ExpressionComparable() {
            Entities = new List<ExpressionComparableEntity>();
        }

        /// <summary>
        /// Can be replaced from outside; ToKrl and both setters read it without a null check.
        /// </summary>
        public List<ExpressionComparableEntity> Entities { get; set; }

        /// <summary>
        /// An empty list produces an empty string.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var stb = new System.Text.StringBuilder();
            var first = true;
            foreach (var entity in Entities)
            {
                if (first)
                {
                    first = false;
                } else
                {
                    stb.Append(" ");
                }

                stb.Append(entity.ToKrl(version, indentationCounter));
            }
            return stb.ToString();
        }

        /// <summary>
        /// Later entities are left alone; a second call appends another constant to the first
        /// entity's arithmetic chain.
        /// </summary>
        public void SetConstant(string value) {
            if (Entities.Count < 1) {
                Entities.Add(new ExpressionComparableEntity());
            }
            Entities[0].Set(value);
        }

        public void SetId(string id)
        {
            if (Entities.Count < 1)
            {
                Entities.Add(new ExpressionComparableEntity());
            }
            Entities[0].SetId(id);
        }
    }
}
