/*
 * Application service contract for the safety tools of a controller. Tools are added with or
 * without an explicit number, then deleted, renamed, activated and given a TCP. They are read
 * singly, all together, or active only, as value-object DTOs. Five ToolEventArgs events report
 * additions, deletions, and changes of name, activation and TCP.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
  using System;
  using System.Collections.Generic;

  public interface IToolMonitoringAppService
  {
    event EventHandler<ToolEventArgs> ToolActivationChanged;
    event EventHandler<ToolEventArgs> ToolAdded;
    event EventHandler<ToolEventArgs> ToolDeleted;
    event EventHandler<ToolEventArgs> ToolNameChanged;
    event EventHandler<ToolEventArgs> ToolTcpChanged;
    void AddTool(string controllerId);
    void AddTool(uint toolNumber, string controllerId);
    void DeleteTool(uint toolNumber, string controllerId);
    IEnumerable<ISafetyToolDtoWithValueObjects> GetActiveToolDtos(string controllerId);
    ISafetyToolDtoWithValueObjects GetToolDto(uint toolNumber, string controllerId);
    IEnumerable<ISafetyToolDtoWithValueObjects> GetToolDtos(string controllerId);
    void RenameTool(string name, uint toolNumber, string controllerId);
    void SetTcp(double x, double y, double z, uint toolNumber, string controllerId);
    void SetToolActivation(bool active, uint toolNumber, string controllerId);
  }
}
