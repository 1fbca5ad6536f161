/*
 * Command panel actions that can be refreshed, plus a generic form tied to one statement type.
 */
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
  public interface IStatementTeachAction : ICommandPanelAction
  {
    void RefreshAction();
  }

  /// <summary>
  /// The in modifier lets an action for a base statement type serve a derived one.
  /// </summary>
  public interface IStatementTeachAction<in T> : IStatementTeachAction
      where T : IStatement
  {
    bool HasStatement(T otherStatement);

    void SetStatement(T statement);
  }
}
