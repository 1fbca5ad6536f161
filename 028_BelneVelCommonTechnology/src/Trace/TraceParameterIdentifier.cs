/*
 * Defines string constant keys for four trace parameters: type, definition, name and iteration
 * count.
 */
namespace BelneVel.Common.Technology.Trace
{
   public static class TraceParameterIdentifier
   {
      public const string TraceType = "Landalia.TraceType";
      public const string TraceDefinition = "Landalia.TraceDefinition";
      public const string TraceName = "Landalia.TraceName";
      public const string TraceIterations = "Landalia.TraceIterations";
   }
}
