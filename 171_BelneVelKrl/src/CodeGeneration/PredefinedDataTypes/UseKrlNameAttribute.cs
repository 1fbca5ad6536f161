/*
 * Attribute for classes or properties that carries a KRL name. The parameterless constructor
 * leaves KrlName null.
 */
using System;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UseKrlNameAttribute : Attribute
    {
        public UseKrlNameAttribute(string krlName) : this()
        {
            KrlName = krlName;
        }

        public UseKrlNameAttribute()
        {
        }

        public string KrlName { get; private set; }
    }
}
