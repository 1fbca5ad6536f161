/*
 * Parses, evaluates and executes KRL text against the global memory scope. An expression is parsed
 * with the global scope's model, or with the standalone parser when there is none, checked for a
 * known result type, then evaluated by the shared Evaluator with this instance resolving calls.
 * Results can be turned into text, with char arrays shown as quoted strings. Only assignment
 * commands are executed, each through a fresh AssignmentInterpreter step. Condition monitors are
 * event-based when the expression allows it, otherwise polling if requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter
{
    internal class KrlExpressionInterpreter : IKrlExpressionInterpreter, ICallResolver
    {
        internal Evaluator ExpressionEvaluator { get; } = new Evaluator();

        public IMemoryManager MemoryManager { get; }

        public ISystemCallManager SystemCallManager { get; }

        /// <summary>
        /// Each call gets its own processor that shares this interpreter's evaluator and system
        /// call manager.
        /// </summary>
        public ICallProcessor CreateCall(IKrlCall call)
        {
            if (call is null)
                throw new ArgumentNullException(nameof(call));

            var invoker = new ExpressionCallProcessor(call, ExpressionEvaluator) { SystemCallManager = SystemCallManager };
            return invoker;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlExpressionInterpreter"/> class
        /// with the specified <paramref name="memoryManager"/>.
        /// </summary>
        public KrlExpressionInterpreter(IMemoryManager memoryManager, ISystemCallManager systemCallManager)
        {
            MemoryManager = memoryManager;
            SystemCallManager = systemCallManager;
        }

        /// <summary>
        /// Evaluates the specified expression.
        /// </summary>
        /// <param name="expression">The expression to evaluate.</param>
        /// <returns>The value of the expression.</returns>
        /// <exception cref="VariableNotFoundException">Is thrown when the variable is not defined.
        /// This exception is also thrown if the expression is not recognized.</exception>
        public object Evaluate(string expression)
        {
            return EvalInternal(expression);
        }

        public string EvaluateToString(string expression)
        {
            var value = EvalInternal(expression);
            return Format(value);
        }

        public void Execute(string command)
        {
            var krlCommand = MemoryManager.GetGlobalScope().Model.ParseCommand(command);
            Execute(krlCommand);
        }

        public void Execute(IKrlCommand command)
        {
            // Any statement other than an assignment is rejected with its KRL text in the message.
            if (command.TryGetAssignment(out var assignment))
            {
                ExecuteAssignment(assignment);
            }
            else
            {
                throw new InvalidOperationException($"Command {command.Statement.ToKrl()} is not supported.");
            }
        }

        public IConditionMonitor GetConditionMonitor(string expression)
        {
            return GetConditionMonitor(expression, false);
        }

        /// <summary>
        /// A monitorable expression gets a ConditionMonitor bound to the global scope; otherwise a
        /// PollingConditionMonitor is returned only when allowPolling is true, and
        /// NotSupportedException is thrown when it is false.
        /// </summary>
        public IConditionMonitor GetConditionMonitor(string expression, bool allowPolling)
        {
            var expr = MemoryManager.Model.ParseExpression(expression);
            if (ConditionMonitor.IsMonitorable(expr))
            {
                var monitor = new ConditionMonitor(expr, ExpressionEvaluator, MemoryManager.GetGlobalScope());
                return monitor;
            }

            if (allowPolling)
            {
                return new PollingConditionMonitor(expr, ExpressionEvaluator)
                {
                    MemoryAccess = GetMemoryScope(),
                    CallResolver = this
                };
            }

            throw new NotSupportedException("Only monitorable expressions are supported at the moment.");
        }

        private IMemoryScope GetMemoryScope()
        {
            return MemoryManager.GetGlobalScope();
        }

        private void ExecuteAssignment(IKrlAssignment assignment)
        {
            // InitializeStep must prepare the step before Process runs it with a context built
            // from the global scope.
            var interpreter = new AssignmentInterpreter();
            var frame = new InterpreterStep(assignment);
            interpreter.InitializeStep(frame);
            var context = new InterpreterContext
            {
                CallResolver = this,
                MemoryAccess = MemoryManager.GetGlobalScope(),
                Evaluator = ExpressionEvaluator,
            };
            interpreter.Process(frame, context);
        }

        private static IEnumerable<Type> GetValueTypes(IArray array)
        {
            foreach (var item in array)
            {
                if (item != null)
                    yield return item.GetType();
            }
        }

        /// <summary>
        /// With no usable declared type, the element type of the first non-null element decides, so
        /// an array whose elements are all null counts as not a char array; with an ArrayOf
        /// declaration the element base type must be Char.
        /// </summary>
        private static bool IsCharArray(IArray array)
        {
            var lastDeclaration = array.Declaration;
            if (lastDeclaration?.Type is null || lastDeclaration.Type.IsUnknown())
            {
                return GetValueTypes(array).FirstOrDefault() == typeof(char);
            }

            if (lastDeclaration.Type is ArrayOf arrayOf)
            {
                var dataType = arrayOf.ElementType as IKrlBaseDataType;
                return dataType?.Type == BaseTypeEnum.Char;
            }

            return false;
        }

        private string Format(object value)
        {
            if (value is IArray array)
            {
                if (IsCharArray(array))
                {
                    // An array reference is rendered as the string found at its own indices.
                    if (value is ArrayReference arrayReference)
                    {
                        return $"\"{arrayReference.GetStringValue(arrayReference.Indices)}\"";
                    }

                    // A one-dimensional char array is rendered as a single quoted string.
                    if (array.Rank == 1)
                    {
                        return $"\"{array.GetStringValue()}\"";
                    }

                    // Char arrays of higher rank are split into one quoted string per line.
                    return ConvertStringArray(array);
                }

                // Arrays of other element types put each element on its own line; a null element
                // gives an empty line.
                var sb = new StringBuilder();
                foreach (var element in array)
                {
                    sb.AppendLine(element?.ToString());
                }

                sb.Length -= 2;
                return sb.ToString();
            }

            // A single char is quoted like a string.
            if (value is char c)
            {
                return $"\"{c}\"";
            }

            return value.ToString();
        }

        /// <summary>
        /// Builds a zero-based string array holding the lengths of dimensions 1 through Rank-1 as
        /// IArray numbers them. Each entry is read from the source with 1-based indices and a null
        /// final index. For example, entry [0] of a rank-2 char array is read with indices [1,
        /// null].
        /// </summary>
        private static string ConvertStringArray(IArray array)
        {
            /* Handling of complicated arrays.  */
            var lengths = new List<int>();
            for (int i = 1; i <= array.Rank - 1; i++)
                lengths.Add(array.GetLength(i));

            var strndim = Array.CreateInstance(typeof(string), lengths.ToArray());

            // The final index is never assigned and stays null for every read.
            var indices = new int?[array.Rank];
            foreach (var indexSet in ArrayIndicesResolver.GetAllIndices(strndim))
            {
                for (int i = 0; i < indexSet.Length; i++)
                    indices[i] = indexSet[i] + 1; // array is 0-based while this code expect 1-based array.

                strndim.SetValue(array.GetValue<string>(indices), indexSet);
            }

            var sb = new StringBuilder();
            // Strings come out in CLR enumeration order, each quoted on its own line.
            foreach (var element in strndim)
            {
                sb.AppendLine($"\"{element}\"");
            }

            sb.Length -= 2;
            return sb.ToString();
        }

        /// <summary>
        /// Parse failures, unknown result types and failed evaluations all surface as exceptions.
        /// An unknown type on a call expression throws InterpreterException for an undefined
        /// function. Every other failure throws VariableNotFoundException with the original text.
        /// </summary>
        private object EvalInternal(string expression)
        {
            if (TryParseExpression(expression, out var krlExpression, out var error))
            {
                var type = krlExpression.GetResultingType();

                if (type.IsUnknown())
                {
                    if (krlExpression.IsCall())
                        throw new InterpreterException(InterpreterError.UndefinedFunction(expression));

                    throw new VariableNotFoundException(expression);
                }

                // Evaluation resolves calls through this instance and reads variables from the
                // global scope with the default requester.
                if (ExpressionEvaluator.CreateEvaluation(krlExpression, type).TryGetValue(
                    this,
                    MemoryManager.GetGlobalScope(),
                    Requesters.Default,
                    out var value))
                    return value;
            }

            throw new VariableNotFoundException(expression);
        }

        private bool TryParseExpression(
            string value,
            out IKrlExpression expression,
            out Exception? error)
        {
            // Turns each three-character sequence '"' into a lone double quote before parsing.
            value = value.Replace("\'\"\'", "\"");
            error = null;
            var scope = MemoryManager.GetGlobalScope();

            try
            {
                // Without a global scope or model, the expression is parsed on its own, with no
                // declarations from a model.
                if (scope?.Model != null)
                {
                    expression = scope.Model.ParseExpression(value);
                }
                else
                {
                    expression = Krl2.Statements.FromString<IKrlExpression>(value);
                }

                return true;
            }
            catch (Exception ex)
            {
                expression = null;
                error = ex;
                return false;
            }
        }

    }
}
