/*
 * Classifies an online value as true, false, numerical, string or unknown.
 */
using System;
using Syritia.Text;

namespace Syritia.Internal.Text
{
    internal enum OnlineValueCategory
    {
        Unknown,
        BooleanTrue,
        BooleanFalse,
        Numerical,
        String,
    }
}
