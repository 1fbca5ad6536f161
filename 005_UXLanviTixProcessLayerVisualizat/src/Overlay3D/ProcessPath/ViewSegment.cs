/*
 * Stores a segment's color and its positions as named entries in its Properties list, not in
 * fields, so they sit alongside any other properties added to that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class ViewSegment : IViewPartData
    {
        public static readonly string PropertyNameColor = "Color";

        public static readonly string PropertyNameIsValid = "IsValid";

        public static readonly string PropertyNamePositions = "Positions";

        public Color Color
        {
            // With no "Color" entry, the getter returns default(Color), which has all four
            // channels zero.
            get => (Color)(Properties.FirstOrDefault(e => e.Name == PropertyNameColor)?.Value ?? default(Color));
            set => Properties.SetOrAddProperty<Color>(PropertyNameColor, value);
        }

        public IList<IPosition> Positions
        {
            // Returns null when the entry is missing or its value is not an IList<IPosition>.
            get => Properties.FirstOrDefault(e => e.Name == PropertyNamePositions)?.Value as IList<IPosition>;
            set => Properties.SetOrAddProperty<IList<IPosition>>(PropertyNamePositions, value);
        }

        public IList<IProperty> Properties { get; } = new List<IProperty>();
    }
}
