// Stand-in for MiniJSON: Hashtable, ArrayList, strings, numbers (decoded as double), bools and
// null to and from JSON text, written and parsed by System.Text.Json. A byte[] is written as an
// array of numbers; text that is not JSON decodes to null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	public static string jsonEncode (object json)
	{
		MemoryStream ms = new MemoryStream ();
		using (Utf8JsonWriter w = new Utf8JsonWriter (ms)) {
			write (w, json);
		}
		return Encoding.UTF8.GetString (ms.ToArray ());
	}

	static void write (Utf8JsonWriter w, object o)
	{
		if (o == null) {
			w.WriteNullValue ();
		} else if (o is string) {
			w.WriteStringValue ((string)o);
		} else if (o is bool) {
			w.WriteBooleanValue ((bool)o);
		} else if (o is IDictionary) {
			w.WriteStartObject ();
			foreach (DictionaryEntry e in (IDictionary)o) {
				w.WritePropertyName (e.Key.ToString ());
				write (w, e.Value);
			}
			w.WriteEndObject ();
		} else if (o is IEnumerable) {
			w.WriteStartArray ();
			foreach (object i in (IEnumerable)o) {
				write (w, i);
			}
			w.WriteEndArray ();
		} else {
			w.WriteNumberValue (Convert.ToDouble (o));
		}
	}

	public static object jsonDecode (string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse (json)) {
				return read (doc.RootElement);
			}
		} catch (JsonException) {
			return null;
		}
	}

	static object read (JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable h = new Hashtable ();
			foreach (JsonProperty p in e.EnumerateObject ()) {
				h [p.Name] = read (p.Value);
			}
			return h;
		case JsonValueKind.Array:
			ArrayList a = new ArrayList ();
			foreach (JsonElement i in e.EnumerateArray ()) {
				a.Add (read (i));
			}
			return a;
		case JsonValueKind.String:
			return e.GetString ();
		case JsonValueKind.Number:
			return e.GetDouble ();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
