// Stand-in for Yarn (dialogue engine): Dialogue loads story scripts and runs their nodes step by step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Yarn
{
	public class Line
	{
		public string text;
	}

	public class Options
	{
		public IList<string> options;
	}

	public class Command
	{
		public string text;
	}

	public delegate void OptionChooser(int selectedOptionIndex);

	// The functions scripts may call, in expressions or as <<name(args)>> statements.
	public class Library
	{
		public delegate object ReturningFunction(Value[] parameters);
		public delegate void Function(Value[] parameters);

		Dictionary<string, KeyValuePair<int, ReturningFunction>> functions = new Dictionary<string, KeyValuePair<int, ReturningFunction>>();

		// A parameterCount of -1 accepts any number of arguments.
		public void RegisterFunction(string name, int parameterCount, ReturningFunction implementation)
		{
			functions[name] = new KeyValuePair<int, ReturningFunction>(parameterCount, implementation);
		}

		public void RegisterFunction(string name, int parameterCount, Function implementation)
		{
			RegisterFunction(name, parameterCount, parameters => { implementation(parameters); return null; });
		}

		public bool FunctionExists(string name)
		{
			return functions.ContainsKey(name);
		}

		public Value CallFunction(string name, Value[] parameters)
		{
			KeyValuePair<int, ReturningFunction> f;
			if (!functions.TryGetValue(name, out f))
				throw new InvalidOperationException("Function " + name + " is not registered");
			if (f.Key >= 0 && f.Key != parameters.Length)
				throw new InvalidOperationException("Function " + name + " takes " + f.Key + " parameters, but was given " + parameters.Length);
			return new Value(f.Value(parameters));
		}
	}

	public class Dialogue
	{
		public delegate void Logger(string message);

		public abstract class RunnerResult
		{
		}

		public class LineResult : RunnerResult
		{
			public Line line;
		}

		public class OptionSetResult : RunnerResult
		{
			public Options options;
			// Call with the index (in options.options) of the chosen reply before asking for the next step.
			public OptionChooser setSelectedOptionDelegate;
		}

		public class CommandResult : RunnerResult
		{
			public Command command;
		}

		// Sent when a node ends: nextNode is the node that follows, or null when the dialogue ends.
		public class NodeCompleteResult : RunnerResult
		{
			public string nextNode;
		}

		class RunState
		{
			public List<KeyValuePair<string, string>> options = new List<KeyValuePair<string, string>>();
			public string next;
			public bool done;
		}

		const string ShuffleOptionsVariable = "$Yarn.ShuffleOptions";
		static readonly Random random = new Random();

		public Logger LogDebugMessage;
		public Logger LogErrorMessage;
		public Library library = new Library();
		public VariableStorage continuity;
		public string currentNode { get; private set; }

		Dictionary<string, Parser.ParseNode> nodes = new Dictionary<string, Parser.ParseNode>();
		int runId;

		/// <summary>
		/// The library starts empty in this stub. Yarn's Dialogue also registers its standard
		/// operators and the visited and visitCount functions, so a script that calls visited(...)
		/// throws here from Library.CallFunction.
		/// </summary>
		public Dialogue(VariableStorage continuity)
		{
			this.continuity = continuity;
		}

		// text is a JSON array of nodes, each {"title": ..., "body": ...} (other fields are ignored).
		public void LoadString(string text, string fileName = "<input>")
		{
			foreach (KeyValuePair<string, object> entry in Json.JsonParser.FromJson(text))
			{
				foreach (IDictionary<string, object> node in (IList<object>)entry.Value)
				{
					string title = (string)node["title"];
					object body;
					node.TryGetValue("body", out body);
					nodes[title] = Parser.ParseNodeBody(title, body as string);
				}
			}
			LogDebugMessage?.Invoke("Loaded " + fileName + ": " + nodes.Count + " nodes");
		}

		public bool NodeExists(string nodeName)
		{
			return nodeName != null && nodes.ContainsKey(nodeName);
		}

		/// <summary>
		/// This stub ignores clearVisitedNodes because it keeps no record of visited nodes. In
		/// Yarn, passing true also clears that record.
		/// </summary>
		public void UnloadAll(bool clearVisitedNodes = true)
		{
			nodes.Clear();
		}

		// Ends the running dialogue: its enumerator yields nothing more.
		public void Stop()
		{
			runId++;
			currentNode = null;
		}

		public IEnumerable<RunnerResult> Run(string startNode = "Start")
		{
			int id = ++runId;
			string node = startNode;
			while (node != null)
			{
				if (!nodes.ContainsKey(node))
				{
					LogErrorMessage?.Invoke("No node named " + node);
					yield break;
				}
				currentNode = node;
				RunState state = new RunState();
				foreach (RunnerResult result in RunBlock(nodes[node].children, state))
				{
					yield return result;
					if (id != runId)
						yield break;
				}
				if (!state.done && state.options.Count > 0)
				{
					foreach (RunnerResult result in OfferOptions(state))
					{
						yield return result;
						if (id != runId)
							yield break;
					}
				}
				yield return new NodeCompleteResult { nextNode = state.next };
				if (id != runId)
					yield break;
				node = state.next;
			}
		}

		IEnumerable<RunnerResult> RunBlock(List<Parser.ParseNode> statements, RunState state)
		{
			foreach (Parser.ParseNode statement in statements)
			{
				// Options gathered so far form one set, offered before the next line, command, jump or stop.
				if (state.options.Count > 0 && (statement.kind == "Line" || statement.kind == "Command" || statement.kind == "Jump" || statement.kind == "Stop"))
				{
					foreach (RunnerResult result in OfferOptions(state))
						yield return result;
					yield break;
				}
				switch (statement.kind)
				{
					case "Line":
						yield return new LineResult { line = new Line { text = statement.text } };
						break;
					case "Option":
						state.options.Add(new KeyValuePair<string, string>(statement.text, statement.target));
						break;
					case "Jump":
						state.next = statement.target;
						state.done = true;
						yield break;
					case "Stop":
						state.done = true;
						yield break;
					case "Command":
						yield return new CommandResult { command = new Command { text = statement.text } };
						break;
					case "Call":
						if (library.FunctionExists(statement.expr.text))
							Evaluate(statement.expr);
						else
							yield return new CommandResult { command = new Command { text = statement.text } };
						break;
					case "Set":
						continuity.SetValue(statement.text, Evaluate(statement.expr));
						break;
					case "If":
						foreach (Parser.ParseNode clause in statement.children)
						{
							if (clause.expr == null || Evaluate(clause.expr).AsBool)
							{
								foreach (RunnerResult result in RunBlock(clause.children, state))
									yield return result;
								break;
							}
						}
						if (state.done)
							yield break;
						break;
				}
			}
		}

		IEnumerable<RunnerResult> OfferOptions(RunState state)
		{
			List<KeyValuePair<string, string>> options = state.options;
			state.options = new List<KeyValuePair<string, string>>();
			if (GetVariable(ShuffleOptionsVariable).AsBool)
				options = options.OrderBy(o => random.Next()).ToList();
			int chosen = -1;
			yield return new OptionSetResult
			{
				options = new Options { options = options.Select(o => o.Key).ToList() },
				setSelectedOptionDelegate = index => chosen = index
			};
			state.done = true;
			if (chosen < 0 || chosen >= options.Count)
				LogErrorMessage?.Invoke("No option was selected in node " + currentNode);
			else
				state.next = options[chosen].Value;
		}

		Value GetVariable(string name)
		{
			return continuity.GetValue(name) ?? Value.NULL;
		}

		Value Evaluate(Parser.ParseNode e)
		{
			switch (e.kind)
			{
				case "Value":
					return e.value;
				case "Var":
					return GetVariable(e.text);
				case "Call":
					return library.CallFunction(e.text, e.children.Select(Evaluate).ToArray());
			}
			Value a = Evaluate(e.children[0]);
			switch (e.text)
			{
				case "not": return new Value(!a.AsBool);
				case "neg": return new Value(-a.AsNumber);
				case "and": return new Value(a.AsBool && Evaluate(e.children[1]).AsBool);
				case "or": return new Value(a.AsBool || Evaluate(e.children[1]).AsBool);
			}
			Value b = Evaluate(e.children[1]);
			switch (e.text)
			{
				case "xor": return new Value(a.AsBool ^ b.AsBool);
				case "==": return new Value(AreEqual(a, b));
				case "!=": return new Value(!AreEqual(a, b));
				case "<": return new Value(Compare(a, b) < 0);
				case ">": return new Value(Compare(a, b) > 0);
				case "<=": return new Value(Compare(a, b) <= 0);
				case ">=": return new Value(Compare(a, b) >= 0);
				case "+":
					if (a.type == Value.Type.String || b.type == Value.Type.String)
						return new Value(a.AsString + b.AsString);
					return new Value(a.AsNumber + b.AsNumber);
				case "-": return new Value(a.AsNumber - b.AsNumber);
				case "*": return new Value(a.AsNumber * b.AsNumber);
				case "/": return new Value(a.AsNumber / b.AsNumber);
				case "%": return new Value(a.AsNumber % b.AsNumber);
			}
			throw new InvalidOperationException("Unknown operator " + e.text);
		}

		// Same types compare by content; with a bool on one side both are compared as bools;
		// a number and a numeric string compare as numbers ("3" == 3); null equals only null (or false).
		static bool AreEqual(Value a, Value b)
		{
			if (a.type == b.type)
				return a == b;
			if (a.type == Value.Type.Bool || b.type == Value.Type.Bool)
				return a.AsBool == b.AsBool;
			if (a.type == Value.Type.Null || b.type == Value.Type.Null)
				return false;
			Value text = a.type == Value.Type.String ? a : b;
			float number;
			return float.TryParse(text.AsString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)
				&& number == (a.type == Value.Type.Number ? a : b).AsNumber;
		}

		static int Compare(Value a, Value b)
		{
			if (a.type == Value.Type.String && b.type == Value.Type.String)
				return string.CompareOrdinal(a.AsString, b.AsString);
			return a.AsNumber.CompareTo(b.AsNumber);
		}
	}
}
