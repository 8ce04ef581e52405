/*
 * Keeps a static key/value table in memory and saves it as JSON. The JSON is ASCII-encoded, XORed
 * with an 8-byte key stored in the table itself, and written to a file under persistentDataPath.
 * init must run before any get or set, because valueHash is null until then.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class SaveData
{

	static Hashtable valueHash;
	static string path = Application.persistentDataPath + "/fenmetia.txt";
	static FileStream fs;
	static bool isInit = false;

	public SaveData ()
	{
	}


	public static bool needXor = true;
	//	路径要利用Application.persistentDataPath.TOString();来赋值

	public static bool hasKey (string key)
	{
		return valueHash.Contains (key);
	}

	public static void delKey (string key)
	{
		if (valueHash.Contains (key)) {
			valueHash.Remove (key);
		}
	}

	//	value拿到解密好的明文
	public static void setInt (string key, int value1)
	{
		valueHash [key] = value1;
	}

	public static int getInt (string key)
	{
		if (valueHash [key] == null) {
			return 0;
		}
		// Parsing via ToString accepts any numeric type the JSON decoder produced. A missing key
		// reads as 0.
		return int.Parse (valueHash [key].ToString ());
	}

	public static void setStr (string key, string value1)
	{
		valueHash [key] = value1;
	}

	public static string getStr (string key)
	{
		if (valueHash [key] == null) {
			return null;
		}
		return valueHash [key].ToString ();
	}

	public static void setHash (string key, Hashtable value1)
	{
		valueHash [key] = value1;
	}

	public static Hashtable getHash (string key)
	{
		return valueHash [key] as Hashtable;
	}

	public static void setList (string key, ArrayList list)
	{
		valueHash [key] = list;
	}

	public static ArrayList getList (string key)
	{
		if (valueHash [key] == null) {
			return null;
		}
		return valueHash [key] as ArrayList;
	}

	public static void removeKey (string key)
	{
		valueHash.Remove (key);
	}

	public static void save ()
	{
		ASCIIEncoding ascii = new ASCIIEncoding ();
		// ASCII encoding turns non-ASCII characters in strings into '?'.
		byte[] byteArray = ascii.GetBytes (MiniJSON.jsonEncode (valueHash));
		Debug.Log (path);
		try {
			byte[] data = xorbytes (byteArray);
			// A stream still open from init is reused. Otherwise FileMode.Create truncates the
			// file, and the stream is closed after each write.
			if (fs == null) {
				fs = new FileStream (path, FileMode.Create);
			} else if (!fs.CanWrite) {
				fs = new FileStream (path, FileMode.Create);
			}

			fs.Write (data, 0, byteArray.Length);
			fs.Close ();
		} catch (System.Exception ex) {
			Debug.LogError ("Save Error: " + ex.Message);
		}
	}

	public static void clear ()
	{
		Debug.LogError ("warning: you maybe dont need clear the data!!!");
		Hashtable tmpHash = new Hashtable ();
		// Leaves only the key entry, so every stored value is lost on the next save.
		tmpHash.Add ("zzxxcc", new byte[]{ 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 });
		valueHash = tmpHash;
		save ();
	}

	public static void init ()
	{
		if (isInit) {
			return;
		}
		Debug.Log ("init--> " + path);
		Hashtable tmpHash = new Hashtable ();
		tmpHash.Add ("zzxxcc", new byte[]{ 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 });
		valueHash = tmpHash;
		if (File.Exists (path)) {
			ASCIIEncoding ascii = new ASCIIEncoding ();
			byte[] data = File.ReadAllBytes (path);
			byte[] resultByte = xorbytes (data);
			// Undecodable content yields null, and the store then starts fresh.
			valueHash = MiniJSON.jsonDecode (ascii.GetString (resultByte)) as Hashtable;
			if (valueHash == null) {
				tmpHash = new Hashtable ();
				tmpHash.Add ("zzxxcc", new byte[]{ 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 });
				valueHash = tmpHash;
			} else {
				// The key entry is restored after loading.
				valueHash ["zzxxcc"] = new byte[]{ 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
			}
			UnityEngine.Debug.LogError (ascii.GetString (resultByte));
		} else {
			Debug.Log ("create file");
			// Creating the file keeps its stream in fs, and the first save writes through it.
			fs = File.Create (path);
		}

		isInit = true;
	}

	static byte[] xorbytes (byte[] bytes)
	{
		if (needXor) {
			byte[] xorWorld = valueHash ["zzxxcc"] as byte[];
			// Byte i is XORed with key byte i % 8; a 10-byte input uses key bytes 0–7, then 0 and
			// 1. XOR twice restores the input, so the same routine both encodes and decodes.
			byte[] data = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++) {
				int keyIndex = i % (8);
				data [i] = (byte)(bytes [i] ^ xorWorld [keyIndex]);
			}
			return data;
		}
		return bytes;
	}
}
