/*
 * Holds one parsed lookup entry. ByteLength is its size on the wire: 36 fixed bytes, plus the
 * tower length, plus the annotation padded to four bytes, for example 36 + 75 + 5 + 3 = 119.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmEntry
    {
        public Guid ObjectUuid { get; set; }
        public uint ReferentId { get; set; }
        public uint Length { get; set; }
        public DceRpcEpmFloor[] Floor { get; set; }
        public uint AnnotationOffset { get; set; }
        public uint AnnotationLength { get; set; }
        public string Annotation { get; set; }
        public int ByteLength => (int)Length+(int)AnnotationLength+(4-(int)AnnotationLength%4)%4+36;
    }
}
