using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Base of the errors the data model throws.
    /// </summary>
    public class DataModelException : Exception
    {
        public DataModelException(string message) : base(message)
        {
        }
    }
}
