/*
 * Supplies variable access for code generation on one KRL module, creating the model variables and
 * a transaction over them on first use. Commit and Revert act on that transaction, so they do
 * nothing until ModelVariables, ModuleVariables or GetModuleVariables has been used.
 */
namespace LanviTix.Programming.TechnologyCore.Interactive
{
    using Landalia.TechnologyCore;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.DataModel;

    internal class InteractiveInlineFormEnvironment : ICodeGeneratorEnvironment
    {
        private ModelVariables modelVariables;
        private IModuleVariables moduleVariables;
        private ITransaction transaction;
        public IKrlModule Module { get; }

        public InteractiveInlineFormEnvironment(IKrlModule module)
        {
            Module = module;
        }

        public IModelVariables ModelVariables
        {
            get
            {
                if (modelVariables == null)
                {
                    modelVariables = new ModelVariables(Module.Model);
                    transaction = modelVariables.CreateTransaction();
                }

                return modelVariables;
            }
        }

        public IModuleVariables ModuleVariables
        {
            get
            {
                // Stays null for a module without a data file; a null result is not cached, so
                // each access rechecks HasDatFile.
                if (moduleVariables == null && Module.HasDatFile())
                    moduleVariables = ModelVariables.GetModuleVariables(Module);

                return moduleVariables;
            }
        }

        public IModuleVariables GetModuleVariables(string hintPath)
        {
            return ModelVariables.GetModuleVariables(hintPath);
        }

        public void Commit()
        {
            transaction?.Commit();
        }

        public void Revert()
        {
            transaction?.Revert();
        }
    }
}
