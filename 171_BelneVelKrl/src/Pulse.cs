using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Pulse : InstructionTech
    {
        public string Id { get; set; }
        public ExpressionArithmetic Index { get; set; }

        public Expression Expression { get; set; }
        public ExpressionArithmetic Value { get; set; }
    }
}
