/*
 * Data contract listing the ComDtm entries, each the root of a device DTM tree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class FdtInfo
{
  public FdtInfo()
  {
    // Empty list, so new instances never start with a null ComDtms.
    ComDtms = new List<ComDtmInfo>();
  }

  [DataMember]
  public List<ComDtmInfo> ComDtms { get; set; }
}
