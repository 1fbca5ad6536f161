/*
 * Abstract base that If and the interrupt statements derive from.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
   internal abstract class InstructionFlow : Statement, IKrlInstructionFlow
   {

   }
}
