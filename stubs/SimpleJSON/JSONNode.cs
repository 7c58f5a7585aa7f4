// Stands in for SimpleJSON (the game's copy, with ChildrenDict): a read-only node tree; parsing is handed to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public class JSONNode
	{
		private enum Kind { Object, Array, String, Number, Bool, Null, Missing }

		private readonly Kind m_Kind;
		private readonly string m_Text;                                   // scalars: the value's text
		private readonly List<JSONNode> m_Items;                           // array items, or object values in order
		private readonly List<string> m_Keys;                              // object keys, same order as m_Items
		private readonly Dictionary<string, int> m_Index;                  // object key -> position

		private JSONNode(Kind kind, string text)
		{
			m_Kind = kind;
			m_Text = text;
			if (kind == Kind.Array || kind == Kind.Object)
				m_Items = new List<JSONNode>();
			if (kind == Kind.Object)
			{
				m_Keys = new List<string>();
				m_Index = new Dictionary<string, int>();
			}
		}

		/// <summary>What a lookup that finds nothing returns: a node that compares equal to null.</summary>
		private static JSONNode Missing() { return new JSONNode(Kind.Missing, ""); }

		private bool IsNullLike { get { return m_Kind == Kind.Null || m_Kind == Kind.Missing; } }

		/// <summary>Empty or blank text gives null; malformed JSON throws.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
				return From(doc.RootElement);
		}

		private static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JSONNode(Kind.Object, null);
					foreach (JsonProperty p in e.EnumerateObject())
					{
						JSONNode child = From(p.Value);
						if (obj.m_Index.TryGetValue(p.Name, out int at))
							obj.m_Items[at] = child;                       // a repeated key keeps the last value
						else
						{
							obj.m_Index[p.Name] = obj.m_Items.Count;
							obj.m_Keys.Add(p.Name);
							obj.m_Items.Add(child);
						}
					}
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONNode(Kind.Array, null);
					foreach (JsonElement item in e.EnumerateArray())
						arr.m_Items.Add(From(item));
					return arr;
				case JsonValueKind.String: return new JSONNode(Kind.String, e.GetString());
				case JsonValueKind.Number: return new JSONNode(Kind.Number, e.GetRawText());
				case JsonValueKind.True: return new JSONNode(Kind.Bool, "true");
				case JsonValueKind.False: return new JSONNode(Kind.Bool, "false");
				default: return new JSONNode(Kind.Null, "null");
			}
		}

		/// <summary>The i-th item of an array, or the i-th value of an object in text order.</summary>
		public JSONNode this[int aIndex]
		{
			get
			{
				if (m_Items != null && aIndex >= 0 && aIndex < m_Items.Count)
					return m_Items[aIndex];
				return Missing();
			}
		}

		public JSONNode this[string aKey]
		{
			get
			{
				if (m_Index != null && aKey != null && m_Index.TryGetValue(aKey, out int at))
					return m_Items[at];
				return Missing();
			}
		}

		public int Count { get { return m_Items == null ? 0 : m_Items.Count; } }

		/// <summary>A scalar's text (numbers as written); "" for arrays, objects and missing nodes.</summary>
		public string Value { get { return m_Text ?? ""; } }

		public int AsInt
		{
			get
			{
				string v = Value;
				if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
					return i;
				if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
					return (int)d;
				return 0;
			}
		}

		public float AsFloat
		{
			get
			{
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
			}
		}

		public IEnumerable<JSONNode> Childs
		{
			get { return m_Items != null ? m_Items.AsReadOnly() : (IEnumerable<JSONNode>)Array.Empty<JSONNode>(); }
		}

		/// <summary>An object's members by key, in text order; empty for anything else.</summary>
		public Dictionary<string, JSONNode> ChildrenDict
		{
			get
			{
				var d = new Dictionary<string, JSONNode>();
				if (m_Keys != null)
					for (int i = 0; i < m_Keys.Count; i++)
						d[m_Keys[i]] = m_Items[i];
				return d;
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		/// <summary>Missing and JSON-null nodes equal null; otherwise nodes compare by reference.</summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			bool aNull = ReferenceEquals(a, null) || a.IsNullLike;
			bool bNull = b == null || (b is JSONNode n && n.IsNullLike);
			return aNull && bNull;
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>The node as JSON text; "" for a missing node.</summary>
		public override string ToString()
		{
			if (m_Kind == Kind.Missing)
				return "";
			using (var stream = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(w);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private void Write(Utf8JsonWriter w)
		{
			switch (m_Kind)
			{
				case Kind.Object:
					w.WriteStartObject();
					for (int i = 0; i < m_Keys.Count; i++)
					{
						w.WritePropertyName(m_Keys[i]);
						m_Items[i].Write(w);
					}
					w.WriteEndObject();
					break;
				case Kind.Array:
					w.WriteStartArray();
					foreach (JSONNode n in m_Items)
						n.Write(w);
					w.WriteEndArray();
					break;
				case Kind.String: w.WriteStringValue(m_Text); break;
				case Kind.Number: w.WriteRawValue(m_Text); break;
				case Kind.Bool: w.WriteBooleanValue(m_Text == "true"); break;
				default: w.WriteNullValue(); break;
			}
		}
	}
}
