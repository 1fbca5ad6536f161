/*
 * Tag with an identifier and display text; equality and the hash code use only Id, so separately
 * created tags with the same Id, including any other ITag, compare equal.
 */
using System.Collections.Generic;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Properties;

namespace LanviTix.CellDiagram.Implementation
{
    public class Tag : ITag
    {
        public Tag(string id, string displayText)
        {
            Id = id;
            DisplayText = displayText;
        }

        public string DisplayText { get; }

        public string Id { get; }

        /// <summary>
        /// Each predefined property builds a new instance on every read, and Id-based equality lets
        /// those copies match; PredefinedTags holds only the controller and safety tags.
        /// </summary>
        public static Tag PredefinedControllerTag => new Tag(PredefinedControllerId, Resource.Controller);

        public static Tag PredefinedSafetyTag => new Tag(PredefinedSafetyId, Resource.Safety);

        public static Tag PredefinedOptionPackageTag => new Tag(PredefinedOptionPackageId, Resource.OptionPackage);

        public static IList<Tag> PredefinedTags => new List<Tag> { PredefinedControllerTag, PredefinedSafetyTag };

        public static string PredefinedControllerId => "Controller";

        public static string PredefinedSafetyId => "Safety";

        public static string PredefinedOptionPackageId => "OptionPackage";

        /// <summary>
        /// Equals needs the other tag's Id to be non-null, and GetHashCode needs this tag's Id to
        /// be non-null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ITag tag))
            {
                return false;
            }

            return tag.Id.Equals(Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
