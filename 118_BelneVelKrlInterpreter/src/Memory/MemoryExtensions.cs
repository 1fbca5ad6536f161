namespace BelneVel.KrlInterpreter.Memory
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Text;
  using Exceptions;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ErrorHandling;
  using BelneVel.Krl2.ObjectModel;
  using Processing;
  using Processing.Evaluators;
  using Properties;

  /// <summary>
  ///   Extensions for the memory access.
  /// </summary>
  public static class MemoryExtensions
  {
    /// <summary>
    ///   Gets the string length of an array.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="indices">The index translations.</param>
    /// <returns>The length of the string.</returns>
    /// <exception cref="ArgumentNullException">The array is <c>null</c>.</exception>
    public static int GetStringLength(this IArray array, params int?[] indices)
    {
      if (array == null)
      {
        throw new ArgumentNullException(nameof(array));
      }

      EnsureCorrectIndexSize(array, indices);

      // Without a leading index the whole array is read as one string, and its length is the count
      // of non-null elements; null slots are unset characters and are skipped.
      if ((indices == null) || (indices.Length == 0) || !indices[0].HasValue)
      {
        int charLength = 0;
        // Non-null elements are counted wherever they sit, so an array holding 'A', null, 'B' has
        // length 2, not 3.
        foreach (object item in array)
        {
          if (item != null)
          {
            charLength++;
          }
        }

        return charLength;
      }

      return array.GetStringValue(indices).Length;
    }

    /// <summary>
    ///   Converts a <see cref="IArray" /> to a verbose string.
    /// </summary>
    /// <param name="array"><see cref="IArray" />.</param>
    /// <param name="indices">The indices translations.</param>
    /// <returns>The converted string.</returns>
    /// <exception cref="ArgumentNullException">Array is <c>null</c>.</exception>
    public static string GetStringValue(this IArray array, params int?[] indices)
    {
      if (array == null)
      {
        throw new ArgumentNullException(nameof(array));
      }

      EnsureCorrectIndexSize(array, indices);

      // When every index is given, a single element is addressed and only that element is
      // converted to a string.
      if ((indices != null) && (indices.Length > 0) && indices.All(i => i.HasValue))
      {
        return array.GetValue(indices)?.ToString() ?? string.Empty;
      }

      StringBuilder stringValueBuilder = new StringBuilder();
      // With no indices or an open first index, all non-null elements are joined in enumeration
      // order; an array with no set elements gives an empty string.
      if ((indices == null) || (indices.Length == 0) || !indices[0].HasValue)
      {
        foreach (object item in array)
        {
          if (item != null)
          {
            stringValueBuilder.Append(item);
          }
        }

        return stringValueBuilder.ToString();
      }

      // A fixed first index with open remaining indices selects one row, and only two-dimensional
      // arrays are handled this way.
      if (indices.Length > 2)
      {
        throw new NotSupportedException("Get string value not supported for multidimensional char arrays.");
      }

      return string.Join(string.Empty, array.GetValues<char>(indices[0].Value));
    }

    /// <summary>
    ///   Sets the value of a string.
    /// </summary>
    /// <param name="access">The access to the memory.</param>
    /// <param name="arrayName">The name of the array.</param>
    /// <param name="requester">The requester.</param>
    /// <param name="value">The string.</param>
    /// <param name="clearRemainingIndices">
    ///   Value indicating whether remaining indices of the array should be cleared before
    ///   setting the values.
    /// </param>
    public static void SetStringValue(this IMemoryAccess access, string arrayName, IRequester requester, string value, bool clearRemainingIndices)
    {
      IArray array = access.GetValue<IArray>(arrayName, requester);
      array.SetStringValue(value, clearRemainingIndices);
    }

    /// <summary>
    ///   Sets the value of a string to an array.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="value">The string.</param>
    public static void SetStringValue(this IArray array, string value)
    {
      array.SetStringValue(value, false);
    }

    /// <summary>
    ///   Sets the value of a string to an array.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="value">The string.</param>
    /// <param name="clearRemainingIndices">
    ///   Value indicating whether remaining indices of the array should be cleared before
    ///   setting the values.
    /// </param>
    public static void SetStringValue(this IArray array, string value, bool clearRemainingIndices)
    {
      if (array == null)
      {
        throw new ArgumentNullException(nameof(array));
      }

      if (value == null)
      {
        throw new ArgumentNullException(nameof(value));
      }

      if (clearRemainingIndices)
      {
        // Clearing visits the whole array, not just the string's span, so characters left over
        // from a longer previous value become null; writing "AB" into a length-5 array leaves
        // slots 3 to 5 empty.
        for (int i = 0; i < array.Length; i++)
        {
          // KRL arrays are 1-based, so string index i goes to array index i + 1.
          array.SetValue(value.Length > i ? value[i] : null, i + 1);
        }

        return;
      }

      // Without clearing, only the first value.Length slots are written and any later characters
      // keep their old content. No bound check is made here, so a string longer than the array
      // relies on SetValue to reject it.
      for (int i = 0; i < value.Length; i++)
      {
        array.SetValue(value[i], i + 1);
      }
    }

    /// <summary>
    ///   Returns a formatted string representing this instance.
    /// </summary>
    /// <param name="memoryValue">The memory value.</param>
    /// <param name="format">The format.</param>
    /// <returns>The <see cref="string" />.</returns>
    public static string ToFormattedString(this IMemoryValue memoryValue, MemoryValueStringFormat format)
    {
      StringBuilder valueStringBuilder = new StringBuilder();
      if (format.HasFlag(MemoryValueStringFormat.Name))
      {
        valueStringBuilder.Append(memoryValue.Name);
      }

      if (memoryValue.Declaration != null)
      {
        IKrlFunction function = memoryValue.Declaration.GetParentNode<IKrlFunction>();
        if (function != null && format.HasFlag(MemoryValueStringFormat.Function))
        {
          valueStringBuilder.Append("@" + function.ToShortenedKrl());
        }

        if (format.HasFlag(MemoryValueStringFormat.Path))
        {
          valueStringBuilder.Append("@" + Path.GetFileName(memoryValue.Declaration.GetPath()));
        }
      }

      if (format.HasFlag(MemoryValueStringFormat.Value))
      {
        if (valueStringBuilder.Length > 0)
        {
          valueStringBuilder.Append(" = ");
        }

        // A value that is not initialized is shown by its state name in brackets instead of being
        // read.
        if (memoryValue.GetState(Requesters.System) == MemoryValueState.Initialized)
        {
          string val = memoryValue.GetValue(Requesters.System)?.ToString();
          // Long values are cut to 50 characters plus "...", so a 60-character value shows its
          // first 50 characters and the suffix.
          if (val != null && val.Length > 50)
          {
            val = val.Substring(0, 50) + "...";
          }

          // The value is read a second time here; a null value shows as "[NULL]".
          valueStringBuilder.Append(memoryValue.GetValue(Requesters.System) != null ? val : "[NULL]");
        }
        else
        {
          valueStringBuilder.Append("[" + memoryValue.GetState(Requesters.System).ToString().ToUpperInvariant() + "]");
        }
      }

      if ((memoryValue.Scope?.Description != null) && format.HasFlag(MemoryValueStringFormat.Scope))
      {
        valueStringBuilder.Append(" {" + memoryValue.Scope.Description + "}");
      }

      return valueStringBuilder.ToString();
    }

    /// <summary>
    ///   Updates a variables value using a scoped <see cref="IMemoryAccess" />.
    /// </summary>
    /// <param name="scope">The memory scope.</param>
    /// <param name="identifierExpression">The expression containing the identifier path to the variable.</param>
    /// <param name="newValue">The expression containing the new value.</param>
    /// <exception cref="MemoryException">The specified variable could not be found.</exception>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="identifierExpression" /> or <paramref name="newValue" /> is
    ///   <c>null</c>.
    /// </exception>
    public static void UpdateValue(this IMemoryScope scope, string identifierExpression, string newValue)
    {
      if (identifierExpression == null)
      {
        throw new ArgumentNullException(nameof(identifierExpression));
      }

      if (newValue == null)
      {
        throw new ArgumentNullException(nameof(newValue));
      }

      IMemoryValue memoryValue;
      IKrlDataType dataType;
      // The identifier is resolved first, because its declared type decides how the new text is
      // parsed.
      ParseIdentifier(identifierExpression, scope, out memoryValue, out dataType);
      object convertedValue;
      ParseExpression(identifierExpression, newValue, scope, dataType, out convertedValue);

      // Character arrays are copied element by element with clearing, so the variable keeps its
      // own array and a shorter new string removes the old trailing characters.
      if (dataType.IsCharArray())
      {
        memoryValue.GetValue<IArray>(Requesters.System).SetStringValue(((IArray)convertedValue).GetStringValue(), true);
      }
      else
      {
        memoryValue.SetValue(convertedValue, Requesters.Default);
      }
    }

    /// <summary>
    ///   Checks whether the value resides in an STRING type;
    /// </summary>
    /// <param name="array">The array.</param>
    /// <returns><c>true</c> if it resides in an STRING type, <c>false</c> otherwise.</returns>
    public static bool IsCharArray(this IArray array)
    {
      if (array == null)
      {
        throw new ArgumentNullException(nameof(array));
      }

      // The declared type takes precedence, and the element types are only checked when no
      // declaration is attached.
      IKrlDataType dataType = array.Declaration?.Type;
      if (dataType != null)
      {
        return dataType.IsCharArray();
      }

      KrlArray nativeArray = array as KrlArray;
      if (nativeArray != null && nativeArray.ElementType == typeof(char?))
      {
        return true;
      }

      // When nothing else identifies the array, the first non-null element decides; an array with
      // no set elements is not treated as a character array.
      return array.GetValueTypes().FirstOrDefault() == typeof(char);
    }

    private static void EnsureCorrectIndexSize(IArray array, int?[] indices)
    {
      // An absent or empty index list counts as one index, so it matches only one-dimensional
      // arrays.
      int indexCount = (indices == null) || (indices.Length == 0) ? 1 : indices.Length;
      if (array.Rank != indexCount)
      {
        throw new ArgumentOutOfRangeException(nameof(indices));
      }
    }

    private static void ParseIdentifier(string identifierExpression, IMemoryScope scope, out IMemoryValue memoryValue, out IKrlDataType dataType)
    {
      // A placeholder right-hand side makes the identifier parse as an assignment target, so the
      // statement parser can resolve the identifier path.
      IKrlAssignment assignment = ParseAssignment(identifierExpression + " = DUMMY", scope);
      // Any function call inside the identifier expression is rejected rather than run.
      DelegatedCallResolver callResolver = new DelegatedCallResolver(c => { throw new NotSupportedException(Resources.ExpressionWithCallNotSupported); });
      Evaluator evaluator = new Evaluator();
      object result;
      assignment.IdReference.EvaluateToMemoryValue(Requesters.System, evaluator).TryGetValue(callResolver, scope, Requesters.Default, out result);
      memoryValue = (IMemoryValue)result;
      dataType = assignment.IdReference.GetResolvedDataType();
    }

    private static void ParseExpression(string identifierExpression, string newValueExpression, IMemoryScope scope, IKrlDataType dataType, out object value)
    {
      // For character and character-array targets, unquoted text is wrapped in double quotes so it
      // parses as a string literal; text already starting with a quote is passed through
      // unchanged.
      IKrlAssignment assignment = dataType.IsCharArray() || dataType.IsChar()
        ? ParseAssignment(identifierExpression + " = " + AdjustStringValueExpression(newValueExpression), scope)
        : ParseAssignment(identifierExpression + " = " + newValueExpression, scope);
      DelegatedCallResolver callResolver = new DelegatedCallResolver(c => { throw new NotSupportedException(Resources.ExpressionWithCallNotSupported); });
      Evaluator evaluator = new Evaluator();
      // The expression is evaluated against the target's data type, so the result already has the
      // variable's type.
      evaluator.CreateEvaluation(assignment.Expression, dataType).TryGetValue(callResolver, scope, Requesters.Default, out value);
    }

    private static string AdjustStringValueExpression(string newValueExpression)
    {
      return newValueExpression.StartsWith("\"") ? newValueExpression : "\"" + newValueExpression + "\"";
    }

    private static string ToShortenedKrl(this IKrlFunction function)
    {
      var def = function as Function;

      StringBuilder builder = new StringBuilder();

      if (def != null)
      {
        builder.Append(def.IsProgram ? "DEF " : "DEFFCT ");
        if (!def.IsProgram)
        {
          builder.AppendFormat("{0} ", def.Type.ToKrl());
        }
      }

      builder.Append(function.Name);
      builder.Append("(");

      if (function.ParameterDefinitions.Count > 0)
      {
        // Parameters are shortened to "..." so the display stays short; a function with parameters
        // is shown like "DEFFCT INT F(...)".
        builder.Append("...");
      }

      builder.Append(")");
      return builder.ToString();
    }

    private static IKrlAssignment ParseAssignment(string value, IMemoryScope memoryScope)
    {
      // Parsing needs a function context so that names resolve in the right scope. A module scope
      // gets a temporary function inside its module, and a model-only scope gets a temporary
      // classical module.
      if (memoryScope?.Function != null)
      {
        return Krl2.Statements.FromString<IKrlAssignment>(value, new ThrowOnErrorStrategy(), memoryScope.Function);
      }

      if (memoryScope?.Module != null)
      {
        Function function = new Function((Module)memoryScope.Module)
        {
          Parent = (KrlNode)memoryScope.Module.SourceFile
        };

        return Krl2.Statements.FromString<IKrlAssignment>(value, new ThrowOnErrorStrategy(), function);
      }

      if (memoryScope?.Model != null)
      {
        Module module = new Module(ModuleType.Custom) { Model = (Krl2.KrlModel)memoryScope.Model };
        Function function = new Function(module)
        {
          Parent = (KrlNode)(object)module.SourceFile
        };

        return Krl2.Statements.FromString<IKrlAssignment>(value, new ThrowOnErrorStrategy(), function);
      }

      // With no scope context the statement is parsed without any surrounding function.
      return Krl2.Statements.FromString<IKrlAssignment>(value);
    }

    private static IEnumerable<Type> GetValueTypes(this IEnumerable array)
    {
      return array.Cast<object>().Where(o => o != null).Select(o => o.GetType());
    }
  }
}
