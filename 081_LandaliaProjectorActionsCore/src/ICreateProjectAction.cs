/*
 * Describes a generator action that creates a project at a path, with an option to overwrite.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface ICreateProjectAction : IGeneratorAction
    {
        bool OverwriteExisting { get; set; }

        string ProjectPath { get; set; }
    }
}
