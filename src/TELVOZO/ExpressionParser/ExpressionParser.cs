/*
 * Parses formula text into a tree of IValue nodes by recursive descent, with one method per
 * precedence level. ParseSum calls ParseProduct, which calls ParseUnary, which calls ParseAtom,
 * and ParseAtom calls back into ParseSum inside parentheses. All of them share the cursor m_Pos
 * over m_Text and look ahead only through Peek, which also skips white space. Names are registered
 * in m_Expression while parsing, so it must exist before parsing starts. Because the cursor and
 * the target live in fields, one instance parses one text at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TELVOZO.ExpressionParser
{
    /// <summary>
    /// Parses formula text into the nodes of NodeOperators.cs. It knows numbers (2, 0.5), names
    /// ($lv, atk_2: letters, digits, '_' and '$'), + - * / ^ with the usual precedence (^ binds
    /// tightest and to the right, so -2^2 is -4), unary minus, parentheses and the functions of
    /// Functions called as name(a, b). Bad text throws a FormatException.
    /// </summary>
    public class ExpressionParser
    {
        /// <summary>
        /// A name is treated as a function only when '(' follows it, and the lookup is
        /// case-sensitive: "ABS(x)" throws, while a bare "abs" parses as a parameter.
        /// </summary>
        public static readonly Dictionary<string, Func<double[], double>> Functions = new Dictionary<string, Func<double[], double>>
        {
            { "abs", p => Math.Abs(p[0]) },
            { "floor", p => Math.Floor(p[0]) },
            { "ceil", p => Math.Ceiling(p[0]) },
            { "round", p => Math.Round(p[0]) },
            { "sqrt", p => Math.Sqrt(p[0]) },
            { "pow", p => Math.Pow(p[0], p[1]) },
            { "min", p => p.Min() },
            { "max", p => p.Max() },
        };

        private string m_Text;
        private int m_Pos;
        private Expression m_Expression;

        public Expression EvaluateExpression(string text)
        {
            // Resetting all three fields lets one instance be reused, and each call returns a new
            // Expression with its own parameters.
            m_Text = text;
            m_Pos = 0;
            m_Expression = new Expression();
            m_Expression.ExpressionTree = ParseSum();
            // Text left over after a full sum is an error. "2 3" and "2x" both parse 2, then stop
            // at the leftover character.
            if (Peek() != '\0')
                throw Error();
            return m_Expression;
        }

        private IValue ParseSum()
        {
            var terms = new List<IValue> { ParseProduct() };
            for (char c = Peek(); c == '+' || c == '-'; c = Peek())
            {
                m_Pos++;
                IValue term = ParseProduct();
                // Minus is folded into the term, so "a - b - c" becomes Sum(a, -b, -c) rather than
                // nested pairs.
                terms.Add(c == '+' ? term : new OperationNegate(term));
            }
            return terms.Count == 1 ? terms[0] : new OperationSum(terms.ToArray());
        }

        private IValue ParseProduct()
        {
            var factors = new List<IValue> { ParseUnary() };
            for (char c = Peek(); c == '*' || c == '/'; c = Peek())
            {
                m_Pos++;
                IValue factor = ParseUnary();
                // Division likewise becomes a reciprocal factor: "8 / 2 / 2" is Product(8, 1/2,
                // 1/2), which is 2.
                factors.Add(c == '*' ? factor : new OperationReciprocal(factor));
            }
            return factors.Count == 1 ? factors[0] : new OperationProduct(factors.ToArray());
        }

        private IValue ParseUnary()
        {
            if (Peek() == '-')
            {
                m_Pos++;
                // The recursion lets "--2" parse as 2 and keeps the minus outside any power.
                return new OperationNegate(ParseUnary());
            }
            if (Peek() == '+')
                m_Pos++;
            IValue value = ParseAtom();
            if (Peek() != '^')
                return value;
            m_Pos++;
            // The exponent is parsed by ParseUnary again, which makes ^ right-associative and
            // allows a signed exponent: "2^3^2" is 2^9 = 512, and "2^-1" is 0.5.
            return new OperationPower(value, ParseUnary());
        }

        /// <summary>
        /// A parenthesised list "(a, b)" is a MultiParameterList: a function takes its items as
        /// arguments, anywhere else it counts as its first item.
        /// </summary>
        private IValue ParseAtom()
        {
            char c = Peek();
            if (c == '(')
            {
                m_Pos++;
                var items = new List<IValue> { ParseSum() };
                while (Peek() == ',')
                {
                    m_Pos++;
                    items.Add(ParseSum());
                }
                if (Peek() != ')')
                    throw Error();
                m_Pos++;
                return items.Count == 1 ? items[0] : new MultiParameterList(items.ToArray());
            }
            int start = m_Pos;
            if (char.IsDigit(c) || c == '.')
            {
                // Only digits and dots are scanned, so "1.2.3" reaches TryParse whole and throws.
                // An exponent such as "2e5" stops at 'e' and then fails at the caller's next
                // check.
                while (m_Pos < m_Text.Length && (char.IsDigit(m_Text[m_Pos]) || m_Text[m_Pos] == '.'))
                    m_Pos++;
                double number;
                if (!double.TryParse(m_Text.Substring(start, m_Pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    throw Error();
                return new Number(number);
            }
            // A name cannot start with a digit, because digits took the number branch above. Empty
            // text also ends here with nothing scanned and throws.
            while (m_Pos < m_Text.Length && (char.IsLetterOrDigit(m_Text[m_Pos]) || m_Text[m_Pos] == '_' || m_Text[m_Pos] == '$'))
                m_Pos++;
            if (m_Pos == start)
                throw Error();
            string name = m_Text.Substring(start, m_Pos - start);
            if (Peek() == '(')
            {
                Func<double[], double> function;
                if (!Functions.TryGetValue(name, out function))
                    throw Error();
                // The '(' is still unread, so ParseAtom returns a bare value for one argument or a
                // MultiParameterList for several. Either way it becomes the argument array.
                IValue arguments = ParseAtom();
                var list = arguments as MultiParameterList;
                return new CustomFunction(name, function, list != null ? list.Parameters : new[] { arguments });
            }
            Parameter parameter;
            // Reusing the stored Parameter means every occurrence of a name shares one node, so
            // setting its Value once affects each use.
            if (!m_Expression.Parameters.TryGetValue(name, out parameter))
            {
                parameter = new Parameter(name);
                m_Expression.Parameters[name] = parameter;
            }
            return parameter;
        }

        /// <summary>
        /// The next character that is not white space, or '\0' at the end.
        /// </summary>
        private char Peek()
        {
            // Peek advances m_Pos past white space, so the m_Pos++ that follows consumes exactly
            // the character it returned.
            while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
                m_Pos++;
            return m_Pos < m_Text.Length ? m_Text[m_Pos] : '\0';
        }

        private FormatException Error()
        {
            return new FormatException(string.Format("Bad formula at {0}: {1}", m_Pos, m_Text));
        }
    }
}
