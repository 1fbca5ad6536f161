using System;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel;

/// <summary>
/// Interface that describes the behavior of a module transformer.
/// </summary>
public interface IKrlModuleTransformer
{
    /// <summary>
    /// Creates a session for the transforms to run in; the session is disposable, so release it
    /// after use.
    /// </summary>
    IKrlModuleTransformerSession CreateKrlModuleTransformerSession();
}

/// <summary>
/// Interface that describes the behavior of a KRL module transformer session.
/// </summary>
public interface IKrlModuleTransformerSession : IDisposable
{
    /// <summary>
    /// Transforms the given module to the given program.
    /// </summary>
    void Transform(IKrlModule module, IManagedProgram program, TransformMode mode);
}

/// <summary>
/// Various types of transform modes.
/// </summary>
public enum TransformMode
{
    /// <summary>
    /// All transforms both src and dat content; the other two limit the transform to the data part
    /// or the source part.
    /// </summary>
    All,
    DataOnly,
    SourceOnly,
    Krl,
    KrlWithDependencies
}
