/*
 * Reports on parameter modifiers in the KRL functions of SRC and SUB files. A modifier other than
 * IN or OUT is an error, and a parameter that is not IN but that the function body never writes
 * gets an information message. AnalyseSourceFile walks every function. For each parameter
 * CheckForInvalidParameter runs first, and only a parameter that passes it and is not IN goes on
 * to the reference search. A reference whose access mode is Unknown is resolved through
 * ComputeAccessMode, which uses the parameter of the called function it is passed to.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    public class AccessModeAnalyser : BackgroundFileAnalyser
    {
        internal const string NeedlessOutParameter = "NeedlessOutParameter";
        internal const string InvalidParameterModifier = "InvalidParameterModifier";

        /// <summary>
        /// Maps each message id this analyser can raise to its default severity; it is exposed
        /// unchanged as DefaultResultTypes.
        /// </summary>
        private readonly Dictionary<string, AnalyserResultType> messageIds;

        /// <summary>
        ///     Creates a new instance of the <see cref="AccessModeAnalyser" /> class.
        /// </summary>
        public AccessModeAnalyser()
        {
            messageIds = new Dictionary<string, AnalyserResultType>
            {
                [NeedlessOutParameter] = AnalyserResultType.Information,
                [InvalidParameterModifier] = AnalyserResultType.Error
            };
        }

        public override IDictionary<string, AnalyserResultType> DefaultResultTypes => messageIds;

        protected override void AnalyseSourceFile(ISourceFile sourceFile)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            // Functions are analysed unless both messages are suppressed.
            if (IsSuppressed(NeedlessOutParameter) && IsSuppressed(InvalidParameterModifier))
            {
                return;
            }

            foreach (IKrlFunction function in sourceFile.GetFunctions())
            {
                AnalyseFunctionParameters(function);
            }
        }

        public override FileType GetAnalyserType()
        {
            // The flags are combined, so the analyser applies to both SRC and SUB files.
            return FileType.Src| FileType.Sub;
        }

        public override object Clone()
        {
            // Builds a fresh instance rather than copying this one, so the message table comes
            // from the constructor again.
            return new AccessModeAnalyser();
        }

        private void AnalyseFunctionParameters(IKrlFunction function)
        {
            foreach (IKrlParameterDefinition parameter in function.ParameterDefinitions)
            {
                //Check modifier of parameter
                if (CheckForInvalidParameter(parameter))
                {
                    // True means the modifier is missing or was just reported as invalid, so the
                    // write-access check is skipped for this parameter.
                    continue;
                }

                // Checked per parameter rather than once, so the invalid-modifier check above
                // still runs when only this message is suppressed.
                if (IsSuppressed(NeedlessOutParameter))
                {
                    continue;
                }

                // In is nullable, and only an explicit true skips the parameter, so null and false
                // are both treated as possibly written.
                if (parameter.In.HasValue && parameter.In.Value)
                {
                    //Only input parameter - can not be changed
                    continue;
                }

                //Search for it (and only it) in the body
                string id = parameter.Id.Name;
                IEnumerable<IKrlIdentifierReference> references = function.GetIdReferences(id, true);
                // Any write, or any reference whose use can't be settled, counts as a real use of
                // the non-IN access, so nothing is reported.
                if (AnyWriteAccess(references))
                {
                    //ignore this references, has write access
                    continue;
                }

                IKrlIdentifier modifier = parameter.Modifier;
                if (modifier == null)
                {
                    continue;
                }

                // The result is placed on the modifier token, so the marked span is the modifier
                // name, for example 3 characters for OUT.
                AnalyserResult analyserResult = new AnalyserResult(this, NeedlessOutParameter)
                {
                    Line = modifier.Line,
                    Column = modifier.Column,
                    Length = modifier.Name.Length,
                    Message = AnalyserResources.NeedlessOutParameter,
                    Path = function.GetPath(),
                    Node = modifier
                };

                // The modifier node is also stored under the ModifierId key, so whoever consumes
                // the result can reach it directly.
                analyserResult.Userdata.Add("ModifierId", modifier);
                AddResult(analyserResult);
            }
        }

        /// <summary>
        /// Returns true when the parameter must not be checked further: either it has no modifier,
        /// or its modifier is neither IN nor OUT and is reported as InvalidParameterModifier. Case
        /// is ignored, so "in" and "Out" both pass.
        /// </summary>
        private bool CheckForInvalidParameter(IKrlParameterDefinition parameter)
        {
            IKrlIdentifier modifier = parameter.Modifier;
            if (modifier == null)
            {
                return true;
            }
            string modifierName = modifier.Name;
            if (string.Equals("IN", modifierName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (string.Equals("OUT", modifierName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            GetMessage(modifierName, out int length, out string message);
            var analyserResult = new AnalyserResult(this, InvalidParameterModifier)
            {
                Line = modifier.Line,
                Column = modifier.Column,
                Length = length,
                Message = message,
                Path = modifier.GetPath(),
                Node = modifier
            };
            AddResult(analyserResult);

            return true;
        }

        /// <summary>
        /// Returns true at the first reference that writes or may write, and false for an empty
        /// sequence. A reference already marked Read is skipped. One marked Unknown is resolved by
        /// ComputeAccessMode and still counts as a write if the result is Unknown again.
        /// </summary>
        private bool AnyWriteAccess(IEnumerable<IKrlIdentifierReference> references)
        {
            foreach (IKrlIdentifierReference reference in references)
            {
                if (reference.AccessMode == AccessMode.Write)
                {
                    return true;
                }

                if (reference.AccessMode != AccessMode.Unknown)
                {
                    continue;
                }

                AccessMode accessMode = ComputeAccessMode((IdReference) reference);
                if (accessMode == AccessMode.Write || accessMode == AccessMode.Unknown)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Classifies a reference that is an argument of a call. Its position in the argument list
        /// is found by name, and the called function's parameter at that position decides the mode.
        /// Example: in F(A, X), X has index 1; if F's second parameter is IN the result is Read,
        /// and otherwise it is Write.
        /// </summary>
        private AccessMode ComputeAccessMode(IdReference reference)
        {
            Call call = reference.GetParentNode<Call>();
            // Without an enclosing call the use can't be classified here.
            if (call == null)
            {
                return AccessMode.Unknown;
            }

            int argumentIndex = call.GetArgumentIndex(reference.Name);
            if (argumentIndex < 0)
            {
                //Not found
                return AccessMode.Unknown;
            }

            IKrlFunction calledFunction = call.GetCalledFunction();
            if (calledFunction == null)
            {
                return AccessMode.Unknown;
            }

            // An index beyond the declared parameters leaves the reference Unknown.
            if (calledFunction.ParameterDefinitions.Count > argumentIndex)
            {
                IKrlParameterDefinition parameterDefinition = calledFunction.ParameterDefinitions[argumentIndex];
                if (parameterDefinition.In.HasValue && parameterDefinition.In.Value)
                {
                    return AccessMode.Read;
                }

                return AccessMode.Write;
            }
            return AccessMode.Unknown;
        }

        /// <summary>
        /// Text equal to the literal &lt;MISSING ID&gt; gets the missing-modifier message and
        /// length -1. Any other text gets the invalid-modifier message with a span that covers the
        /// whole text.
        /// </summary>
        internal static void GetMessage(string text, out int length, out string message)
        {
            if (text == "<MISSING ID>")
            {
                message = AnalyserResources.MissingParameterModifier;
                length = -1;
                return;
            }

            message = AnalyserResources.InvalidParameterModifier;
            length = text.Length;
        }
    }
}
