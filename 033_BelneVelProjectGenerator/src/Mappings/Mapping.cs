/*
 * Abstract base for every mapping kind. It carries an id, a type, a description, parameters,
 * property settings and the forced and excluded ids, which the serializer writes in their Order
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    /// <summary>
    /// KnownType lets the serializer read and write these subclasses wherever a Mapping is
    /// declared.
    /// </summary>
    [DataContract(Namespace = "BelneVel.ProjectGenerator")]
    [KnownType(typeof(ElementMapping))]
    [KnownType(typeof(DtmMapping))]
    [KnownType(typeof(EIpComDtmMapping))]
    [KnownType(typeof(PNetComDtmMapping))]
    [KnownType(typeof(TopologyMapping))]
    [KnownType(typeof(SafetyMapping))]
    [KnownType(typeof(IgnoreMapping))]
    [DebuggerDisplay("Id = {Id} Type = {MappingType} {Description}")]
    public abstract class Mapping
    {
        /// <summary>
        /// New mappings start with empty collections. The DataContract serializer does not run
        /// constructors, so a collection missing from the XML stays null after loading.
        /// </summary>
        protected Mapping()
        {
            this.Parameters = new MappingDictionary();
            this.PropertySettings = new List<PropertySetting>();
            this.ForceMappings = new List<ForceMapping>();
            this.ExcludeMappings = new List<ExcludeMapping>();
        }

        [DataMember(IsRequired = false, Order = 2)]
        public string Description { get; set; }

        /// <summary>
        /// EmitDefaultValue false leaves out only a null list, so an empty list is still written.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false, Order = 5)]
        public List<ForceMapping> ForceMappings { get; set; }

        [DataMember(IsRequired = true, Order = 1)]
        public string Id { get; set; }

        /// <summary>
        /// Has no DataMember, so it is kept only in memory.
        /// </summary>
        public bool IsActionGenerated { get; set; }

        [DataMember(IsRequired = true, Order = 3)]
        public MappingType MappingType { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false, Order = 4)]
        public MappingDictionary Parameters { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false, Order = 6)]
        public List<PropertySetting> PropertySettings { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false, Order = 7)]
        public List<ExcludeMapping> ExcludeMappings { get; set; }

        /// <summary>
        /// Returns a new ElementMapping on every call, so changing one never affects another
        /// caller.
        /// </summary>
        public static ElementMapping Empty
        {
            get
            {
                return new ElementMapping();
            }
        }
    }
}
