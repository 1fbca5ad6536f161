/*
 * Exposes the KRL module, robot controller, variable sets and selected statement that KRL
 * statement-creation code reads when building statement text.
 */
namespace LanviTix.Programming.Statements.Commands.Krl {
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.DataModel;
  using TelveVo.Create3D;

  public interface IKrlStatementCreationContext {
    IKrlModule Module { get; }

    IRobotController RobotController { get; }

    bool HasDatFile { get; }

    IModelVariables ModelVariables { get; }

    IModuleVariables ModuleVariables { get; }

    IKrlStatement SelectedStatement { get; }
  }
}
