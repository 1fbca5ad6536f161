/*
 * Describes one channel variable whose name, bit offset, length and description are fixed at
 * construction, while the entry flag and the index strings stay settable afterwards.
 */
namespace BelneVel.MadaConfiguration.Database
{
    using JetBrains.Annotations;

    public class ChannelVariable : IChannelVariable
    {
        #region Instantiation and Disposal

        /// <summary>
        /// bitOffset and length are both int, so swapping them at a call site still compiles; keep
        /// the argument order.
        /// </summary>
        public ChannelVariable(string variableName, int bitOffset, string bitVarDescription, int length)
        {
            BitOffset = bitOffset;
            BitVarDescription = bitVarDescription;
            Length = length;
            VariableName = variableName;
        }

        #endregion

        #region Public Properties

        [PublicAPI]
        public int BitOffset { get; private set; }

        [PublicAPI]
        public string BitVarDescription { get; private set; }

        [PublicAPI]
        public int Length { get; private set; }

        [PublicAPI]
        public string VariableName { get; private set; }

        [PublicAPI]
        public bool HasEntryAttributes { get; set; }

        [PublicAPI]
        public string IoIndex { get; set; }

        [PublicAPI]
        public string EntryIndex { get; set; }

        [PublicAPI]
        public string EntrySubIndex { get; set; }

        #endregion

        #region Public methods

        public override string ToString()
        {
            // Prints only the name and length, e.g. a variable named Speed with length 16 gives
            // "Speed, length=16".
            return $"{this.VariableName}, length={this.Length}";
        }

        #endregion
    }
}
