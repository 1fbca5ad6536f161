/*
 * Lists tools per controller name and raises a plain EventHandler event when tool data changes.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System;
  using System.Collections.Generic;

  public interface IToolDataAccess
  {
    event EventHandler ToolDataChanged;
    IEnumerable<ISafetyToolDto> GetTools(string controllerName);
  }
}
