// A stand-in for the Unity engine, not the engine: only the members that the four scripts and the
// host in example/ call. What a player would see and hear goes to standard output, a line each;
// art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
	
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
		
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
	
	/// <summary>
	/// Anything with a name; clips and materials are blank placeholders beside it.
	/// </summary>
	public class Object
	{
		public string name;
	}
	
	public class AudioClip : Object { }
	public class Material : Object { }
	public class GUISkin : Object { }
	
	/// <summary>
	/// An object of the loaded scene with its position and components.
	/// </summary>
	public class GameObject : Object
	{
		/// <summary>
		/// The live objects of the loaded scene; the host clears it to load another.
		/// </summary>
		public static List<GameObject> scene = new List<GameObject>();
		
		public string tag;
		public Transform transform = new Transform();
		List<Component> components = new List<Component>();
		
		public GameObject(string name, string tag, float x, float z)
		{
			this.name = name;
			this.tag = tag;
			transform.gameObject = this;
			transform.position = new Vector3(x, 0, z);
			scene.Add(this);
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
		
		/// <summary>
		/// Objects have no children here, so these are the object's own.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return components.OfType<T>().ToArray();
		}
		
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(o => o.tag == tag).ToArray();
		}
		
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return scene.FirstOrDefault(o => o.tag == tag);
		}
		
		/// <summary>
		/// Calls the named method, public or not, on each script of this object that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = script.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (method != null) method.Invoke(script, null);
			}
		}
	}
	
	public class Component
	{
		public GameObject gameObject;
		
		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}
	
	public class Transform
	{
		public GameObject gameObject;
		public Vector3 position;
		// The turn so far in degrees about each axis.
		public Vector3 eulerAngles;
		
		public void Rotate(float x, float y, float z)
		{
			eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
			Console.WriteLine(gameObject.name + " turns to " + eulerAngles.x + "," + eulerAngles.y + "," + eulerAngles.z);
		}
	}
	
	public class MonoBehaviour : Component
	{
		public AudioSource audio
		{
			get { return gameObject.GetComponent<AudioSource>(); }
		}
		
		public Camera camera
		{
			get { return gameObject.GetComponent<Camera>(); }
		}
		
		public Renderer renderer
		{
			get { return gameObject.GetComponent<Renderer>(); }
		}
	}
	
	public class Camera : Component { }
	
	public class Renderer : Component
	{
		public Material material;
	}
	
	/// <summary>
	/// The music on an object; single clips play at a point.
	/// </summary>
	public class AudioSource : Component
	{
		public void Play()
		{
			Console.WriteLine("music starts");
		}
		
		public void Stop()
		{
			Console.WriteLine("music stops");
		}
		
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("plays " + clip.name);
		}
	}
	
	public class ParticleSystem : Component
	{
		public void Play()
		{
			Console.WriteLine(gameObject.name + " particles start");
		}
		
		public void Stop()
		{
			Console.WriteLine(gameObject.name + " particles stop");
		}
	}
	
	public static class GUI
	{
		public static GUISkin skin;
		
		public static void Box(Rect position, string text)
		{
			Console.WriteLine(text);
		}
	}
	
	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}
	
	/// <summary>
	/// Whole numbers by key, kept in PlayerPrefs.txt in the working folder, a "key value" line each.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		
		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] pair = line.Split(' ');
					prefs[pair[0]] = int.Parse(pair[1]);
				}
			}
			return prefs;
		}
		
		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}
		
		public static int GetInt(string key)
		{
			int value;
			Read().TryGetValue(key, out value);
			return value;
		}
		
		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + " " + p.Value));
		}
	}
	
	public static class Input
	{
		// The key the host set down for this frame, or null.
		public static string keyDown;
		
		public static bool GetKeyDown(string name)
		{
			return name == keyDown;
		}
	}
	
	public static class Application
	{
		static string asked;
		
		public static void LoadLevel(string name)
		{
			Console.WriteLine("loads level " + name);
			asked = name;
		}
		
		/// <summary>
		/// Returns the level asked for and not yet built, or null, and clears it.
		/// </summary>
		public static string TakeLevel()
		{
			string name = asked;
			asked = null;
			return name;
		}
	}
}
