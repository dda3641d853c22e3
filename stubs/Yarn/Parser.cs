// Stand-in for Yarn (dialogue engine): tokens and the parser of node bodies and expressions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Yarn
{
	public enum TokenType
	{
		EndOfInput, Number, String, Variable, Identifier, True, False, Null, Operator, LeftParen, RightParen, Comma
	}

	public class Token
	{
		public TokenType type;
		public string value;
		public int lineNumber;
		public int columnNumber;
		public string context;

		public override string ToString()
		{
			return value == null ? type.ToString() : type + ": " + value;
		}
	}

	// Turns a node body into a tree: a "Node" whose children are statements
	// (Line, Option, Jump, Command, Call, Set, If with Clause children, Stop).
	// Expressions are "Value", "Var", "Call" (text = function) and "Op" (text = operator) nodes.
	public class Parser
	{
		public class ParseNode
		{
			public string kind;
			public string text;
			public string target;
			public Value value;
			public ParseNode expr;
			public List<ParseNode> children = new List<ParseNode>();

			public string PrintTree(int indentLevel)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('\t', indentLevel).Append(kind);
				if (text != null)
					sb.Append(' ').Append(text);
				if (target != null)
					sb.Append(" -> ").Append(target);
				if (value != null)
					sb.Append(' ').Append(value.type).Append(' ').Append(value.AsString);
				sb.Append('\n');
				if (expr != null)
					sb.Append(expr.PrintTree(indentLevel + 1));
				foreach (ParseNode child in children)
					sb.Append(child.PrintTree(indentLevel + 1));
				return sb.ToString();
			}
		}

		static readonly Regex callStatement = new Regex(@"^[A-Za-z_][\w.]*\s*\(.*\)$");
		static readonly string[][] binaryLevels =
		{
			new[] { "or" }, new[] { "xor" }, new[] { "and" },
			new[] { "==", "!=", "<", ">", "<=", ">=" }, new[] { "+", "-" }, new[] { "*", "/", "%" }
		};
		static readonly Dictionary<string, string> operatorWords = new Dictionary<string, string>
		{
			{ "and", "and" }, { "or", "or" }, { "not", "not" }, { "xor", "xor" }, { "is", "==" }, { "eq", "==" },
			{ "neq", "!=" }, { "lt", "<" }, { "gt", ">" }, { "lte", "<=" }, { "gte", ">=" },
			{ "&&", "and" }, { "||", "or" }, { "!", "not" }, { "^", "xor" }, { "=", "==" }
		};

		List<Token> tokens;
		int position;

		public static ParseNode ParseNodeBody(string title, string body)
		{
			ParseNode root = new ParseNode { kind = "Node", text = title };
			List<ParseNode> current = root.children;
			Stack<(ParseNode ifNode, List<ParseNode> outer)> open = new Stack<(ParseNode, List<ParseNode>)>();
			string[] lines = (body ?? string.Empty).Split('\n');
			for (int lineNumber = 0; lineNumber < lines.Length; lineNumber++)
			{
				string line = lines[lineNumber].Trim();
				Token here = new Token { lineNumber = lineNumber, context = line };
				while (line.Length > 0 && !line.StartsWith("//"))
				{
					bool isLink = line.StartsWith("[[");
					if (!isLink && !line.StartsWith("<<"))
					{
						// A line starting with "->" stays a plain Line in this stub, while Yarn
						// parses it as a shortcut option.
						current.Add(new ParseNode { kind = "Line", text = line });
						break;
					}
					int end = line.IndexOf(isLink ? "]]" : ">>", 2);
					if (end < 0)
						throw ParseException.Make(here, "Missing " + (isLink ? "]]" : ">>"));
					string inner = line.Substring(2, end - 2).Trim();
					line = line.Substring(end + 2).Trim();
					if (isLink)
					{
						// [[text|Node]] is a reply option, [[Node]] a jump.
						int bar = inner.LastIndexOf('|');
						if (bar < 0)
							current.Add(new ParseNode { kind = "Jump", target = inner });
						else
							current.Add(new ParseNode { kind = "Option", text = inner.Substring(0, bar), target = inner.Substring(bar + 1).Trim() });
						continue;
					}
					string word = Regex.Match(inner, @"^\w*").Value;
					string rest = inner.Substring(word.Length).Trim();
					switch (word)
					{
						case "set":
							Parser p = new Parser(rest, lineNumber);
							Token variable = p.Next();
							Token assign = p.Next();
							if (variable.type != TokenType.Variable)
								throw ParseException.Make(variable, TokenType.Variable);
							if (!(assign.type == TokenType.Identifier && assign.value == "to") && !(assign.type == TokenType.Operator && assign.value == "=="))
								throw ParseException.Make(assign, "Expected 'to' or '='");
							current.Add(new ParseNode { kind = "Set", text = variable.value, expr = p.ParseWholeExpression() });
							break;
						case "if":
							ParseNode ifNode = new ParseNode { kind = "If" };
							current.Add(ifNode);
							open.Push((ifNode, current));
							current = AddClause(ifNode, new Parser(rest, lineNumber).ParseWholeExpression());
							break;
						case "elseif":
						case "else":
							if (open.Count == 0)
								throw ParseException.Make(here, "<<" + word + ">> without <<if>>");
							current = AddClause(open.Peek().ifNode, word == "else" ? null : new Parser(rest, lineNumber).ParseWholeExpression());
							break;
						case "endif":
							if (open.Count == 0)
								throw ParseException.Make(here, "<<endif>> without <<if>>");
							current = open.Pop().outer;
							break;
						case "stop":
							current.Add(new ParseNode { kind = "Stop" });
							break;
						default:
							if (callStatement.IsMatch(inner))
								current.Add(new ParseNode { kind = "Call", text = inner, expr = new Parser(inner, lineNumber).ParseWholeExpression() });
							else
								current.Add(new ParseNode { kind = "Command", text = inner });
							break;
					}
				}
			}
			if (open.Count > 0)
				throw ParseException.Make(new Token { lineNumber = lines.Length - 1 }, "Missing <<endif>>");
			return root;
		}

		static List<ParseNode> AddClause(ParseNode ifNode, ParseNode condition)
		{
			ParseNode clause = new ParseNode { kind = "Clause", expr = condition };
			ifNode.children.Add(clause);
			return clause.children;
		}

		Parser(string text, int lineNumber)
		{
			tokens = Tokenise(text, lineNumber);
		}

		static List<Token> Tokenise(string s, int lineNumber)
		{
			List<Token> list = new List<Token>();
			int i = 0;
			while (true)
			{
				while (i < s.Length && char.IsWhiteSpace(s[i]))
					i++;
				Token t = new Token { lineNumber = lineNumber, columnNumber = i, context = s };
				list.Add(t);
				if (i >= s.Length)
					return list;
				char c = s[i];
				int start = i;
				if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
				{
					while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.'))
						i++;
					t.type = TokenType.Number;
					t.value = s.Substring(start, i - start);
				}
				else if (c == '"')
				{
					StringBuilder sb = new StringBuilder();
					for (i++; i < s.Length && s[i] != '"'; i++)
					{
						if (s[i] == '\\' && i + 1 < s.Length)
							i++;
						sb.Append(s[i]);
					}
					if (i >= s.Length)
						throw ParseException.Make(t, "Unterminated string");
					i++;
					t.type = TokenType.String;
					t.value = sb.ToString();
				}
				else if (c == '$' || c == '_' || char.IsLetter(c))
				{
					for (i++; i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '.'); i++)
					{
					}
					t.value = s.Substring(start, i - start);
					if (c == '$')
						t.type = TokenType.Variable;
					else if (t.value == "true" || t.value == "false")
						t.type = t.value == "true" ? TokenType.True : TokenType.False;
					else if (t.value == "null")
						t.type = TokenType.Null;
					else if (operatorWords.ContainsKey(t.value))
					{
						t.type = TokenType.Operator;
						t.value = operatorWords[t.value];
					}
					else
						t.type = TokenType.Identifier;
				}
				else if (c == '(' || c == ')' || c == ',')
				{
					i++;
					t.type = c == '(' ? TokenType.LeftParen : c == ')' ? TokenType.RightParen : TokenType.Comma;
				}
				else
				{
					string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
					string op = two != null && (two == "==" || two == "!=" || two == "<=" || two == ">=" || two == "&&" || two == "||") ? two : c.ToString();
					if ("=!<>+-*/%^&|".IndexOf(op[0]) < 0 || op == "&" || op == "|")
						throw ParseException.Make(t, "Unexpected character '" + c + "'");
					i += op.Length;
					t.type = TokenType.Operator;
					t.value = operatorWords.ContainsKey(op) ? operatorWords[op] : op;
				}
			}
		}

		Token Next()
		{
			Token t = tokens[position];
			if (t.type != TokenType.EndOfInput)
				position++;
			return t;
		}

		bool Accept(TokenType type)
		{
			if (tokens[position].type != type)
				return false;
			position++;
			return true;
		}

		void Expect(TokenType type)
		{
			if (!Accept(type))
				throw ParseException.Make(tokens[position], type);
		}

		ParseNode ParseWholeExpression()
		{
			ParseNode e = ParseBinary(0);
			Expect(TokenType.EndOfInput);
			return e;
		}

		ParseNode ParseBinary(int level)
		{
			if (level == binaryLevels.Length)
				return ParseUnary();
			ParseNode left = ParseBinary(level + 1);
			while (tokens[position].type == TokenType.Operator && Array.IndexOf(binaryLevels[level], tokens[position].value) >= 0)
			{
				string op = Next().value;
				left = new ParseNode { kind = "Op", text = op, children = { left, ParseBinary(level + 1) } };
			}
			return left;
		}

		ParseNode ParseUnary()
		{
			Token t = tokens[position];
			if (t.type == TokenType.Operator && (t.value == "not" || t.value == "-"))
			{
				position++;
				return new ParseNode { kind = "Op", text = t.value == "-" ? "neg" : "not", children = { ParseUnary() } };
			}
			return ParsePrimary();
		}

		ParseNode ParsePrimary()
		{
			Token t = Next();
			switch (t.type)
			{
				case TokenType.Number:
					return new ParseNode { kind = "Value", value = new Value(float.Parse(t.value, CultureInfo.InvariantCulture)) };
				case TokenType.String:
					return new ParseNode { kind = "Value", value = new Value(t.value) };
				case TokenType.True:
				case TokenType.False:
					return new ParseNode { kind = "Value", value = new Value(t.type == TokenType.True) };
				case TokenType.Null:
					return new ParseNode { kind = "Value", value = Value.NULL };
				case TokenType.Variable:
					return new ParseNode { kind = "Var", text = t.value };
				case TokenType.LeftParen:
					ParseNode inner = ParseBinary(0);
					Expect(TokenType.RightParen);
					return inner;
				case TokenType.Identifier:
					ParseNode call = new ParseNode { kind = "Call", text = t.value };
					Expect(TokenType.LeftParen);
					if (!Accept(TokenType.RightParen))
					{
						do
							call.children.Add(ParseBinary(0));
						while (Accept(TokenType.Comma));
						Expect(TokenType.RightParen);
					}
					return call;
			}
			throw ParseException.Make(t, TokenType.Number, TokenType.String, TokenType.Variable, TokenType.Identifier, TokenType.LeftParen);
		}
	}
}
