// Stands in for the DevExpress component CriteriaOperator (DevExpress.Data.Filtering), written on plain .NET.
// It understands ||, &&, parentheses, [Property] == number and ? (the next parameter, a bool).
using System;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    public class CriteriaOperator
    {
        private readonly Func<object, bool> predicate;

        private CriteriaOperator(Func<object, bool> predicate)
        {
            this.predicate = predicate;
        }

        /// <summary>
        /// DevExpress's Parse builds a tree of criteria operators and also understands =, other
        /// comparisons, the And/Or keywords and string values; this stub compiles straight to a
        /// predicate.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return new CriteriaOperator(new Parser(criteria, parameters).Parse());
        }

        /// <summary>
        /// True when the row meets the criteria
        /// </summary>
        public bool Fit(object row)
        {
            return predicate(row);
        }

        private class Parser
        {
            private readonly string text;
            private readonly object[] parameters;
            private int position;
            private int parameterIndex;

            public Parser(string text, object[] parameters)
            {
                this.text = text;
                this.parameters = parameters;
            }

            public Func<object, bool> Parse()
            {
                Func<object, bool> result = ParseOr();
                SkipSpaces();
                // Syntax errors raise FormatException here, where DevExpress raises its
                // CriteriaParserException.
                if (position != text.Length)
                    throw new FormatException($"Unexpected text at {position} in: {text}");
                return result;
            }

            private Func<object, bool> ParseOr()
            {
                Func<object, bool> left = ParseAnd();
                while (Skip("||"))
                {
                    Func<object, bool> first = left, second = ParseAnd();
                    left = row => first(row) || second(row);
                }
                return left;
            }

            private Func<object, bool> ParseAnd()
            {
                Func<object, bool> left = ParsePrimary();
                while (Skip("&&"))
                {
                    Func<object, bool> first = left, second = ParsePrimary();
                    left = row => first(row) && second(row);
                }
                return left;
            }

            private Func<object, bool> ParsePrimary()
            {
                if (Skip("("))
                {
                    Func<object, bool> inner = ParseOr();
                    Expect(")");
                    return inner;
                }

                if (Skip("?"))
                {
                    // A parameter other than the bool true counts as false here, whereas
                    // DevExpress keeps the parameter as an operand of any type.
                    bool value = parameters[parameterIndex++] is true;
                    return row => value;
                }

                Expect("[");
                int end = text.IndexOf(']', position);
                string property = text.Substring(position, end - position);
                position = end + 1;
                Expect("==");
                SkipSpaces();
                int start = position;
                while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '-' || text[position] == '.'))
                    position++;
                double number = double.Parse(text.Substring(start, position - start), CultureInfo.InvariantCulture);

                return row =>
                {
                    object value = row?.GetType().GetProperty(property)?.GetValue(row);
                    return value != null && Convert.ToDouble(value, CultureInfo.InvariantCulture) == number;
                };
            }

            private bool Skip(string token)
            {
                SkipSpaces();
                if (string.CompareOrdinal(text, position, token, 0, token.Length) != 0)
                    return false;
                position += token.Length;
                return true;
            }

            private void Expect(string token)
            {
                if (!Skip(token))
                    throw new FormatException($"'{token}' expected at {position} in: {text}");
            }

            private void SkipSpaces()
            {
                while (position < text.Length && char.IsWhiteSpace(text[position]))
                    position++;
            }
        }
    }
}
