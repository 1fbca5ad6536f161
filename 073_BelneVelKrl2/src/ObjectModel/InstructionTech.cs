/*
 * Empty abstract Statement subclass, used as a common base type for derived statements.
 */
namespace BelneVel.Krl2.ObjectModel
{
   internal abstract class InstructionTech : Statement
   {
   }
}
