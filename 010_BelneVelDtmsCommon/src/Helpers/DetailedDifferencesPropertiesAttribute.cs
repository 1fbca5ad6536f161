/*
 * Declares an empty marker attribute that carries no data.
 */
using System;

namespace BelneVel.Dtms.Common.Helpers
{
    public class DetailedDifferencesPropertiesAttribute : Attribute
    {
    }
}
