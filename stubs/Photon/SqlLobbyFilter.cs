// Stand-in for Photon: the server side of the SQL-like filter of JoinRandomRoom, e.g. "(C0 >= 3 AND C0 <= 7)", matched against a room's lobby properties C0 to C9.
using System;
using System.Collections.Generic;
using System.Globalization;

internal class SqlLobbyFilter
{
	readonly List<string> tokens;
	readonly Func<string, long?> lookup;
	int position;

	SqlLobbyFilter(List<string> tokens, Func<string, long?> lookup)
	{
		this.tokens = tokens;
		this.lookup = lookup;
	}

	// lookup answers the integer value of a property (C0 to C9), or null when the room has none
	// listed; a comparison with a missing value is false. A malformed filter throws FormatException.
	public static bool Matches(string filter, Func<string, long?> lookup)
	{
		if (string.IsNullOrWhiteSpace(filter))
		{
			return true;
		}
		SqlLobbyFilter parser = new SqlLobbyFilter(Tokenize(filter), lookup);
		bool result = parser.ParseOr();
		if (parser.position != parser.tokens.Count)
		{
			throw new FormatException("Unexpected '" + parser.tokens[parser.position] + "' in filter: " + filter);
		}
		return result;
	}

	static List<string> Tokenize(string filter)
	{
		List<string> result = new List<string>();
		int i = 0;
		while (i < filter.Length)
		{
			char c = filter[i];
			if (char.IsWhiteSpace(c))
			{
				i++;
			}
			else if (c == '(' || c == ')')
			{
				result.Add(c.ToString());
				i++;
			}
			else if (c == '<' || c == '>' || c == '=' || c == '!')
			{
				string two = i + 1 < filter.Length ? filter.Substring(i, 2) : null;
				if (two == ">=" || two == "<=" || two == "<>" || two == "!=")
				{
					result.Add(two);
					i += 2;
				}
				else if (c == '!')
				{
					throw new FormatException("Unexpected '!' in filter: " + filter);
				}
				else
				{
					result.Add(c.ToString());
					i++;
				}
			}
			else if (char.IsLetterOrDigit(c) || c == '_' || (c == '-' && i + 1 < filter.Length && char.IsDigit(filter[i + 1])))
			{
				int start = i;
				i++;
				while (i < filter.Length && (char.IsLetterOrDigit(filter[i]) || filter[i] == '_'))
				{
					i++;
				}
				result.Add(filter.Substring(start, i - start));
			}
			else
			{
				throw new FormatException("Unexpected '" + c + "' in filter: " + filter);
			}
		}
		return result;
	}

	string Peek()
	{
		return position < tokens.Count ? tokens[position] : null;
	}

	string Next()
	{
		if (position >= tokens.Count)
		{
			throw new FormatException("The filter ends too early.");
		}
		return tokens[position++];
	}

	bool Accept(string keyword)
	{
		string token = Peek();
		if (token != null && string.Equals(token, keyword, StringComparison.OrdinalIgnoreCase))
		{
			position++;
			return true;
		}
		return false;
	}

	bool ParseOr()
	{
		bool value = ParseAnd();
		while (Accept("OR"))
		{
			bool right = ParseAnd();
			value = value || right;
		}
		return value;
	}

	bool ParseAnd()
	{
		bool value = ParseComparison();
		while (Accept("AND"))
		{
			bool right = ParseComparison();
			value = value && right;
		}
		return value;
	}

	bool ParseComparison()
	{
		if (Accept("("))
		{
			bool inner = ParseOr();
			if (!Accept(")"))
			{
				throw new FormatException("Missing ')' in the filter.");
			}
			return inner;
		}
		long? left = ParseOperand();
		string op = Next();
		long? right = ParseOperand();
		if (!left.HasValue || !right.HasValue)
		{
			return false;
		}
		switch (op)
		{
		case "=":
			return left.Value == right.Value;
		case "<>":
		case "!=":
			return left.Value != right.Value;
		case "<":
			return left.Value < right.Value;
		case "<=":
			return left.Value <= right.Value;
		case ">":
			return left.Value > right.Value;
		case ">=":
			return left.Value >= right.Value;
		}
		throw new FormatException("Unknown operator '" + op + "' in the filter.");
	}

	/// <summary>
	/// Operands are only integer literals and C0 to C9, and only AND, OR, parentheses and six
	/// comparisons are parsed. Photon's SQL lobby also takes quoted string values and SQL operators
	/// such as BETWEEN, IN and LIKE, which throw FormatException in this stub.
	/// </summary>
	long? ParseOperand()
	{
		string token = Next();
		long number;
		if (long.TryParse(token, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
		{
			return number;
		}
		string key = token.ToUpperInvariant();
		if (key.Length == 2 && key[0] == 'C' && char.IsDigit(key[1]))
		{
			return lookup(key);
		}
		throw new FormatException("Unknown name '" + token + "' in the filter; only C0 to C9 can be filtered.");
	}
}
