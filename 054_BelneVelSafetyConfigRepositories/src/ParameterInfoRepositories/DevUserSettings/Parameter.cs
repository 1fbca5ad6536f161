/*
 * Base for parameter descriptions: identity, label, unit, type and index are read from the stored
 * ParameterStruct, which is held by value, and each subclass supplies its own boxed DefaultValue.
 */
using System;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    public abstract class Parameter : DescriptionElement, IParameterInfo
    {
        public string Id => ParameterStruct.UniqueId;

        public string Name => ParameterStruct.Label;

        public string Tag { get; set; }

        public Group Owner { get; }

        public ParameterStruct ParameterStruct { get; }

        public string Unit => ParameterStruct.Unit;

        /// <summary>
        /// Integer division drops leftover bits, so a BitLength of 12 gives 1 byte; ByteOffset
        /// works the same way, with a BitOffset of 20 giving offset 2.
        /// </summary>
        public uint ByteLength => ParameterStruct.BitLength / 8;

        public uint ByteOffset => ParameterStruct.BitOffset / 8;

        public Type DataType => ParameterStruct.Type;

        public uint Index => ParameterStruct.ParameterIndex;

        public abstract object DefaultValue { get; }

        protected Parameter(Group owner, ParameterStruct paramStruct)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            ParameterStruct = paramStruct;
        }
    }
}
