/*
 * Internal contract for data model objects that carry a settable KRL type name.
 */
namespace BelneVel.Krl2.DataModel
{
  internal interface IHaveKrlType
  {
    string TypeName { get; set; }
  }
}
