// Stand-in for Yarn (dialogue engine): Value, the typed value of a script variable or expression, and VariableStorage.
using System;
using System.Globalization;

namespace Yarn
{
	// Where a Dialogue reads and writes its variables. Names include the leading "$".
	public interface VariableStorage
	{
		Value GetValue(string variableName);
		void SetValue(string variableName, Value value);
		void Clear();
	}

	public class Value
	{
		public enum Type { Number, String, Bool, Variable, Null }

		public static readonly Value NULL = new Value();

		public Type type { get; private set; }
		float number;
		string text;
		bool flag;

		public Value() : this(null)
		{
		}

		// Accepts another Value (copied), a string, a bool, any number, or null.
		public Value(object value)
		{
			if (value is Value other)
			{
				type = other.type;
				number = other.number;
				text = other.text;
				flag = other.flag;
			}
			else if (value == null)
				type = Type.Null;
			else if (value is string s)
			{
				type = Type.String;
				text = s;
			}
			else if (value is bool b)
			{
				type = Type.Bool;
				flag = b;
			}
			else
			{
				type = Type.Number;
				number = Convert.ToSingle(value, CultureInfo.InvariantCulture);
			}
		}

		public float AsNumber
		{
			get
			{
				switch (type)
				{
					case Type.Number: return number;
					case Type.Bool: return flag ? 1 : 0;
					case Type.String:
						float f;
						return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0;
					default: return 0;
				}
			}
		}

		public string AsString
		{
			get
			{
				switch (type)
				{
					case Type.Number: return number.ToString(CultureInfo.InvariantCulture);
					case Type.Bool: return flag ? "true" : "false";
					case Type.String: return text;
					default: return "null";
				}
			}
		}

		public bool AsBool
		{
			get
			{
				switch (type)
				{
					case Type.Number: return number != 0 && !float.IsNaN(number);
					case Type.Bool: return flag;
					case Type.String: return !string.IsNullOrEmpty(text);
					default: return false;
				}
			}
		}

		public float numberValue { get { return AsNumber; } }
		public bool boolValue { get { return AsBool; } }
		// Null for a null value; other types give their text form.
		public string stringValue { get { return type == Type.Null ? null : AsString; } }

		// The form written after "$name=" in the save files, read back by ToValue.
		public string SerializedValue()
		{
			return type + ":" + AsString.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		// Reads a saved "$name=Type:value" line (or just "Type:value").
		public static Value ToValue(string line)
		{
			string s = line.Substring(line.IndexOf('=') + 1);
			int colon = s.IndexOf(':');
			Type t;
			if (colon < 0 || !Enum.TryParse(s.Substring(0, colon), out t))
				return new Value();
			s = s.Substring(colon + 1).Replace("\\\\", "\u0001").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\u0001", "\\");
			switch (t)
			{
				case Type.Number: return new Value(float.Parse(s, CultureInfo.InvariantCulture));
				case Type.Bool: return new Value(s == "true");
				case Type.String: return new Value(s);
				default: return new Value();
			}
		}

		public override string ToString()
		{
			return AsString;
		}

		// Values are equal when they have the same type and content; all null values are equal.
		public override bool Equals(object obj)
		{
			Value other = obj as Value;
			if (ReferenceEquals(other, null) || other.type != type)
				return false;
			switch (type)
			{
				case Type.Number: return number == other.number;
				case Type.Bool: return flag == other.flag;
				case Type.String: return text == other.text;
				default: return true;
			}
		}

		public override int GetHashCode()
		{
			return type == Type.Null ? 0 : AsString.GetHashCode();
		}

		public static bool operator ==(Value a, Value b)
		{
			return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
		}

		public static bool operator !=(Value a, Value b)
		{
			return !(a == b);
		}
	}
}
