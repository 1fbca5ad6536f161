/*
 * Builds the generated program text for one movement in two stages. First, model generators each
 * rewrite a statement list that starts empty. The list is then rendered once with ToKrl, and code
 * generators each rewrite the resulting string. Both stages run in ascending Priority, and each
 * generator receives the previous one's output. Generators come from the local dictionaries filled
 * through the AddOrChange methods and from the provider's injection mechanism, which is queried
 * again on every GenerateCode call. An injected entry replaces a local one with the same key for
 * that call only, because the merge works on a copy.
 */
using System.Collections.Generic;
using System.Linq;

using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.MovementBasics.CodeGeneration
{
    public class CodeGenerationHandler
    {
#region Fields

        /// <summary>
        /// Code generators registered locally, keyed by id. They persist for the handler's lifetime
        /// and are merged with injected ones in GetCodeGenerators.
        /// </summary>
        private readonly Dictionary<string, CodeGeneratorBase> codeGenerators;
        /// <summary>
        /// Model generators registered locally, keyed by id. They are merged with injected ones in
        /// GetModelGenerators.
        /// </summary>
        private readonly Dictionary<string, ModelGeneratorBase> modelGenerators;
        /// <summary>
        /// Movement that supplies the injection mechanism, the common injection parameters and, for
        /// model generators, the movement parameters.
        /// </summary>
        private readonly MovementBase provider;

#endregion Fields

#region Constructors

        public CodeGenerationHandler(MovementBase provider)
        {
            this.provider = provider;

            this.codeGenerators = new Dictionary<string, CodeGeneratorBase>();
            this.modelGenerators = new Dictionary<string, ModelGeneratorBase>();
        }

#endregion Constructors

#region Methods

        /// <summary>
        /// Registering twice under one id keeps only the last generator. The entry is used on every
        /// later GenerateCode call unless an injected generator with the same key overrides it.
        /// </summary>
        public void AddOrChangeCodeGenerator(string codeGeneratorId, CodeGeneratorBase generator)
        {
            if (this.codeGenerators.ContainsKey(codeGeneratorId))
            {
                this.codeGenerators[codeGeneratorId] = generator;
            }
            else
            {
                this.codeGenerators.Add(codeGeneratorId, generator);
            }
        }

        /// <summary>
        /// Same replace-or-add rule as for code generators: the last generator registered under an
        /// id wins.
        /// </summary>
        public void AddOrChangeModelGenerator(string modelGeneratorId, ModelGeneratorBase generator)
        {
            if (this.modelGenerators.ContainsKey(modelGeneratorId))
            {
                this.modelGenerators[modelGeneratorId] = generator;
            }
            else
            {
                this.modelGenerators.Add(modelGeneratorId, generator);
            }
        }

        /// <summary>
        /// The whole model stage finishes before any code generator sees text. For example, code
        /// generators with priorities 20 and 10 run as 10 then 20, and the second works on the
        /// first one's result.
        /// </summary>
        public string GenerateCode()
        {
            StatementList statementList = new StatementList();
            foreach (ModelGeneratorBase modelGenerator in GetModelGenerators())
            {
                // The returned list replaces the current one, so a generator may return the same
                // list or a new one.
                statementList = modelGenerator.ChangeModel(statementList);
            }
            // Rendering happens once, after every model generator has run.
            var code = statementList.ToKrl();

            foreach (CodeGeneratorBase codeGenerator in GetCodeGenerators())
            {
                code = codeGenerator.ChangeCode(code);
            }

            // With no generators at all, the result is whatever ToKrl produces for an empty
            // statement list.
            return code;
        }

        private IEnumerable<CodeGeneratorBase> GetCodeGenerators()
        {
            InjectionParameters parameters = this.provider.GetCommonInjectionParameters();
            // Injection subscribers answer with id/generator pairs. A pair whose key matches a
            // local id overrides that local generator.
            IEnumerable<KeyValuePair<string, CodeGeneratorBase>> result = this.provider.Injection.Raise<KeyValuePair<string, CodeGeneratorBase>>(nameof(MovementBase), InjectionMethods.GetCodeGenerators, parameters);

            // Copying the local dictionary keeps injected generators out of codeGenerators, so
            // they are re-requested on each call and do not accumulate.
            Dictionary<string, CodeGeneratorBase> dictionary = new Dictionary<string, CodeGeneratorBase>(this.codeGenerators);
            // Entries with a null value are dropped, so an injected null cannot remove or replace
            // a local generator.
            foreach (KeyValuePair<string, CodeGeneratorBase> generator in result.Where(x => x.Value != null))
            {
                if (dictionary.ContainsKey(generator.Key))
                {
                    dictionary[generator.Key] = generator.Value;
                }
                else
                {
                    dictionary.Add(generator.Key, generator.Value);
                }
            }

            // OrderBy is stable, so generators with equal Priority keep the order in which the
            // merged dictionary enumerates them.
            return dictionary.Values.OrderBy(x => x.Priority);
        }

        private IEnumerable<ModelGeneratorBase> GetModelGenerators()
        {
            InjectionParameters parameters = this.provider.GetCommonInjectionParameters();
            // Model generator subscribers also receive the movement parameters, which the code
            // generator request does not add.
            parameters.Add(InjectionData.Parameters, this.provider.GetParameters());

            IEnumerable<KeyValuePair<string, ModelGeneratorBase>> result = this.provider.Injection.Raise<KeyValuePair<string, ModelGeneratorBase>>(nameof(MovementBase), InjectionMethods.GetModelGenerators, parameters);

            Dictionary<string, ModelGeneratorBase> dictionary = new Dictionary<string, ModelGeneratorBase>(this.modelGenerators);
            // Null injected model generators are skipped, as are null injected code generators
            // above.
            foreach (var generator in result.Where(x => x.Value != null))
            {
                if (dictionary.ContainsKey(generator.Key))
                {
                    dictionary[generator.Key] = generator.Value;
                }
                else
                {
                    dictionary.Add(generator.Key, generator.Value);
                }
            }

            return dictionary.Values.OrderBy(x => x.Priority);
        }

        #endregion Methods
    }
}
