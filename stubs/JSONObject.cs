// Stand-in for the JSONObject library: a JSON tree with ordered fields; parsing goes through System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// One JSON value. An OBJECT keeps its field names in keys and their values in <c>list</c>
/// (same order, as added or read); an ARRAY keeps its items in <c>list</c>.
/// </summary>
public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY }

	Type type = Type.NULL;
	public List<JSONObject> list;
	List<string> keys;
	public string str;
	public double n;

	/// <summary>An empty OBJECT.</summary>
	public JSONObject() : this(Type.OBJECT) { }

	public JSONObject(Type t) {
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) {
			list = new List<JSONObject>();
		}
		if (t == Type.OBJECT) {
			keys = new List<string>();
		}
	}

	/// <summary>
	/// Parses JSON text. Text that is not JSON (or null) does not throw: it gives a NULL object
	/// with no fields.
	/// </summary>
	public JSONObject(string json) {
		try {
			using (var doc = JsonDocument.Parse(json)) {
				Read(doc.RootElement);
			}
		}
		catch (Exception) {
			type = Type.NULL;
			list = null;
			keys = null;
		}
	}

	JSONObject(JsonElement element) {
		Read(element);
	}

	void Read(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (var property in element.EnumerateObject()) {
					keys.Add(property.Name);
					list.Add(new JSONObject(property.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (var item in element.EnumerateArray()) {
					list.Add(new JSONObject(item));
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = element.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = element.GetDouble();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public void AddField(string name, JSONObject obj) {
		keys.Add(name);
		list.Add(obj ?? new JSONObject(Type.NULL));
	}

	public void AddField(string name, string value) {
		AddField(name, new JSONObject(Type.STRING) { str = value });
	}

	public void AddField(string name, int value) {
		AddField(name, new JSONObject(Type.NUMBER) { n = value });
	}

	public void Add(JSONObject obj) {
		list.Add(obj ?? new JSONObject(Type.NULL));
	}

	public void Add(int value) {
		Add(new JSONObject(Type.NUMBER) { n = value });
	}

	public bool HasField(string name) {
		return keys != null && keys.Contains(name);
	}

	/// <summary>The first field of that name, or null when there is none.</summary>
	public JSONObject this[string name] {
		get {
			int index = keys == null ? -1 : keys.IndexOf(name);
			return index < 0 ? null : list[index];
		}
	}

	public JSONObject this[int index] {
		get { return list[index]; }
	}

	/// <summary>Compact JSON that the (string) constructor reads back.</summary>
	public override string ToString() {
		var sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb) {
		switch (type) {
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++) {
					if (i > 0) {
						sb.Append(',');
					}
					WriteString(sb, keys[i]);
					sb.Append(':');
					list[i].Write(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++) {
					if (i > 0) {
						sb.Append(',');
					}
					list[i].Write(sb);
				}
				sb.Append(']');
				break;
			case Type.STRING:
				WriteString(sb, str);
				break;
			case Type.NUMBER:
				sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	static void WriteString(StringBuilder sb, string s) {
		if (s == null) {
			sb.Append("null");
			return;
		}
		sb.Append('"');
		foreach (char c in s) {
			switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < 0x20) {
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else {
						sb.Append(c);
					}
					break;
			}
		}
		sb.Append('"');
	}
}
