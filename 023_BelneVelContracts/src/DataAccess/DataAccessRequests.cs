/*
 * Four WCF message contracts carry data-access traffic: a read sends DataIdentifier keys and gets
 * DataValue items back, while a write sends DataValue items and gets MessageInfo errors back.
 */
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.Contracts.DataAccess {
  using System.ServiceModel;

  [MessageContract]
  public class RequestWriteDataAccess {

    [MessageBodyMember]
    public DataValue[] DataValues { get; set; }
  }

  [MessageContract]
  public class RequestReadDataAccess {

    [MessageBodyMember]
    public DataIdentifier[] Identifiers { get; set; }

  }

  [MessageContract]
  public class ResponseReadDataAccess {

    [MessageBodyMember]
    public DataValue[] DataValues { get; set; }
  }

  [MessageContract]
  public class ResponseWriteDataAccess {

    [MessageBodyMember]
    public MessageInfo[] Errors { get; set; }
  }
}
