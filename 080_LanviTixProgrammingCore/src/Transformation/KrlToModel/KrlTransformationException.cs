/*
 * Carries a formatted transformation error with its cause; the statement transformation rethrows
 * it as is instead of wrapping it again.
 */
namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
    using System;

    public class KrlTransformationException : Exception
    {
        public KrlTransformationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
