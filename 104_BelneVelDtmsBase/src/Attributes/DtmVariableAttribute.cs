using System;

namespace BelneVel.Dtms.Base.Attributes
{
    /// <summary>
    /// Description:<P />
    /// This attribute describes a dtm variable.<P />
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class DtmVariableAttribute : Attribute
    {
    /// <summary>
    /// This property is used to give a dtm variable a second identifier/variable name. <para />
    /// 
    /// There are variables which must exist with a different name in several dtms to implement
    /// a certain interface. In these cases the old way to implement them was to add
    /// this variable once for each supported name. In a plc context it was noted,
    /// that the user recognized this variable multiple times in the gui and might not
    /// know that these variables are the same. <para />
    /// 
    /// If this generic way to introduce such interface variables is used, there will be only
    /// one variable for all names. Due serialization and deserialization there is currently still
    /// the need for declaring each possible variable name. They can be bound by all names so the correct
    /// one will be used regardless of the name by which it is bound.<para />
    /// 
    /// Note that this variables Name and Description will be used if this variable is used at all. But
    /// the variable attributes will only be used if accessed at their Name. If an Alternative variable name
    /// was used to create the variable on first use these attributes will not get their value. Therfore
    /// make sure that this variable is used at least at its name, is bound at its name or referenced in
    /// text analysis at its name to ensure that the variable attributes are defined. <para />
    /// </summary>
        public string AlternativeVariableName { get; set; }
    }
}
