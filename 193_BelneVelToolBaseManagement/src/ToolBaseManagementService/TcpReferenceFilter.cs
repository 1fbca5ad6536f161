/*
 * Internal filter choices for TCP references; All is zero and thus the default.
 */
namespace BelneVel.ToolBaseManagement.ToolBaseManagementService
{
  internal enum TcpReferenceFilter
  {
    All,
    NonExternal,
    External
  }
}
