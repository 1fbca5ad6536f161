/*
 * Evaluates an arithmetic string with a recursive-descent parser that reads the text once, left to
 * right, through one shared Position. Each method handles one precedence level: ParseSum calls
 * ParseProduct, which calls ParsePower, then ParseUnary, then ParseAtom, and a parenthesis starts
 * again at ParseSum. Blanks are skipped before every operator and operand, so spacing is free.
 * Malformed text, an unknown name or leftover characters raise EvaluatorException, as the whole
 * string must be consumed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Landalia.MachineConfig.Tools.Evaluator
{
    /// <summary>
    /// Evaluates arithmetic expressions (+ - * / ^, parentheses, sign) over numbers, variables ("x")
    /// and parameters ("name.key", looked up as parameters[name][key]).
    /// </summary>
    public static class DynamicEvaluator
    {
        public static double GetValueFromExpression(string expression, IDictionary<string, double> variables, IDictionary<string, Dictionary<string, double>> parameters)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                // Checked before parsing so the message names the real problem; otherwise
                // ParseAtom would report an unexpected character at position 0.
                throw new EvaluatorException("The expression is empty.");
            }

            var parser = new Parser(expression, variables, parameters);
            double value = parser.ParseSum();
            parser.SkipBlanks();
            // Leftover text means parsing stopped early: in "2 3" the 2 is evaluated, nothing
            // takes the '3', and it is reported here at position 2 rather than ignored.
            if (!parser.AtEnd)
            {
                throw new EvaluatorException($"Unexpected character at position {parser.Position} in '{expression}'.");
            }

            return value;
        }

        private sealed class Parser
        {
            private readonly string text;
            private readonly IDictionary<string, double> variables;
            private readonly IDictionary<string, Dictionary<string, double>> parameters;

            public Parser(string text, IDictionary<string, double> variables, IDictionary<string, Dictionary<string, double>> parameters)
            {
                this.text = text;
                this.variables = variables;
                this.parameters = parameters;
            }

            /// <summary>
            /// Index of the next unread character; it only moves forward and is shared by every
            /// parse level.
            /// </summary>
            public int Position { get; private set; }

            public bool AtEnd => this.Position >= this.text.Length;

            public void SkipBlanks()
            {
                while (!this.AtEnd && char.IsWhiteSpace(this.text[this.Position]))
                {
                    this.Position++;
                }
            }

            /// <summary>
            /// Looping instead of recursing makes + and - left-associative: "8 - 3 - 2" is (8 - 3)
            /// - 2 = 3.
            /// </summary>
            public double ParseSum()
            {
                double value = this.ParseProduct();
                while (this.TryTake('+', '-', out char op))
                {
                    double right = this.ParseProduct();
                    value = op == '+' ? value + right : value - right;
                }

                return value;
            }

            private double ParseProduct()
            {
                double value = this.ParsePower();
                while (this.TryTake('*', '/', out char op))
                {
                    double right = this.ParsePower();
                    // Division by zero does not throw; double arithmetic yields infinity or NaN.
                    value = op == '*' ? value * right : value / right;
                }

                return value;
            }

            private double ParsePower()
            {
                double value = this.ParseUnary();
                // Recursing on the right makes ^ right-associative: "2^3^2" is 2^(3^2) = 512, not
                // 64. Because signs are taken in ParseUnary below this level, "-2^2" is (-2)^2 =
                // 4.
                return this.TryTake('^', '^', out _) ? Math.Pow(value, this.ParsePower()) : value;
            }

            private double ParseUnary()
            {
                // Signs may repeat, e.g. "--3" is 3.
                if (this.TryTake('+', '-', out char sign))
                {
                    double operand = this.ParseUnary();
                    return sign == '-' ? -operand : operand;
                }

                return this.ParseAtom();
            }

            private double ParseAtom()
            {
                this.SkipBlanks();
                if (this.TryTake('(', '(', out _))
                {
                    double value = this.ParseSum();
                    if (!this.TryTake(')', ')', out _))
                    {
                        throw new EvaluatorException($"Missing ')' in '{this.text}'.");
                    }

                    return value;
                }

                int start = this.Position;
                // A number starts with a digit or '.', and a name cannot: in "2x" the number 2 is
                // read and the 'x' is then reported as leftover.
                if (!this.AtEnd && (char.IsDigit(this.text[start]) || this.text[start] == '.'))
                {
                    // Takes digits, dots, E and a sign directly after E, so "1.5e-3" is one token;
                    // the scan accepts any mix of these, and double.TryParse then decides whether
                    // the token is a number.
                    while (!this.AtEnd && (char.IsDigit(this.text[this.Position]) || this.text[this.Position] == '.'
                        || char.ToUpperInvariant(this.text[this.Position]) == 'E'
                        || ((this.text[this.Position] == '-' || this.text[this.Position] == '+') && char.ToUpperInvariant(this.text[this.Position - 1]) == 'E')))
                    {
                        this.Position++;
                    }

                    string number = this.text.Substring(start, this.Position - start);
                    if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    {
                        throw new EvaluatorException($"'{number}' is not a number.");
                    }

                    return value;
                }

                // Names take letters, digits, '_' and '.', so "motor.gear" is one token that
                // Lookup splits later.
                while (!this.AtEnd && (char.IsLetterOrDigit(this.text[this.Position]) || this.text[this.Position] == '_' || this.text[this.Position] == '.'))
                {
                    this.Position++;
                }

                string name = this.text.Substring(start, this.Position - start);
                if (name.Length == 0)
                {
                    // Reached for any character no rule accepts, e.g. "3 +" ends here at position
                    // 3 and "*3" at position 0.
                    throw new EvaluatorException($"Unexpected character at position {start} in '{this.text}'.");
                }

                return this.Lookup(name);
            }

            private double Lookup(string name)
            {
                // Variables are tried first, so a variable named "a.b" hides key b of parameter a.
                if (this.variables != null && this.variables.TryGetValue(name, out double value))
                {
                    return value;
                }

                // Splits at the first dot only: "motor.gear.ratio" looks up
                // parameters["motor"]["gear.ratio"].
                int dot = name.IndexOf('.');
                if (dot > 0 && this.parameters != null && this.parameters.TryGetValue(name.Substring(0, dot), out var values)
                    && values.TryGetValue(name.Substring(dot + 1), out value))
                {
                    return value;
                }

                throw new EvaluatorException($"'{name}' is neither a variable nor a parameter.");
            }

            /// <summary>
            /// Skips blanks, then consumes one character if it equals either argument; passing the
            /// same character twice tests for just that one. At the end of the text taken is '\0'.
            /// </summary>
            private bool TryTake(char first, char second, out char taken)
            {
                this.SkipBlanks();
                taken = this.AtEnd ? '\0' : this.text[this.Position];
                if (!this.AtEnd && (taken == first || taken == second))
                {
                    this.Position++;
                    return true;
                }

                return false;
            }
        }
    }
}
