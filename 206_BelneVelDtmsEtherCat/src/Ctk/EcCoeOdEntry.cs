/*
 * Holds one entry's index, subindex, name, value and comment as settable properties.
 */
namespace BelneVel.Dtms.EtherCat.Ctk {
    internal class EcCoeOdEntry {
        public string Comment { get; set; }
        public ushort Index { get; set; }
        public string Name { get; set; }
        public int SubIndex { get; set; }
        public string Value { get; set; }
    }
}
