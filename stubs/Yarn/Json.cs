// Stand-in for Yarn's Json helper (Yarn.Json): parses and writes the JSON of story scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Yarn.Json
{
	public class InvalidJsonException : Exception
	{
		public InvalidJsonException(string message) : base(message)
		{
		}
	}

	public static class JsonParser
	{
		static readonly Dictionary<string, object> literals = new Dictionary<string, object> { { "true", true }, { "false", false }, { "null", null } };

		// Objects come back as IDictionary<string, object>, arrays as IList<object>, numbers as double.
		// A top-level array (a script's list of nodes) comes back under the single key "nodes".
		public static IDictionary<string, object> FromJson(string json)
		{
			int i = 0;
			object result = Read(json, ref i);
			SkipSpace(json, ref i);
			if (i < json.Length)
				throw new InvalidJsonException("Unexpected text at " + i);
			if (result is IList<object> list)
				return new Dictionary<string, object> { { "nodes", list } };
			if (result is IDictionary<string, object> dict)
				return dict;
			throw new InvalidJsonException("Expected an object or an array");
		}

		public static string Serialize(object value)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		static object Read(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length)
				throw new InvalidJsonException("Unexpected end of input");
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == '}')
				{
					i++;
					return dict;
				}
				while (true)
				{
					SkipSpace(s, ref i);
					if (i >= s.Length || s[i] != '"')
						throw new InvalidJsonException("Expected a key at " + i);
					string key = ReadString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					dict[key] = Read(s, ref i);
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',')
					{
						i++;
						continue;
					}
					Expect(s, ref i, '}');
					return dict;
				}
			}
			if (c == '[')
			{
				List<object> list = new List<object>();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ']')
				{
					i++;
					return list;
				}
				while (true)
				{
					list.Add(Read(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',')
					{
						i++;
						continue;
					}
					Expect(s, ref i, ']');
					return list;
				}
			}
			if (c == '"')
				return ReadString(s, ref i);
			foreach (KeyValuePair<string, object> word in literals)
			{
				if (string.CompareOrdinal(s, i, word.Key, 0, word.Key.Length) == 0)
				{
					i += word.Key.Length;
					return word.Value;
				}
			}
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
				i++;
			double number;
			if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				throw new InvalidJsonException("Unexpected character '" + c + "' at " + start);
			return number;
		}

		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c)
				throw new InvalidJsonException("Expected '" + c + "' at " + i);
			i++;
		}

		static string ReadString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++;
			while (true)
			{
				if (i >= s.Length)
					throw new InvalidJsonException("Unterminated string");
				char c = s[i++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (i >= s.Length)
					throw new InvalidJsonException("Unterminated string");
				c = s[i++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (i + 4 > s.Length)
							throw new InvalidJsonException("Bad escape");
						sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16));
						i += 4;
						break;
					default: sb.Append(c); break;
				}
			}
		}

		static void Write(StringBuilder sb, object value)
		{
			if (value == null)
				sb.Append("null");
			else if (value is bool b)
				sb.Append(b ? "true" : "false");
			else if (value is string || value is char || value is Enum)
				WriteString(sb, value.ToString());
			else if (value.GetType().IsPrimitive || value is decimal)
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else if (value is IDictionary dict)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
						sb.Append(',');
					first = false;
					WriteString(sb, entry.Key.ToString());
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable items)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in items)
				{
					if (!first)
						sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
			}
			else
			{
				// Any other object is written as its public fields and readable properties.
				Dictionary<string, object> members = new Dictionary<string, object>();
				foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					members[field.Name] = field.GetValue(value);
				foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (property.CanRead && property.GetIndexParameters().Length == 0)
						members[property.Name] = property.GetValue(value);
				}
				Write(sb, members);
			}
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
