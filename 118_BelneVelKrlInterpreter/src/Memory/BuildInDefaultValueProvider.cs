/*
 * Supplies default values for variables from a KRL source of default assignments, which is parsed
 * once when the provider is built. The source is a file path, or else the first *.defaultvalues
 * file in a directory, or else an embedded resource whose name ends in .defaultvalues. Its text is
 * wrapped in a function body and parsed, and that function's symbol table is kept. A lookup finds
 * the symbol, evaluates its assignment's expression as the variable's data type, and rebinds
 * structures to the requesting scope's type information.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Landalia.Logging;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory.Values;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using Contracts = BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    public class BuildInDefaultValueProvider : IDefaultValueProvider
    {
        private readonly ILogger logger = LoggerFactory.GetLogger(typeof(BuildInDefaultValueProvider));
        private readonly IEvaluator evaluator = new Evaluator();
        /// <summary>
        /// Symbols of the parsed default-values function, shared by every lookup.
        /// </summary>
        private readonly ISymbolTable defaultValues;

        public BuildInDefaultValueProvider(string fileOrDirectory)
        {
            defaultValues = ParseDefaultValuesModule(fileOrDirectory);
        }

        private ISymbolTable ParseDefaultValuesModule(string fileOrDirectory)
        {
            var inputBuilder = new StringBuilder();
            using (var stream = new StreamReader(LoadDefaultValueSymbolTable(fileOrDirectory)))
            {
                // The default-values text holds bare declarations and assignments. Wrapping it in
                // a Def ... End block lets it parse as the body of a function whose symbol table
                // can then be read.
                inputBuilder.AppendLine("Def DefaultValues()");
                inputBuilder.AppendLine(stream.ReadToEnd());
                inputBuilder.AppendLine("End");
            }

            try
            {
                var model = new KrlModel();
                var parseResult = model.Parse("defaultValues.src", inputBuilder.ToString());
                return parseResult.SourceFile.MainFunction.SymbolTable;
            }
            catch (Exception e)
            {
                logger.Error("Error while parsing krl of default values.", e);
                // Parse failures are logged and rethrown, so building the provider fails.
                throw;
            }
        }

        private Stream LoadDefaultValueSymbolTable(string fileOrDirectory)
        {
            string file = fileOrDirectory;
            try
            {
                if (File.Exists(file))
                {
                    return File.OpenRead(file);
                }

                // A directory without any *.defaultvalues file falls through to the embedded
                // resource, as does a path that is neither a file nor a directory.
                if (Directory.Exists(file))
                {
                    file = Directory.GetFiles(file, "*.defaultvalues").FirstOrDefault();
                    if (file != null)
                    {
                        return File.OpenRead(file);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Error while reading file: " + file, e);
                throw;
            }

            return LoadEmbeddedDefaultValuesStream();
        }

        private Stream LoadEmbeddedDefaultValuesStream()
        {
            var assembly = GetType().Assembly;
            var resource = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith(".defaultvalues", StringComparison.InvariantCultureIgnoreCase));
            if (string.IsNullOrEmpty(resource))
                throw new ArgumentException($"No embedded resource with the name .defaultvalues was found");

            return assembly.GetManifestResourceStream(resource);
        }

        public bool TryGetDefaultValue(IMemoryScope scope, IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, out object value)
        {
            if (identifier == null) throw new ArgumentNullException(nameof(identifier));

            // A name absent from the defaults reports false with a null value. The declaration is
            // only required once a symbol is found.
            if (!defaultValues.TryGetSymbol(identifier.Name, out var symbolTableEntry))
            {
                value = null;
                return false;
            }

            if (variableDeclaration == null) throw new ArgumentNullException(nameof(variableDeclaration));
            var dataType = variableDeclaration.GetDataType(identifier);

            foreach (var reference in symbolTableEntry.References)
            {
                var assignment = reference.GetParentNode<Assignment>();
                // Only a reference that is the target of its parent assignment counts, matched
                // case-insensitively. A plain declaration, or a use inside another variable's
                // assignment, is skipped.
                if (assignment != null && string.Equals(assignment.IdReference.Name, reference.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    var expression = assignment.Expression;
                    var evaluation = evaluator.CreateEvaluation(expression, dataType);
                    evaluation.TryGetValue(null, scope, Requesters.System, out value);
                    // The content of a structure is exchanged into a new Structure built from the
                    // requesting scope's type information, so the result carries that scope's
                    // description of the type rather than the defaults module's.
                    if (value is IStructure structure
                        && scope.TryGetType(dataType.GetName(), out var typeDescriptor)
                        && typeDescriptor.TypeDeclaration is Contracts.IKrlStrucDeclaration strucDeclaration)
                    {
                        var target = new Structure(new StructureTypeInfo(scope, strucDeclaration));
                        Structure.ExchangeStructureContent(target, structure);
                        value = target;
                    }
                    return true;
                }
            }

            // in case of identical declaration use default.
            value = dataType.GetDefaultValue();
            return true;
        }
    }
}
