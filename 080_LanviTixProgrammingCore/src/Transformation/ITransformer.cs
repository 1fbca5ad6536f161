namespace LanviTix.ProgrammingCore.Transformation
{
    using System.Collections.Generic;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

    /// <summary>
    /// Transforms between KRL modules and the host's programs: a KRL session builds programs from
    /// modules, a program session writes programs as KRL.
    /// </summary>
    public interface ITransformer
    {
        IKrlModuleTransformerSession CreateKrlModuleTransformerSession();

        IProgramTransformerSession CreateProgramTransformerSession(IEnumerable<IManagedProgram> initialPrograms);
    }
}
