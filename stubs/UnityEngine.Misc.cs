// Stand-in for the Unity engine's value types, maths, camera, resources, sound, animation,
// logging and platform calls. Plain: no sound is played and nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator + (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator - (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x - b.x, a.y - b.y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 (0, 0, 0);
		public static readonly Vector3 one = new Vector3 (1, 1, 1);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static int Abs (int v)
		{
			return Math.Abs (v);
		}

		public static float Abs (float v)
		{
			return Math.Abs (v);
		}

		public static int Min (int a, int b)
		{
			return Math.Min (a, b);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}

		public static int RoundToInt (float v)
		{
			return (int)Math.Round (v);
		}
	}

	public static class Random
	{
		static System.Random rnd = new System.Random ();

		public static void InitState (int seed)
		{
			rnd = new System.Random (seed);
		}

		// max is left out.
		public static int Range (int min, int max)
		{
			return max <= min ? min : rnd.Next (min, max);
		}

		// max is taken in.
		public static float Range (float min, float max)
		{
			return min + (max - min) * (float)(rnd.Next (int.MaxValue) / (double)(int.MaxValue - 1));
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280; Unity reports the size of the real screen or window.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>
		/// The first camera on an active object, with no tag check; Unity returns the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get { return Host.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float w = orthographicSize * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		// What was drawn: each cube's centre and size.
		public static List<Vector3[]> cubes = new List<Vector3[]> ();

		public static void DrawWireCube (Vector3 center, Vector3 size)
		{
			cubes.Add (new[] { center, size });
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine ("Error: " + message);
		}
	}

	public static class Application
	{
		// PERSISTENT_DATA_PATH points it elsewhere.
		public static string persistentDataPath {
			get {
				string p = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty (p)) {
					p = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "card-survival");
				}
				Directory.CreateDirectory (p);
				return p;
			}
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier {
			// The machine's name; Unity gives an identifier made for the device.
			get { return Environment.MachineName; }
		}
	}

	public class WaitForSeconds
	{
		public WaitForSeconds (float seconds)
		{
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Missing art: every clip is a blank second of silence.
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			if (typeof (T) == typeof (AudioClip)) {
				return new AudioClip { name = path } as T;
			}
			if (typeof (T) == typeof (GameObject)) {
				GameObject go;
				return Host.prefabs.TryGetValue (path, out go) ? go as T : null;
			}
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists (dir) ? Directory.GetFiles (dir, path + ".*").FirstOrDefault () : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText (file) } as T;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1, pitch = 1;
		float startTime = -1;

		// A clip plays for its length on the frame clock.
		public bool isPlaying {
			// Pitch is not counted: in Unity a pitch of 2 ends a one-second clip after half a
			// second, while here isPlaying stays true for the whole second.
			get { return startTime >= 0 && (loop || Time.time < startTime + clip.length); }
		}

		public void Play ()
		{
			startTime = Time.time;
		}

		public void Stop ()
		{
			startTime = -1;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		public string stateName;

		/// <summary>
		/// The transition duration is ignored and the state changes at once, where Unity blends
		/// over that time.
		/// </summary>
		public void CrossFade (string name, float transitionDuration)
		{
			stateName = name;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}
}
