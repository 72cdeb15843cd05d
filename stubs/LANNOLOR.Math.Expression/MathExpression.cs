// Stand-in for the expression library: an expression parsed from its text into a tree of
// constants, names, function calls and operators.
using System.Collections.Generic;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// A node of an expression tree.
    /// </summary>
    public interface ITypedExpression
    {
    }

    /// <summary>
    /// A function call: its name and arguments.
    /// </summary>
    public interface IFunction : ITypedExpression
    {
        string Name { get; }

        IList<ITypedExpression> Arguments { get; }
    }

    public enum BinaryOperatorType
    {
        Add,
        Subtract,
        Multiply,
        Divide,
        Less,
        LessOrEqual,
        Greater,
        GreaterOrEqual,
        Equal,
        NotEqual,
        And,
        Or
    }

    /// <summary>
    /// An operator with two operands.
    /// </summary>
    public interface IBinaryOperator : ITypedExpression
    {
        BinaryOperatorType Operator { get; }

        ITypedExpression Left { get; }

        ITypedExpression Right { get; }
    }

    /// <summary>
    /// A constant: a number (double) or a quoted string.
    /// </summary>
    public class Constant<T> : ITypedExpression
    {
        public Constant(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    /// <summary>
    /// A name that stands for a value, e.g. a sensor.
    /// </summary>
    public class Variable : ITypedExpression
    {
        public Variable(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Function : IFunction
    {
        public Function(string name, IList<ITypedExpression> arguments)
        {
            Name = name;
            Arguments = arguments;
        }

        public string Name { get; }

        public IList<ITypedExpression> Arguments { get; }
    }

    public class BinaryOperator : IBinaryOperator
    {
        public BinaryOperator(BinaryOperatorType op, ITypedExpression left, ITypedExpression right)
        {
            Operator = op;
            Left = left;
            Right = right;
        }

        public BinaryOperatorType Operator { get; }

        public ITypedExpression Left { get; }

        public ITypedExpression Right { get; }
    }

    /// <summary>
    /// The negative of its operand.
    /// </summary>
    public class UnaryMinus : ITypedExpression
    {
        public UnaryMinus(ITypedExpression operand)
        {
            Operand = operand;
        }

        public ITypedExpression Operand { get; }
    }

    /// <summary>
    /// An expression parsed from its text.
    /// </summary>
    public class MathExpression
    {
        /// <summary>
        /// Parses the text; a syntax error throws a FormatException.
        /// </summary>
        public MathExpression(string expression)
        {
            Evaluator = new Parser(expression).Parse();
        }

        /// <summary>
        /// The root of the expression tree.
        /// </summary>
        public ITypedExpression Evaluator { get; }
    }

    public static class ControlExtensions
    {
        /// <summary>
        /// The expression written as text.
        /// </summary>
        public static string ExpressionString(this MathExpression expression)
        {
            return Serializer.ToString(expression.Evaluator);
        }
    }
}
