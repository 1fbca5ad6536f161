using System.Collections.Generic;
using System.Linq;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    /// <summary>
    /// A character that separates the columns of an imported file, with the name the import dialog shows.
    /// </summary>
    public sealed class SeparatorInfo
    {
        public static readonly SeparatorInfo SemiColon = new SeparatorInfo(';', CommonResources.UpdateManager_ImportFileDialog_Separators_Semicolon);

        public static readonly SeparatorInfo Comma = new SeparatorInfo(',', CommonResources.UpdateManager_ImportFileDialog_Separators_Comma);

        private SeparatorInfo(char character, string displayName)
        {
            Separator = character;
            DisplayName = displayName;
        }

        /// <summary>
        /// The separators the import offers.
        /// </summary>
        public static IReadOnlyList<SeparatorInfo> All { get; } = new[] { SemiColon, Comma };

        public char Separator { get; }

        public string DisplayName { get; }

        /// <summary>
        /// The offered separator of <paramref name="character"/>, or null for any other character.
        /// </summary>
        public static SeparatorInfo FromChar(char character) => All.FirstOrDefault(s => s.Separator == character);

        public override string ToString() => DisplayName;
    }
}
