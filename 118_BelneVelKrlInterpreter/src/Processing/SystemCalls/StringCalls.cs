namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Krl2;
    using Krl2.Contracts;
    using Krl2.ObjectModel;
    using Memory;
    using MotionExecution;
    using MotionExecution.Types;
    using Processing.Evaluators;

    /// <summary>
    /// Provides string related system calls.
    /// </summary>
    [SystemCallProvider]
    public class StringCalls
    {
        /// <summary>
        /// Appends a string to the string passed as <paramref name="destination"></paramref>.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="destination">The string or character to extend.</param>
        /// <param name="stringToAdd">The string or character to add.</param>
        /// <returns>Count of characters added, 0 if the new string is too long.</returns>
        [SystemCall("STRADD")]
        public static int StringAdd(IInvocationContext context, IIndexedMemoryValue destination, object stringToAdd)
        {
            if (destination == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            // Both sides are read as plain strings first, so a char or a string literal can be
            // appended as well as an array.
            string destinationValue = GetStringValueFromParameter(destination);
            string valueToAppend = GetStringValueFromParameter(stringToAdd);

            string combinedString = destinationValue + valueToAppend;
            IArray array = destination.GetValue<IArray>(context.Requester);

            // The capacity is checked against the combined length before writing, so the
            // destination is never changed when the result would not fit; e.g. a 10-character
            // buffer holding 8 characters rejects a 3-character addition and returns 0.
            if (array.GetLength(destination.Indices.Length) < combinedString.Length)
            {
                return 0;
            }

            destination.SetValue(combinedString, context.Requester);

            // Returns the full new length of the string, not only the number of characters added.
            return combinedString.Length;
        }

        /// <summary>
        /// Clears the value of an array.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="memoryValue">The string variable to clear</param>
        /// <returns>True if the string variable has been cleared. False if an error occured.</returns>
        [SystemCall("STRCLEAR")]
        public static bool StringClear(IInvocationContext context, IMemoryValue memoryValue)
        {
            try
            {
                // An array is cleared in place so its declared size is kept; any other value is
                // reset to null.
                if (memoryValue.GetValue(context.Requester) is IArray array)
                {
                    array.Clear();
                    return true;
                }

                memoryValue.SetValue(null, context.Requester);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares two strings.
        /// </summary>
        /// <param name="left">The left side of the comparison.</param>
        /// <param name="right">The right side of the comparison.</param>
        /// <param name="compareType">CASE_SENS if case shall be considered while comparing.</param>
        /// <returns>True if both strings are equal, false if not.</returns>
        [SystemCall("STRCOMP")]
        public static bool StringCompare(object left, object right, EnumValue compareType)
        {
            if (left == null)
            {
                throw new MissingParameterException("STRCOMP");
            }

            if (right == null)
            {
                throw new MissingParameterException("STRCOMP2");
            }

            if (compareType.StringValue == null)
            {
                throw new MissingParameterException("CASE_MODE");
            }

            string leftValue = GetStringValueFromParameter(left);
            string rightValue = GetStringValueFromParameter(right);

            // Only the exact text CASE_SENS, matched without regard to case, selects a
            // case-sensitive comparison; every other enum value compares case-insensitively.
            StringComparison comparison = string.Equals(
                compareType.StringValue,
                "CASE_SENS",
                StringComparison.InvariantCultureIgnoreCase) ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;

            return string.Equals(leftValue, rightValue, comparison);
        }

        /// <summary>
        /// Copies a string from the source to the destination memory location.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="destination">The destination memory location.</param>
        /// <param name="source">The source memory location.</param>
        /// <returns>True if the string was copied, false if an error occured.</returns>
        [SystemCall("STRCOPY")]
        public static bool StringCopy(IInvocationContext context, IMemoryValue destination, object source)
        {
            if (destination == null)
            {
                throw new MissingParameterException("STRDEST");
            }

            if (source == null)
            {
                throw new MissingParameterException("STRSOURCE");
            }

            string sourceValue = GetStringValueFromParameter(source);

            try
            {
                // A lazily initialized destination has to be initialized before its value is read,
                // or there is no array to copy into.
                if (destination is ILazyInitializedMemoryValue lazyInitialized)
                {
                    lazyInitialized.EnsureInitialized();
                }

                // An existing array is written in place so the declared length of the destination
                // is kept.
                if (destination.GetValue(context.Requester) is IArray array)
                {
                    // Set the value into an existing array.
                    array.SetStringValue(sourceValue, true);
                    return true;
                }

                // The destination is reset to null before the new value is set, so nothing from
                // the previous value is kept.
                destination.SetValue(null, context.Requester);
                destination.SetValue(sourceValue, context.Requester);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the length of a string in declaration.
        /// </summary>
        /// <param name="invocationContext">The invocation context.</param>
        /// <param name="memoryValue">The string variable or pointer.</param>
        /// <returns>The dimension of the string that can be stored.</returns>
        [SystemCall("STRDECLLEN")]
        public static int StringDeclarationLength(IInvocationContext invocationContext, IMemoryValue memoryValue)
        {
            if (memoryValue == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            // An indexed value reports the length at its own indices; a whole array reports the
            // length of its last dimension.
            if (memoryValue is IIndexedMemoryValue indexedMemoryValue)
            {
                return indexedMemoryValue.GetLength();
            }

            if (memoryValue.GetValue(invocationContext.Requester) is IArray array)
            {
                return array.GetLength(array.Rank);
            }

            // Any other kind of value is not handled and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Finds the <paramref name="stringToFind" /> in the value of target, starting at the <paramref name="startAt" />.
        /// </summary>
        /// <param name="startAt">First character index to find in the target string (1-based).</param>
        /// <param name="target">The string variable or pointer.</param>
        /// <param name="stringToFind">The string variable or pointer to find.</param>
        /// <param name="compareType">CASE_SENS if case sensitive search is needed.</param>
        /// <returns>The start index of the finding (incorporating the startAt parameter), 0 if nothing was found.</returns>
        [SystemCall("STRFIND")]
        public static int StringFind(int startAt, object target, object stringToFind, EnumValue compareType)
        {
            if (target == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (stringToFind == null)
            {
                throw new MissingParameterException("STRFIND");
            }

            if (compareType.StringValue == null)
            {
                throw new MissingParameterException("CASE_MODE");
            }

            string targetValue = GetStringValueFromParameter(target);
            string findString = GetStringValueFromParameter(stringToFind);

            StringComparison comparison = string.Equals(
                compareType.StringValue,
                "CASE_SENS",
                StringComparison.InvariantCultureIgnoreCase) ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;

            // Converts between the 1-based script index and the 0-based .NET index, so a miss (-1)
            // becomes 0; e.g. finding "B" in "ABC" from 1 returns 2. A startAt of 0 or one beyond
            // the string length plus one throws.
            return targetValue.IndexOf(findString, startAt - 1, comparison) + 1;
        }

        /// <summary>
        /// Returns the current string length.
        /// </summary>
        /// <param name="memoryValue">The string variable or pointer.</param>
        /// <returns>The current length of the string.</returns>
        [SystemCall("STRLEN", ForwardParameterEvaluationExceptions = true)]
        public static int StringLength(object memoryValue)
        {
            if (memoryValue == null)
            {
                return 0;
            }

            // ArrayReference is tested before IArray, so a reference is measured at its own
            // indices.
            if (memoryValue is ArrayReference arrayReference)
            {
                return arrayReference.Original.GetStringLength(arrayReference.Indices);
            }

            if (memoryValue is IArray array)
            {
                return array.GetStringLength();
            }

            if (memoryValue is string stringValue)
            {
                return stringValue.Length;
            }

            if (memoryValue is char)
            {
                return 1;
            }

            if (memoryValue is IIndexedMemoryValue indexedMemory)
            {
                return indexedMemory.Array.GetStringLength(indexedMemory.Indices);
            }

            // An uninitialized variable counts as an empty string; every other memory error falls
            // through and throws.
            if (memoryValue is MemoryException memoryException)
            {
                if (memoryException.ErrorType == ErrorType.VariableNotInitialized)
                {
                    return 0;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an <see cref="Axis" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOAXIS")]
        public static bool StringToAxis(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                // Only spaces are trimmed before parsing; a null string passes through and makes
                // CreateStruct fail, which the catch turns into false.
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                Axis axis = CreateStruct<Axis>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (axis != null)
                {
                    // The components are copied into the existing structure so that references
                    // already held to the variable see the new values.
                    Axis memoryAxis = value.GetValue<Axis>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryAxis.A1 = axis.A1;
                    memoryAxis.A2 = axis.A2;
                    memoryAxis.A3 = axis.A3;
                    memoryAxis.A4 = axis.A4;
                    memoryAxis.A5 = axis.A5;
                    memoryAxis.A6 = axis.A6;

                    // returns true if any component is initialized.
                    return memoryAxis.Any(x => memoryAxis.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an bool.
        /// </summary>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOBOOL")]
        public static bool StringToBool(object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array);

                if (bool.TryParse(input, out var result))
                {
                    // Uses .NET bool parsing, so only "true" or "false" in any case are accepted;
                    // the value is written without a requester.
                    value.SetValue(result, null);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an <see cref="E3Axis" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOE3AXIS")]
        public static bool StringToE3Axis(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                E3Axis e3Axis = CreateStruct<E3Axis>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (e3Axis != null)
                {
                    E3Axis memoryAxis = value.GetValue<E3Axis>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryAxis.A1 = e3Axis.A1;
                    memoryAxis.A2 = e3Axis.A2;
                    memoryAxis.A3 = e3Axis.A3;
                    memoryAxis.A4 = e3Axis.A4;
                    memoryAxis.A5 = e3Axis.A5;
                    memoryAxis.A6 = e3Axis.A6;

                    memoryAxis.E1 = e3Axis.E1;
                    memoryAxis.E2 = e3Axis.E2;
                    memoryAxis.E3 = e3Axis.E3;

                    // returns true if any component is initialized.
                    return memoryAxis.Any(x => memoryAxis.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an <see cref="E3Pos" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOE3POS")]
        public static bool StringToE3Pos(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                E3Pos e3Axis = CreateStruct<E3Pos>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (e3Axis != null)
                {
                    E3Pos memoryPosition = value.GetValue<E3Pos>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryPosition.X = e3Axis.X;
                    memoryPosition.Y = e3Axis.Y;
                    memoryPosition.Z = e3Axis.Z;
                    memoryPosition.A = e3Axis.A;
                    memoryPosition.B = e3Axis.B;
                    memoryPosition.C = e3Axis.C;
                    memoryPosition.S = e3Axis.S;
                    memoryPosition.T = e3Axis.T;
                    memoryPosition.E1 = e3Axis.E1;
                    memoryPosition.E2 = e3Axis.E2;
                    memoryPosition.E3 = e3Axis.E3;

                    // returns true if any component is initialized.
                    return memoryPosition.Any(x => memoryPosition.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an <see cref="E6Axis" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOE6AXIS")]
        public static bool StringToE6Axis(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                E6Axis e6Axis = CreateStruct<E6Axis>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (e6Axis != null)
                {
                    E6Axis memoryAxis = value.GetValue<E6Axis>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryAxis.A1 = e6Axis.A1;
                    memoryAxis.A2 = e6Axis.A2;
                    memoryAxis.A3 = e6Axis.A3;
                    memoryAxis.A4 = e6Axis.A4;
                    memoryAxis.A5 = e6Axis.A5;
                    memoryAxis.A6 = e6Axis.A6;

                    memoryAxis.E1 = e6Axis.E1;
                    memoryAxis.E2 = e6Axis.E2;
                    memoryAxis.E3 = e6Axis.E3;

                    memoryAxis.E4 = e6Axis.E4;
                    memoryAxis.E5 = e6Axis.E5;
                    memoryAxis.E6 = e6Axis.E6;

                    // returns true if any component is initialized.
                    return memoryAxis.Any(x => memoryAxis.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an <see cref="E6Pos" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOE6POS")]
        public static bool StringToE6Pos(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                E6Pos e3Pos = CreateStruct<E6Pos>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (e3Pos != null)
                {
                    E6Pos memoryPosition = value.GetValue<E6Pos>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryPosition.X = e3Pos.X;
                    memoryPosition.Y = e3Pos.Y;
                    memoryPosition.Z = e3Pos.Z;
                    memoryPosition.A = e3Pos.A;
                    memoryPosition.B = e3Pos.B;
                    memoryPosition.C = e3Pos.C;
                    memoryPosition.S = e3Pos.S;
                    memoryPosition.T = e3Pos.T;
                    memoryPosition.E1 = e3Pos.E1;
                    memoryPosition.E2 = e3Pos.E2;
                    memoryPosition.E3 = e3Pos.E3;
                    memoryPosition.E4 = e3Pos.E4;
                    memoryPosition.E5 = e3Pos.E5;
                    memoryPosition.E6 = e3Pos.E6;

                    // returns true if any component is initialized.
                    return memoryPosition.Any(x => memoryPosition.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into a <see cref="Frame" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOFRAME")]
        public static bool StringToFrame(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                Frame frame = CreateStruct<Frame>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (frame != null)
                {
                    Frame memoryFrame = value.GetValue<Frame>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryFrame.X = frame.X;
                    memoryFrame.Y = frame.Y;
                    memoryFrame.Z = frame.Z;
                    memoryFrame.A = frame.A;
                    memoryFrame.B = frame.B;
                    memoryFrame.C = frame.C;

                    // returns true if any component is initialized.
                    return memoryFrame.Any(x => memoryFrame.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an int.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The destination.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOINT")]
        public static bool StringToInt(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                // All whitespace is trimmed here, unlike the struct conversions, which trim only
                // spaces.
                string input = GetStringValueFromParameter(array)?.Trim();

                // A value in quotes is taken as a based literal: a leading B means binary and a
                // leading H means hexadecimal, e.g. 'H1F' becomes 31 and 'B101' becomes 5.
                if (input != null && input.StartsWith("'"))
                {
                    input = input.Trim('\'');

                    if (input.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Trim also strips a trailing B or b, so the last digit of a hexadecimal
                        // value ending in B would be lost; it is not used on the H path.
                        input = input.Trim('B', 'b');
                        value.SetValue(Convert.ToInt32(input, 2), context.Requester);
                        return true;
                    }
                    else if (input.StartsWith("H", StringComparison.InvariantCultureIgnoreCase))
                    {
                        input = input.Trim('H', 'h');
                        value.SetValue(Convert.ToInt32(input, 16), context.Requester);
                        return true;
                    }

                    // Any other quoted prefix fails.
                    return false;
                }

                if (int.TryParse(input, out int result))
                {
                    value.SetValue(result, context.Requester);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into a <see cref="Pos" />.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOPOS")]
        public static bool StringToPos(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');

                Pos position = CreateStruct<Pos>(input, context.Interpreter.CallStack.CurrentFunction.MemoryScope);
                if (position != null)
                {
                    Pos memoryPosition = value.GetValue<Pos>(context.Requester);

                    // Replaces the values of the memory value instead of the memory value itself.
                    memoryPosition.X = position.X;
                    memoryPosition.Y = position.Y;
                    memoryPosition.Z = position.Z;
                    memoryPosition.A = position.A;
                    memoryPosition.B = position.B;
                    memoryPosition.C = position.C;
                    memoryPosition.S = position.S;
                    memoryPosition.T = position.T;

                    // returns true if any component is initialized.
                    return memoryPosition.Any(x => memoryPosition.IsComponentInitialized(x.Key));
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an real value in <paramref name="value"/>.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOREAL")]
        public static bool StringToReal(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim();

                // Parses with the invariant culture, so the decimal separator is always a point,
                // whatever the machine locale.
                if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                {
                    value.SetValue(result, context.Requester);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Converts the passed string value in <paramref name="array" /> into an string value in <paramref name="value"/>.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The source array.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the conversion was successful. False if the conversion failed.</returns>
        [SystemCall("STRTOSTRING")]
        public static bool StringToString(IInvocationContext context, object array, IMemoryValue value)
        {
            if (array == null)
            {
                throw new MissingParameterException("STRVAR");
            }

            if (value == null)
            {
                throw new MissingParameterException("RETVAL");
            }

            try
            {
                string input = GetStringValueFromParameter(array)?.Trim(' ');
                // After trimming spaces, enclosing double or single quotes are stripped, so
                // "'abc'" is stored as abc.
                input = input?.Trim('"', '\'');

                value.SetValue(input, context.Requester);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Writes to an array.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="array">The array where the string is written into.</param>
        /// <param name="state">The state variable. This will be ignored.</param>
        /// <param name="offsetValue">The offset where to start writing. The offset will be incremented.</param>
        /// <param name="formatArray">The format array.</param>
        /// <param name="variables">The variables to format.</param>
        [SystemCall("SWRITE", typeof(SwriteSignatureInfoProvider))]
        public static void StringWrite(IInvocationContext context, IMemoryValue array, IMemoryValue state, IMemoryValue offsetValue, IArray formatArray, params object[] variables)
        {
            string value = GetStringValueFromParameter(array);
            // The offset is the number of existing characters to keep; the formatted text replaces
            // everything after it.
            int offset = offsetValue.GetValue<int>(context.Requester);

            string formattedString = Tools.sprintf(formatArray.GetStringValue(), variables);

            // Throws when the offset is larger than the current string length; the text before the
            // offset is kept unchanged.
            string result = value.Substring(0, offset);

            // The offset is increased by the length of the text written.
            offsetValue.SetValue(offset + formattedString.Length, context.Requester);

            array.SetValue(result + formattedString, context.Requester);
        }

        private static T CreateStruct<T>(string aggregateString, IMemoryScope scope)
            where T : IStructure, new()
        {
            IKrlAggregate aggregate;

            // Parses the text as a script expression; anything that is not an aggregate yields
            // null for these class types.
            if (Statements.FromString<Expression>(aggregateString).TryGetAggregate(out aggregate))
            {
                Structure structure = aggregate.CreateType<Structure>(scope);

                return structure.ConvertTo<T>();
            }

            return default;
        }

        private static string GetStringValueFromParameter(object value)
        {
            // ArrayReference is tested before IArray, so a reference is read at its own indices,
            // not as the whole array.
            if (value is ArrayReference arrayAdapter)
            {
                return arrayAdapter.GetValue<string>();
            }

            if (value is IArray array)
            {
                return array.GetValue<string>();
            }

            if (value is string stringValue)
            {
                return stringValue;
            }

            if (value is char)
            {
                return value.ToString();
            }

            if (value is IIndexedMemoryValue indexedMemoryValue)
            {
                return indexedMemoryValue.Array.GetStringValue(indexedMemoryValue.Indices);
            }

            // A null value also reaches this line and fails on GetType with a
            // NullReferenceException, not NotSupportedException.
            throw new NotSupportedException($"The type {value.GetType().Name}");
        }
    }
}
