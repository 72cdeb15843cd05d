// Stand-in for the expression library's parser: reads numbers, quoted strings, names, function
// calls, unary minus, + - * /, comparisons, and/or and parentheses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LANNOLOR.Math.Expression
{
    /// <summary>
    /// A recursive-descent parser. From loosest to tightest binding: or, and, comparisons,
    /// + -, * /, unary minus; binary operators group from the left.
    /// </summary>
    internal class Parser
    {
        private enum TokenKind
        {
            Number,
            String,
            Name,
            Symbol,
            End
        }

        private class Token
        {
            public TokenKind Kind;
            public string Text;
            public int Position;
        }

        private static readonly string[] Symbols = { "<=", ">=", "==", "!=", "<>", "&&", "||", "<", ">", "=", "+", "-", "*", "/", "(", ")", "," };

        private readonly string _text;
        private readonly List<Token> _tokens;
        private int _index;

        public Parser(string text)
        {
            _text = text ?? string.Empty;
            _tokens = Tokenize(_text);
        }

        public ITypedExpression Parse()
        {
            ITypedExpression expression = ParseOr();
            if (Current.Kind != TokenKind.End)
                throw Error("Unexpected '" + Current.Text + "'");
            return expression;
        }

        private Token Current
        {
            get { return _tokens[_index]; }
        }

        private bool IsSymbol(string symbol)
        {
            return Current.Kind == TokenKind.Symbol && Current.Text == symbol;
        }

        private bool IsKeyword(string keyword)
        {
            return Current.Kind == TokenKind.Name && string.Equals(Current.Text, keyword, StringComparison.OrdinalIgnoreCase);
        }

        private FormatException Error(string message)
        {
            return new FormatException(string.Format("{0} at position {1} of expression \"{2}\"", message, Current.Position + 1, _text));
        }

        private ITypedExpression ParseOr()
        {
            ITypedExpression left = ParseAnd();
            while (IsKeyword("or") || IsSymbol("||"))
            {
                _index++;
                left = new BinaryOperator(BinaryOperatorType.Or, left, ParseAnd());
            }
            return left;
        }

        private ITypedExpression ParseAnd()
        {
            ITypedExpression left = ParseComparison();
            while (IsKeyword("and") || IsSymbol("&&"))
            {
                _index++;
                left = new BinaryOperator(BinaryOperatorType.And, left, ParseComparison());
            }
            return left;
        }

        private ITypedExpression ParseComparison()
        {
            ITypedExpression left = ParseAdditive();
            while (true)
            {
                BinaryOperatorType op;
                if (IsSymbol("<"))
                    op = BinaryOperatorType.Less;
                else if (IsSymbol("<="))
                    op = BinaryOperatorType.LessOrEqual;
                else if (IsSymbol(">"))
                    op = BinaryOperatorType.Greater;
                else if (IsSymbol(">="))
                    op = BinaryOperatorType.GreaterOrEqual;
                else if (IsSymbol("==") || IsSymbol("="))
                    op = BinaryOperatorType.Equal;
                else if (IsSymbol("!=") || IsSymbol("<>"))
                    op = BinaryOperatorType.NotEqual;
                else
                    return left;
                _index++;
                left = new BinaryOperator(op, left, ParseAdditive());
            }
        }

        private ITypedExpression ParseAdditive()
        {
            ITypedExpression left = ParseMultiplicative();
            while (IsSymbol("+") || IsSymbol("-"))
            {
                BinaryOperatorType op = Current.Text == "+" ? BinaryOperatorType.Add : BinaryOperatorType.Subtract;
                _index++;
                left = new BinaryOperator(op, left, ParseMultiplicative());
            }
            return left;
        }

        private ITypedExpression ParseMultiplicative()
        {
            ITypedExpression left = ParseUnary();
            while (IsSymbol("*") || IsSymbol("/"))
            {
                BinaryOperatorType op = Current.Text == "*" ? BinaryOperatorType.Multiply : BinaryOperatorType.Divide;
                _index++;
                left = new BinaryOperator(op, left, ParseUnary());
            }
            return left;
        }

        /// <summary>
        /// A minus before a number gives a negative constant.
        /// </summary>
        private ITypedExpression ParseUnary()
        {
            if (!IsSymbol("-"))
                return ParsePrimary();
            _index++;
            ITypedExpression operand = ParseUnary();
            var number = operand as Constant<double>;
            return number != null ? new Constant<double>(-number.Value) : new UnaryMinus(operand);
        }

        private ITypedExpression ParsePrimary()
        {
            Token token = Current;
            switch (token.Kind)
            {
                case TokenKind.Number:
                    _index++;
                    return new Constant<double>(double.Parse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture));
                case TokenKind.String:
                    _index++;
                    return new Constant<string>(token.Text);
                case TokenKind.Name:
                    _index++;
                    if (!IsSymbol("("))
                        return new Variable(token.Text);
                    _index++;
                    var arguments = new List<ITypedExpression>();
                    if (!IsSymbol(")"))
                    {
                        arguments.Add(ParseOr());
                        while (IsSymbol(","))
                        {
                            _index++;
                            arguments.Add(ParseOr());
                        }
                    }
                    Expect(")");
                    return new Function(token.Text, arguments);
                case TokenKind.Symbol when token.Text == "(":
                    _index++;
                    ITypedExpression inner = ParseOr();
                    Expect(")");
                    return inner;
                default:
                    throw Error(token.Kind == TokenKind.End ? "Unexpected end" : "Unexpected '" + token.Text + "'");
            }
        }

        private void Expect(string symbol)
        {
            if (!IsSymbol(symbol))
                throw Error("Expected '" + symbol + "'");
            _index++;
        }

        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (true)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                {
                    i++;
                }
                if (i >= text.Length)
                {
                    tokens.Add(new Token { Kind = TokenKind.End, Text = string.Empty, Position = i });
                    return tokens;
                }
                int start = i;
                char c = text[i];
                if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                    {
                        i++;
                    }
                    if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
                    {
                        int exponent = i + 1;
                        if (exponent < text.Length && (text[exponent] == '+' || text[exponent] == '-'))
                            exponent++;
                        if (exponent < text.Length && char.IsDigit(text[exponent]))
                        {
                            i = exponent;
                            while (i < text.Length && char.IsDigit(text[i]))
                            {
                                i++;
                            }
                        }
                    }
                    tokens.Add(new Token { Kind = TokenKind.Number, Text = text.Substring(start, i - start), Position = start });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                    {
                        i++;
                    }
                    tokens.Add(new Token { Kind = TokenKind.Name, Text = text.Substring(start, i - start), Position = start });
                }
                else if (c == '\'')
                {
                    // A quote inside a string is written twice.
                    var value = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= text.Length)
                            throw new FormatException(string.Format("Unterminated string at position {0} of expression \"{1}\"", start + 1, text));
                        if (text[i] == '\'')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '\'')
                            {
                                value.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        value.Append(text[i]);
                        i++;
                    }
                    tokens.Add(new Token { Kind = TokenKind.String, Text = value.ToString(), Position = start });
                }
                else
                {
                    string symbol = Array.Find(Symbols, s => string.CompareOrdinal(text, i, s, 0, s.Length) == 0);
                    if (symbol == null)
                        throw new FormatException(string.Format("Unexpected '{0}' at position {1} of expression \"{2}\"", c, i + 1, text));
                    i += symbol.Length;
                    tokens.Add(new Token { Kind = TokenKind.Symbol, Text = symbol, Position = start });
                }
            }
        }
    }
}
