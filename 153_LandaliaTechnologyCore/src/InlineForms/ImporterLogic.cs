/*
 * Static helpers shared by inline form importers. Frame data import copies the tool number, base
 * number and interpolation frame from an IKrlFDat into the ToolIndex, BaseIndex and IsExternalTcp
 * parameters. The declaration overload first looks up tool and base names in the TOOL_NAME and
 * BASE_NAME arrays of the model's config data module. The module path setters normalize a path to
 * start below the KRC folder before storing it. Parameters a form lacks are skipped rather than
 * treated as errors.
 */
using System;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public static class ImporterLogic
    {
        public static IKrlFDat ImportFrameData(IParameterContainer owner, IKrlFDat frameData)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // Missing numbers map to index 0, and a missing interpolation frame counts as Base, so
            // IsExternalTcp is true only when IpoFrame is Tcp. The frame data is returned
            // unchanged, null included.
            if (frameData != null)
            {
                SetParameterWhenAvailable(owner, "ToolIndex", frameData.ToolNumber ?? 0);
                SetParameterWhenAvailable(owner, "BaseIndex", frameData.BaseNumber ?? 0);
                SetParameterWhenAvailable(owner, "IsExternalTcp", (frameData.IpoFrame ?? KrlIpoMode.Base) == KrlIpoMode.Tcp);
            }

            return frameData;
        }

        public static IKrlFDat ImportFrameData(IParameterContainer inlineForm, IVariableDeclaration frameDataDeclaration)
        {
            if (inlineForm == null)
            {
                throw new ArgumentNullException(nameof(inlineForm));
            }

            // Names are imported before indices. A null declaration, or one without IKrlFDat data,
            // leaves both untouched and yields null.
            IKrlFDat frameData = ImportToolAndBaseName(inlineForm, frameDataDeclaration);
            return ImportFrameData(inlineForm, frameData);
        }

        /// <summary>
        /// Sets the module path, whereas normalization is executed.
        /// </summary>
        public static void SetModulePath(IVariableCommandParameter parameter, IKrlNode node)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // The node's path from GetPath is normalized the same way as a string path.
            SetModulePathInternal(parameter, node.GetPath());
        }

        public static void SetModulePath(IVariableCommandParameter parameter, string originalModulePath)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (originalModulePath == null)
            {
                throw new ArgumentNullException("originalModulePath");
            }
            SetModulePathInternal(parameter, originalModulePath);
        }

        private static string GetConfigDatName(IKrlModel model, int arrayIndex, string arrayName)
        {
            IKrlModule datModule = model.GetConfigDat();
            // Picks the initialization whose first index equals arrayIndex, e.g. index 3 matches
            // TOOL_NAME[3]. A missing config data module, no match or a non-string constant all
            // give an empty name.
            IKrlArrayInitialization initialization = datModule?.DeclarationList.GetArrayInitializations(arrayName).FirstOrDefault(x => x.Indices.FirstOrDefault() == arrayIndex);
            var name = initialization?.Constant?.GetDataValue<string>();
            if (name == null)
            {
                name = string.Empty;
            }

            return name;
        }

        private static IKrlFDat ImportToolAndBaseName(IParameterContainer owner, IVariableDeclaration frameDataDeclaration)
        {
            IKrlFDat frameData = frameDataDeclaration?.GetDataValue<IKrlFDat>();
            if (frameData != null)
            {
                // Unset tool and base numbers look up entry 0.
                string toolName = GetConfigDatName(frameDataDeclaration.Module.Model, frameData.ToolNumber ?? 0, "TOOL_NAME");
                SetParameterWhenAvailable(owner, "ToolName", toolName);

                string baseName = GetConfigDatName(frameDataDeclaration.Module.Model, frameData.BaseNumber ?? 0, "BASE_NAME");
                SetParameterWhenAvailable(owner, "BaseName", baseName);
            }

            return frameData;
        }

        private static string NormalizeModulePath(string originalModulePath)
        {
            // Separators are unified to backslashes before searching. The search tries KRC\R1\
            // first, then KRC\STEU\, both ignoring case.
            var modulePath = originalModulePath.Replace('/', '\\');
            // Remove the root of the file system
            var krcIndex = modulePath.IndexOf(@"KRC\R1\", StringComparison.InvariantCultureIgnoreCase);
            if (krcIndex < 0)
            {
                krcIndex = modulePath.IndexOf(@"KRC\STEU\", StringComparison.InvariantCultureIgnoreCase);
            }
            // Cuts off everything up to and including the four-character KRC\ prefix, e.g.
            // C:/KRC/R1/Program/a.src becomes R1\Program\a.src. A match at position 0, or no
            // match, leaves the backslash-normalized path as is.
            if (krcIndex > 0)
            {
                modulePath = modulePath.Substring(krcIndex + 4);
            }
            return modulePath;
        }

        private static void SetModulePathInternal(IVariableCommandParameter parameter, string originalModulePath)
        {
            parameter.ModulePath = NormalizeModulePath(originalModulePath);
        }

        /// <summary>
        /// The value is assigned only when the container exposes the named parameter, so a form
        /// lacking, say, IsExternalTcp still imports.
        /// </summary>
        private static void SetParameterWhenAvailable<T>(IParameterContainer owner, string parameterName, T value)
        {
            ICommandParameter parameter = owner.GetParameter(parameterName);
            if (parameter != null)
            {
                parameter.Value = value;
            }
        }
    }
}
