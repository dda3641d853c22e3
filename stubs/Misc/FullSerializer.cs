// Stand-in for FullSerializer (FullSerializer): serializes objects (public fields and properties: dictionaries, lists,
// primitives, enums, plain classes) to JSON data and back, parses and prints JSON. Built on System.Text.Json.
using System;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FullSerializer
{
	public struct fsAotVersionInfo
	{
	}

	/// <summary>Parsed JSON data; a null Node is the JSON null.</summary>
	public class fsData
	{
		public readonly JsonNode Node;
		public fsData(JsonNode node) { Node = node; }
		public bool IsNull { get { return Node == null; } }
		public override string ToString() { return fsJsonPrinter.CompressedJson(this); }
	}

	public struct fsResult
	{
		readonly Exception error;
		public fsResult(Exception error) { this.error = error; }
		public static readonly fsResult Success = new fsResult(null);
		public bool Succeeded { get { return error == null; } }
		public bool Failed { get { return error != null; } }
		/// <summary>
		/// Warnings are never reported here; FullSerializer's own results can carry warning
		/// messages, which make AssertSuccessWithoutWarnings throw.
		/// </summary>
		public bool HasWarnings { get { return false; } }
		public Exception AsException { get { return error; } }
		public fsResult AssertSuccess() { if (error != null) throw error; return this; }
		public fsResult AssertSuccessWithoutWarnings() { return AssertSuccess(); }
	}

	public class fsSerializer
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public fsResult TrySerialize(Type storageType, object instance, out fsData data)
		{
			data = null;
			try { data = new fsData(JsonSerializer.SerializeToNode(instance, storageType, options)); return fsResult.Success; }
			catch (Exception e) { return new fsResult(e); }
		}

		public fsResult TrySerialize<T>(T instance, out fsData data) { return TrySerialize(typeof(T), instance, out data); }

		public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
		{
			// The object passed in by ref is not filled in: when the data is not null, a new
			// object built from it replaces the object passed in.
			try { result = data.Node == null ? null : data.Node.Deserialize(storageType, options); return fsResult.Success; }
			catch (Exception e) { return new fsResult(e); }
		}

		public fsResult TryDeserialize<T>(fsData data, ref T instance)
		{
			object result = instance;
			fsResult r = TryDeserialize(data, typeof(T), ref result);
			if (r.Succeeded) instance = (T)result;
			return r;
		}
	}

	public static class fsJsonParser
	{
		/// <summary>Parses JSON text; throws on malformed text.</summary>
		public static fsData Parse(string input) { return new fsData(JsonNode.Parse(input)); }
	}

	public static class fsJsonPrinter
	{
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { WriteIndented = true };
		public static string CompressedJson(fsData data) { return data.Node == null ? "null" : data.Node.ToJsonString(); }
		public static string PrettyJson(fsData data) { return data.Node == null ? "null" : data.Node.ToJsonString(pretty); }
	}
}
