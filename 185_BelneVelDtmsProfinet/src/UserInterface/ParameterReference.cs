/*
 * Immutable holder that ties a record index to a reference and its value item, all set once in the
 * constructor.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface
{
   public class ParameterReference
   {
      public ParameterReference(ushort recordIndex, IRef reference, IValueItem value)
      {
         Reference = reference;
         Value = value;
                  RecordIndex = recordIndex;

      
        }

      public ushort RecordIndex { get; }

      public IRef Reference { get; }

      public IValueItem Value { get; }
    }
}
