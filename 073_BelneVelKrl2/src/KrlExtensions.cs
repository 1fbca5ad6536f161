using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2
{
    /// <summary>   Defines the extension methods to support the convenient use of the KrlApi library. </summary>
    public static class KrlExtensions
    {
        /// <summary>   Converts a src file to a dat file. </summary>
        ///
        /// <param name="sourceStream">     The stream for the source file. </param>
        /// <param name="datStream">        The stream for the resulting dat file. </param>
        /// <param name="isPublic">  True if the resulting dat file shall be public, otherwise not. </param>
        public static void ConvertSrcToDat(Stream sourceStream, Stream datStream, bool isPublic)
        {
            // The reader and writer are never disposed, so both streams stay open for the caller.
            // Only the success path flushes, so on a throw any buffered output may never reach
            // datStream.
            StreamReader srcReader = new StreamReader(sourceStream);
            StreamWriter datWriter = new StreamWriter(datStream);

            // Matches the first DEF, DEFDAT or DEFFCT header. For DEFFCT the Type group skips a
            // return type such as "INT" or "CHAR[20]" so Name captures the function name. The
            // bracketed size is optional.
            Regex datDeclarationRegex = new Regex(@"\s*(def|defdat|deffct\s+(?<Type>[a-zA-Z0-9_$]{1,50}(\[\d+\])?))\s+(?<Name>[a-zA-Z0-9_$]{1,50})", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Anchored to the whole line, so END, ENDDAT or ENDFCT must stand alone apart from
            // whitespace. A trailing comment on that line prevents the match.
            Regex datEndingRegex = new Regex(@"^\s*(end|enddat|endfct)\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            bool hasDeclaration = false;
            string row;
            while ((row = srcReader.ReadLine()) != null)
            {
                // Lines before the first header, such as file attributes and comments, are copied
                // unchanged. The header line itself is replaced, not copied.
                if (!hasDeclaration)
                {
                    Match match = datDeclarationRegex.Match(row);
                    if (match.Success)
                    {
                        hasDeclaration = true;
                        if (isPublic)
                        {
                            datWriter.WriteLine("DEFDAT " + match.Groups["Name"].Value + " PUBLIC");
                        }
                        else
                        {
                            datWriter.WriteLine("DEFDAT " + match.Groups["Name"].Value);
                        }
                    }
                    else
                    {
                        datWriter.WriteLine(row);
                    }
                }
                else
                {
                    // Output stops at the first closing keyword. Anything after the first routine,
                    // such as local subroutines, is never written.
                    if (datEndingRegex.Match(row).Success)
                    {
                        datWriter.WriteLine("ENDDAT");
                        datWriter.Flush();
                        return;
                    }
                    datWriter.WriteLine(row);
                }
            }

            // Reached when the input holds no header, or a header but no matching END line. Lines
            // already written stay in datStream's buffer.
            throw new FileFormatException("Input stream has an invalid file format!");
        }

        /// <summary>   Converts a src file to a dat file. </summary>
        ///
        /// <param name="sourceStream">     The stream for the source file. </param>
        /// <param name="datStream">        The stream for the resulting dat file. </param>
        /// <param name="newName">          The new name of the dat file. </param>
        /// <param name="isPublic">  True if the resulting dat file shall be public, otherwise not. </param>
        public static void ConvertSrcToDat(this Stream sourceStream, Stream datStream, string newName, bool isPublic)
        {
            // Same conversion as the overload above, except that the DEFDAT line takes newName
            // instead of the name read from the header. newName is written without any check.
            StreamReader srcReader = new StreamReader(sourceStream);
            StreamWriter datWriter = new StreamWriter(datStream);

            Regex datDeclarationRegex = new Regex(@"\s*(def|defdat|deffct)\s+(?<Type>[a-zA-Z0-9_$]{1,50}(\[\d+\])\s+)?(?<Name>[a-zA-Z0-9_$]{1,50})", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            Regex datEndingRegex = new Regex(@"^\s*(end|enddat|endfct)\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            bool hasDeclaration = false;
            string row;
            while ((row = srcReader.ReadLine()) != null)
            {
                if (!hasDeclaration)
                {
                    Match match = datDeclarationRegex.Match(row);
                    if (match.Success)
                    {
                        hasDeclaration = true;
                        if (isPublic)
                        {
                            datWriter.WriteLine("DEFDAT " + newName + " PUBLIC");
                        }
                        else
                        {
                            datWriter.WriteLine("DEFDAT " + newName);
                        }
                    }
                    else
                    {
                        datWriter.WriteLine(row);
                    }
                }
                else
                {
                    if (datEndingRegex.Match(row).Success)
                    {
                        datWriter.WriteLine("ENDDAT");
                        datWriter.Flush();
                        return;
                    }
                    else
                    {
                        datWriter.WriteLine(row);
                    }
                }
            }

            throw new FileFormatException("Input stream has an invalid file format!");
        }

        /// <summary>
        /// Collects the leaf terms of an expression from left to right. Bracketed sub-expressions
        /// are expanded into their own terms.
        /// </summary>
        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlExpression expression)
        {
            return GetAllTerms(expression, true);
        }

        public static IEnumerable<IKrlTerm> GetAllTerms([NotNull] this IKrlLogicalExpression logicalExpression)
        {
            if (logicalExpression == null)
            {
                throw new ArgumentNullException("logicalExpression");
            }
            return logicalExpression.Operands.SelectMany(operand => operand.GetAllTerms());
        }

        public static IEnumerable<IKrlTerm> GetAllTerms([NotNull] this IKrlAddition addition)
        {
            if (addition == null)
            {
                throw new ArgumentNullException("addition");
            }
            return addition.Operands.SelectMany(operand => operand.GetAllTerms());
        }

        public static IEnumerable<IKrlTerm> GetAllTerms([NotNull] this IKrlMultiplication multiplication)
        {
            if (multiplication == null)
            {
                throw new ArgumentNullException("multiplication");
            }
            return multiplication.Operands.SelectMany(operand => operand.GetAllTerms());
        }

        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlUnary unary)
        {
            return GetAllTerms(unary.Negation);
        }

        /// <summary>
        /// Walks the left operand before the right, which keeps the terms in source order. A null
        /// operand is skipped, so an expression with neither operand yields nothing. The iterator
        /// is lazy: nothing is read until enumeration starts.
        /// </summary>
        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlExpression expression, bool resolveInnerExpression)
        {
            if (expression.LeftOperand != null)
            {
                foreach (var term in GetAllTerms(expression.LeftOperand, resolveInnerExpression))
                {
                    yield return term;
                }
            }
            if (expression.RightOperand != null)
            {
                foreach (var term in GetAllTerms(expression.RightOperand, resolveInnerExpression))
                {
                    yield return term;
                }
            }
        }

        public static IEnumerable<IKrlTerm> GetAllTerms([NotNull] this IKrlLogicalExpression logicalExpression, bool resolveInnerExpression)
        {
            if (logicalExpression == null)
            {
                throw new ArgumentNullException("logicalExpression");
            }
            return logicalExpression.Operands.SelectMany(operand => operand.GetAllTerms(resolveInnerExpression));
        }

        public static IEnumerable<IKrlTerm> GetAllTerms([NotNull] this IKrlAddition addition, bool resolveInnerExpression)
        {
            if (addition == null)
            {
                throw new ArgumentNullException("addition");
            }
            return addition.Operands.SelectMany(operand => operand.GetAllTerms(resolveInnerExpression));
        }

        /// <summary>
        /// Unlike the other overloads, this one and the IKrlUnary overloads have no null check. A
        /// null receiver throws NullReferenceException, and in this overload that happens only when
        /// the result is enumerated.
        /// </summary>
        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlMultiplication multiplication, bool resolveInnerExpression)
        {
            return multiplication.Operands.SelectMany(operand => operand.GetAllTerms(resolveInnerExpression));
        }

        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlUnary unary, bool resolveInnerExpression)
        {
            return GetAllTerms(unary.Negation, resolveInnerExpression);
        }

        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlNegation negation)
        {
            return GetAllTerms(negation, true);
        }

        /// <summary>
        /// With resolveInnerExpression false, a bracketed term is returned as a single term. When
        /// it is true, the walk goes into the brackets, and always with true, so nested brackets
        /// are flattened fully.
        /// </summary>
        public static IEnumerable<IKrlTerm> GetAllTerms(this IKrlNegation negation, bool resolveInnerExpression)
        {
            var innerExpression = negation.Term as IKrlExpressionWithBrackets;
            if (innerExpression != null && resolveInnerExpression)
            {
                foreach (var term in GetAllTerms(innerExpression, true))
                {
                    yield return term;
                }
            }
            else
            {
                yield return negation.Term;
            }
        }

        /// <summary> Gets the ConfigDat module of the passed KrlModel. </summary>
        ///
        /// <param name="model"> the model to get the ConfigDat module from. </param>
        /// <returns> The ConfigDat module. </returns>
        public static IKrlModule GetConfigDat([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Matched by path suffix and case-insensitively. The first module in GetModules order
            // wins, and null is returned when none matches.
            return model.GetModules().FirstOrDefault(m => m.Path.EndsWith(@"R1\SYSTEM\$CONFIG", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Matched by path suffix like GetConfigDat. Returns null when no module path ends with
        /// this suffix.
        /// </summary>
        public static IKrlModule GetCustomDat([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            return model.GetModules().FirstOrDefault(m => m.Path.EndsWith(@"STEU\MADA\$CUSTOM", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> Resolves the data type of the passed term. </summary>
        ///
        /// <param name="term">  The term. </param>
        /// <returns> The data type of the term. </returns>
        public static IKrlDataType GetDataType([NotNull] this IKrlTerm term)
        {
            return GetDataType(term, null);
        }

        /// <summary> Resolves the data type of the passed term. </summary>
        ///
        /// <param name="term">      The term. </param>
        /// <param name="expectedType">     An expected data type. </param>
        /// <returns> The data type of the term. </returns>
        public static IKrlDataType GetDataType([NotNull] this IKrlTerm term, IKrlDataType expectedType)
        {
            if (term == null)
            {
                throw new ArgumentNullException("term");
            }
            if (term is IKrlConstantInteger)
            {
                return BaseDataType.Int;
            }
            if (term is IKrlConstantReal)
            {
                return BaseDataType.Real;
            }
            if (term is IKrlConstantBoolean)
            {
                return BaseDataType.Bool;
            }

            var constantString = term as IKrlConstantString;
            if (constantString != null)
            {
                return GetStringDataType(constantString, expectedType);
            }

            var idRef = term as IdReference;
            if (idRef != null)
            {
                // For a member access like a.b.c, the type of the last path element decides the
                // result, not the root identifier.
                if (idRef.HasPath())
                {
                    var leftHandMember = idRef.Path.LastOrDefault();
                    if (leftHandMember != null)
                    {
                        return leftHandMember.GetDataType();
                    }
                }
                return idRef.GetDataType();
            }

            var constEnum = term as ConstantEnum;
            if (constEnum != null)
            {
                // An enum constant takes the expected enum type when it fits. Otherwise it falls
                // back to its own type.
                if (expectedType != null && expectedType.IsAssignableFrom(constEnum))
                {
                    return expectedType;
                }
                return constEnum.GetDataType();
            }

            var constAggregate = term as ConstantAggregate;
            if (constAggregate != null)
            {
                // An aggregate has no type of its own. Without a matching expected type, the
                // result is Unknown.
                if (expectedType == null || expectedType.IsUnknown())
                {
                    return DataType.Unknown;
                }
                return expectedType.IsAssignableFrom(constAggregate) ? expectedType : DataType.Unknown;
            }

            var call = term as Call;
            if (call != null)
            {
                var function = call.GetCalledFunction();
                // A call to a function that cannot be resolved gives Unknown and does not throw.
                if (function != null)
                {
                    return function.ReturnType;
                }
                return DataType.Unknown;
            }

            // Bracketed expressions are checked before plain expressions. They are cast so that
            // the IKrlExpression overload of GetResultingType is used.
            var innerExpression = term as IKrlExpressionWithBrackets;
            if (innerExpression != null)
            {
                return innerExpression.GetResultingType(expectedType);
            }

            var expression = term as IKrlExpression;
            if (expression != null)
            {
                return expression.GetResultingType(expectedType);
            }

            return DataType.Unknown;
        }

        /// <summary>   An IKrlModel extension method that gets a file with a given path. </summary>
        ///
        /// <param name="model">    The model to operate on. </param>
        /// <param name="filePath"> Full pathname of the file. </param>
        ///
        /// <returns>   The file with the given path, or null if there is none. </returns>
        public static IKrlFile GetFile([NotNull] this IKrlModel model, string filePath)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // The module is looked up by the same path as the file. A missing module gives null
            // instead of an exception.
            return model.GetModule(filePath)?.GetFile(filePath);
        }

        /// <summary>   An IKrlModel extension method that gets a file with the given path. </summary>
        ///
        /// <typeparam name="T">    The result type of the file with the given path. </typeparam>
        /// <param name="model">    The model to operate on. </param>
        /// <param name="filePath"> Full pathname of the file. </param>
        ///
        /// <returns>   The file with the given path and of the given type , or null if there is none. </returns>
        public static T GetFile<T>([NotNull] this IKrlModel model, string filePath) where T : class, IKrlFile
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Returns null both when there is no file and when the file is of another type.
            return GetFile(model, filePath) as T;
        }

        /// <summary>   An IKrlModel extension method that gets a function with a given name. </summary>
        ///
        /// <param name="model">    The model to operate on. </param>
        /// <param name="name">     The name. </param>
        ///
        /// <returns>   The function with the given name, or null if there is none. </returns>
        public static IKrlFunction GetFunction([NotNull] this IKrlModel model, string name)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Names are compared without regard to case. With several matches, the first in module
            // order is returned.
            return model.GetFunctions().FirstOrDefault(func => func.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public static IEnumerable<IKrlFunction> GetFunctions([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Only functions in each module's SourceFile are searched.
            return model.GetModules().SelectMany(module => module.SourceFile.GetFunctions());
        }

        public static IEnumerable<IKrlFunction> GetFunctions([NotNull] this IKrlModel model, string name)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            return model.GetFunctions().Where(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public static IEnumerable<T> GetGlobalDeclarations<T>([NotNull] this IKrlModel model) where T : IKrlDeclaration
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            return model.GetModules().GetGlobalDeclarations<T>();
        }

        /// <summary>
        /// A declaration is returned only when its module has a dat file, that file's declaration
        /// list is public, and the declaration itself is marked global and is of type T.
        /// Declarations that are not DeclarationWithModifiers are always skipped.
        /// </summary>
        public static IEnumerable<T> GetGlobalDeclarations<T>(this IEnumerable<IKrlModule> modules) where T : IKrlDeclaration
        {
            foreach (IKrlModule module in modules.Where(m => m.HasDatFile()))
            {
                IDeclarationList declarations = module.DeclarationList;
                if (declarations.Public)
                {
                    foreach (IKrlDeclaration declaration in declarations)
                    {
                        var declWithModifiers = declaration as DeclarationWithModifiers;
                        if (declWithModifiers != null && declWithModifiers.Global && declaration is T)
                        {
                            yield return (T)declaration;
                        }
                    }
                }
            }
        }

        /// <summary> Gets the GlobalPoints module of the passed KrlModel. </summary>
        ///
        /// <param name="model"> the model to get the GlobalPoints module from. </param>
        /// <returns> The GlobalPoints module. </returns>
        public static IKrlModule GetGlobalPoints([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Matched by path suffix and case-insensitively. Returns null when no module matches.
            return model.GetModules().FirstOrDefault(m => m.Path.EndsWith(@"R1\SYSTEM\GLOBAL_POINTS", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Descends only while there is a single operand with no operator, sign or negation.
        /// Otherwise it returns null. For example, "(x)" gives x, but "(x)+1" or "-(x)" give null.
        /// </summary>
        public static IKrlExpression GetInnerEmbracedExpression(this IKrlExpression expression)
        {
            if (expression == null)
            {
                return null;
            }
            if (expression.RightOperand != null)
            {
                return null;
            }
            return GetInnerEmbracedExpression(expression.LeftOperand);
        }

        public static IKrlExpression GetInnerEmbracedExpression(this IKrlLogicalExpression logicalExpression)
        {
            if (logicalExpression == null)
            {
                return null;
            }
            if (logicalExpression.Operands.Count != 1)
            {
                return null;
            }
            return GetInnerEmbracedExpression(logicalExpression.Operands[0]);
        }

        public static IKrlExpression GetInnerEmbracedExpression(this IKrlAddition addition)
        {
            if (addition == null)
            {
                return null;
            }
            if (addition.Operands.Count != 1)
            {
                return null;
            }
            return GetInnerEmbracedExpression(addition.Operands[0]);
        }

        public static IKrlExpression GetInnerEmbracedExpression(this IKrlMultiplication multiplication)
        {
            if (multiplication == null)
            {
                return null;
            }
            if (multiplication.Operands.Count != 1)
            {
                return null;
            }
            return GetInnerEmbracedExpression(multiplication.Operands[0]);
        }

        public static IKrlExpression GetInnerEmbracedExpression(this IKrlUnary unary)
        {
            if (unary == null)
            {
                return null;
            }
            if (unary.Signs.Count != 0)
            {
                return null;
            }
            return GetInnerEmbracedExpression(unary.Negation);
        }

        /// <summary>
        /// Returns the term only if it is itself an expression, such as a bracketed one. Plain
        /// terms give null.
        /// </summary>
        private static IKrlExpression GetInnerEmbracedExpression(IKrlNegation negation)
        {
            if (negation.Operators.Count != 0)
            {
                return null;
            }
            return negation.Term as IKrlExpression;
        }

        /// <summary>
        /// Follows only the first operand, so "(a)+b" still gives a. Use GetInnerEmbracedExpression
        /// when the expression must be exactly one embraced expression.
        /// </summary>
        public static IKrlExpression GetInnerExpression([NotNull] this IKrlAddition addition)
        {
            if (addition == null)
            {
                throw new ArgumentNullException("addition");
            }
            var firstMemberOfAddition = addition.Operands.FirstOrDefault();
            if (firstMemberOfAddition == null)
            {
                return null;
            }
            return firstMemberOfAddition.GetInnerExpression();
        }

        public static IKrlExpression GetInnerExpression([NotNull] this IKrlMultiplication multiplication)
        {
            if (multiplication == null)
            {
                throw new ArgumentNullException("multiplication");
            }
            var firstMemberOfMultiplication = multiplication.Operands.FirstOrDefault();
            if (firstMemberOfMultiplication == null)
            {
                return null;
            }
            return firstMemberOfMultiplication.GetInnerExpression();
        }

        public static IKrlExpression GetInnerExpression([NotNull] this IKrlUnary unary)
        {
            if (unary == null)
            {
                throw new ArgumentNullException("unary");
            }
            return unary.Negation.GetInnerExpression();
        }

        public static IKrlExpression GetInnerExpression([NotNull] this IKrlNegation negation)
        {
            if (negation == null)
            {
                throw new ArgumentNullException("negation");
            }
            return negation.Term as IKrlExpression;
        }

        /// <summary> Gets the MachineDat module of the passed KrlModel. </summary>
        ///
        /// <param name="model"> the model to get the MachineDat module from. </param>
        /// <returns> The MachineDat module. </returns>
        public static IKrlModule GetMachineDat([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Matched by path suffix and case-insensitively. Returns null when no module matches.
            return model.GetModules().FirstOrDefault(m => m.Path.EndsWith(@"R1\MADA\$MACHINE", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> Gets the DAT-file of an SRC-file and vice versa. </summary>
        ///
        /// <remarks> Example: Result of 'abc.src' is 'abc.dat'</remarks>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        /// <returns> The partner file. </returns>
        public static string GetModulePartner(this string path)
        {
            // Path.GetExtension returns null only for a null path. Any other extension, including
            // none, gives null as the result.
            string ext = Path.GetExtension(path);
            if (ext == null)
            {
                return null;
            }
            if (ext.Equals(".src", StringComparison.InvariantCultureIgnoreCase))
            {
                return Path.ChangeExtension(path, ".dat");
            }
            if (ext.Equals(".dat", StringComparison.InvariantCultureIgnoreCase))
            {
                return Path.ChangeExtension(path, ".src");
            }

            return null;
        }

        /// <summary> Gets the OptionDat module of the passed KrlModel. </summary>
        ///
        /// <param name="model"> the model to get the OptionDat module from. </param>
        /// <returns> The OptionDat module. </returns>
        public static IKrlModule GetOptionDat([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Matched by path suffix and case-insensitively. Returns null when no module matches.
            return model.GetModules().FirstOrDefault(m => m.Path.EndsWith(@"STEU\MADA\$OPTION", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> Gets the RobCorDat module of the passed KrlModel. </summary>
        ///
        /// <param name="model"> the model to get the RobCorDat module from. </param>
        /// <returns> The RobCorDat module. </returns>
        public static IKrlModule GetRobcorDat([NotNull] this IKrlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Matched by path suffix and case-insensitively. Returns null when no module matches.
            return model.GetModules().FirstOrDefault(m => m.Path.EndsWith(@"R1\MADA\$ROBCOR", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> A string extension method that query if 'path' is DAT file. </summary>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns> True if it is a DAT file, false if not. </returns>
        public static bool IsDatFile(this string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // Lowercased with the invariant culture, so ".DAT" is also accepted.
            string ext = Path.GetExtension(path).ToLowerInvariant();
            return String.Equals(".dat", ext);
        }

        /// <summary> A string extension method that query if 'path' is KRL file. </summary>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns> True if it is a KRL file, false if not. </returns>
        public static bool IsKrlFile(this string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            string ext = Path.GetExtension(path).ToLowerInvariant();
            // A .sub file counts as program code here, just as .src and .dat files do.
            return String.Equals(".dat", ext) || String.Equals(".src", ext) || String.Equals(".sub", ext);
        }

        /// <summary> A string extension method that query if 'path' is src file. </summary>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns> True if it is a src file, false if not. </returns>
        public static bool IsSrcFile(this string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            string ext = Path.GetExtension(path).ToLowerInvariant();
            return String.Equals(".src", ext);
        }

        /// <summary> A string extension method that query if 'path' is src or sub file. </summary>
        ///
        /// <param name="path"> Full pathname of the file. </param>
        ///
        /// <returns> True if src or sub file, false if not. </returns>
        public static bool IsSrcOrSubFile(this string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            string ext = Path.GetExtension(path).ToLowerInvariant();
            return String.Equals(".src", ext) || String.Equals(".sub", ext);
        }

        public static IKrlCommand ParseCommand(this IKrlModel model, string commandCode)
        {
            // A temporary custom module and function give the parser a scope inside the model.
            // Parse errors throw instead of being collected. The model must be a KrlModel or the
            // cast throws.
            var module = new Module(ModuleType.Custom)
            {
                Model = (KrlModel)model
            };
            return Statements.ParseCommand(commandCode, new ThrowOnErrorStrategy(), new Function(module)
            {
                Parent = (KrlElement)module.SourceFile
            });
        }

        public static IKrlExpression ParseExpression(this IKrlFunction function, string expressionCode)
        {
            // The function must be a KrlElement, or the cast throws InvalidCastException.
            return Statements.FromString<IKrlExpression>(expressionCode, new ThrowOnErrorStrategy(), (KrlElement)function);
        }

        public static IKrlExpression ParseExpression(this IKrlModule module, string expressionCode)
        {
            // The module must be a Module, and its SourceFile a KrlElement. An empty function in
            // it serves as the parse scope.
            return Statements.FromString<IKrlExpression>(expressionCode, new ThrowOnErrorStrategy(), new Function((Module)module)
            {
                Parent = (KrlElement)module.SourceFile
            });
        }

        public static IKrlExpression ParseExpression(this IKrlModel model, string expressionCode)
        {
            var module = new Module(ModuleType.Custom)
            {
                Model = (KrlModel)model
            };
            return Statements.FromString<IKrlExpression>(expressionCode, new ThrowOnErrorStrategy(), new Function(module)
            {
                Parent = (KrlElement)module.SourceFile
            });
        }

        public static ExpressionValidationResult ValidateBooleanExpression(this IKrlFunction function, [NotNull] string expressionCode)
        {
            if (expressionCode == null)
            {
                throw new ArgumentNullException("expressionCode");
            }
            return ValidationUtils.ValidateBooleanExpression(expressionCode, function);
        }

        public static ExpressionValidationResult ValidateExpression(this IKrlFunction function, [NotNull] string expressionCode, IKrlDataType expectedType)
        {
            if (expressionCode == null)
            {
                throw new ArgumentNullException("expressionCode");
            }
            return ValidationUtils.ValidateExpression(expressionCode, expectedType, function);
        }

        public static ExpressionValidationResult ValidateExpression(this IKrlFunction function, [NotNull] string expressionCode)
        {
            return ValidateExpression(function, expressionCode, null);
        }

        private static IKrlDataType GetStringDataType(IKrlConstantString constantString, IKrlDataType expectedType)
        {
            if (expectedType == null)
            {
                return constantString.GetDataType();
            }
            // For an array target, a string literal takes the type of a char array whose length is
            // the number of characters. For example, "abc" becomes an ArrayOf(Char, 3).
            if (expectedType is IKrlArrayType)
            {
                return new ArrayOf(BaseDataType.Char, constantString.Value.Length);
            }

            // special cases:
            // String "a" - --> INT: 97 or CHAR: 'a'
            string value = constantString?.Value;
            // A one-character literal may stand for an INT or a CHAR when that type is expected.
            // Every other case falls back to STRING.
            if (value?.Length == 1)
            {
                if (Equals(expectedType, BaseDataType.Int))
                {
                    return BaseDataType.Int;
                }
                if (Equals(expectedType, BaseDataType.Char))
                {
                    return BaseDataType.Char;
                }
            }

            // default case
            return BaseDataType.String;
        }
    }
}
