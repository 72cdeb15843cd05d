// Stand-in for the expression library's writer: an expression tree back to text, and the
// escaping of quoted strings.
using System;
using System.Globalization;
using System.Linq;

namespace LANNOLOR.Math.Expression
{
    public static class Serializer
    {
        /// <summary>
        /// The node written as text that parses back to the same tree: strings quoted, numbers
        /// in invariant culture, parentheses only where the binding needs them.
        /// </summary>
        public static string ToString(ITypedExpression expression)
        {
            switch (expression)
            {
                case Constant<string> text:
                    return "'" + EscapeString(text.Value) + "'";
                case Constant<double> number:
                    return number.Value.ToString("R", CultureInfo.InvariantCulture);
                case Variable variable:
                    return variable.Name;
                case IFunction function:
                    return function.Name + "(" + string.Join(", ", function.Arguments.Select(ToString)) + ")";
                case UnaryMinus minus:
                    return "-" + Operand(minus.Operand, Precedence(minus), true);
                case IBinaryOperator binary:
                    int precedence = Precedence(binary);
                    return Operand(binary.Left, precedence, false) + " " + OperatorText(binary.Operator) + " " + Operand(binary.Right, precedence, true);
                default:
                    throw new ArgumentException("Unknown expression node " + expression?.GetType().Name);
            }
        }

        /// <summary>
        /// The text with each quote doubled, for use between quotes.
        /// </summary>
        public static string EscapeString(string text)
        {
            return text?.Replace("'", "''");
        }

        /// <summary>
        /// The text with each doubled quote made single again.
        /// </summary>
        public static string UnescapeString(string text)
        {
            return text?.Replace("''", "'");
        }

        /// <summary>
        /// An operand in parentheses when it binds looser than its operator, or as loose on the
        /// right (operators group from the left).
        /// </summary>
        private static string Operand(ITypedExpression operand, int parentPrecedence, bool isRight)
        {
            int precedence = Precedence(operand);
            string text = ToString(operand);
            return precedence < parentPrecedence || (isRight && precedence == parentPrecedence) ? "(" + text + ")" : text;
        }

        private static int Precedence(ITypedExpression expression)
        {
            var binary = expression as IBinaryOperator;
            if (binary == null)
                return expression is UnaryMinus || (expression is Constant<double> number && number.Value < 0) ? 6 : 7;
            switch (binary.Operator)
            {
                case BinaryOperatorType.Or:
                    return 1;
                case BinaryOperatorType.And:
                    return 2;
                case BinaryOperatorType.Add:
                case BinaryOperatorType.Subtract:
                    return 4;
                case BinaryOperatorType.Multiply:
                case BinaryOperatorType.Divide:
                    return 5;
                default:
                    return 3;
            }
        }

        private static string OperatorText(BinaryOperatorType op)
        {
            switch (op)
            {
                case BinaryOperatorType.Add:
                    return "+";
                case BinaryOperatorType.Subtract:
                    return "-";
                case BinaryOperatorType.Multiply:
                    return "*";
                case BinaryOperatorType.Divide:
                    return "/";
                case BinaryOperatorType.Less:
                    return "<";
                case BinaryOperatorType.LessOrEqual:
                    return "<=";
                case BinaryOperatorType.Greater:
                    return ">";
                case BinaryOperatorType.GreaterOrEqual:
                    return ">=";
                case BinaryOperatorType.Equal:
                    return "==";
                case BinaryOperatorType.NotEqual:
                    return "!=";
                case BinaryOperatorType.And:
                    return "and";
                default:
                    return "or";
            }
        }
    }
}
