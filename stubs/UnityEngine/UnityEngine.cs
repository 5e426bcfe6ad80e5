// Plain stand-in of Unity 4's UnityEngine, not the engine: only the types and members that src/ and
// stubs/Player call, each doing its work in the plainest way. PlayerLoop.Frame plays one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public string name;

	public static void Destroy(GameObject obj){
		PlayerLoop.doomed.Add(obj);
	}

	public static Object Instantiate(GameObject original){
		GameObject copy = original.Copy();
		copy.name = original.name + "(Clone)";
		return copy;
	}

	public static void DontDestroyOnLoad(GameObject target){
		target.kept = true;
	}
}

public class GameObject : Object {
	public Transform transform;
	internal bool kept;
	List<Component> components = new List<Component>();

	public GameObject(string name){
		this.name = name;
		transform = AddComponent<Transform>();
		PlayerLoop.scene.Add(this);
	}

	public T AddComponent<T>() where T : Component, new(){
		T component = new T();
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public T GetComponent<T>() where T : Component {
		return GetComponents<T>().FirstOrDefault();
	}

	public T[] GetComponents<T>() where T : Component {
		return components.OfType<T>().ToArray();
	}

	public Camera camera {
		get { return GetComponent<Camera>(); }
	}

	public static GameObject Find(string name){
		return PlayerLoop.scene.Find(o => o.name == name);
	}

	public static GameObject CreatePrimitive(PrimitiveType type){
		GameObject primitive = new GameObject(type.ToString());
		primitive.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
		primitive.AddComponent<MeshRenderer>();
		return primitive;
	}

	internal GameObject Copy(){
		GameObject copy = new GameObject(name);
		copy.transform.local = transform.position;
		copy.transform.yaw = transform.Yaw;
		copy.transform.localScale = transform.localScale;
		foreach(Component component in components){
			if(!(component is Transform)){
				copy.components.Add(component.Copy(copy));
			}
		}
		foreach(Transform child in transform){
			child.gameObject.Copy().transform.parent = copy.transform;
		}
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }

	public Transform transform {
		get { return gameObject.transform; }
	}

	public T GetComponent<T>() where T : Component {
		return gameObject.GetComponent<T>();
	}

	internal Component Copy(GameObject owner){
		Component copy = (Component)MemberwiseClone();
		copy.gameObject = owner;
		return copy;
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;
}

public class Camera : Behaviour {
}

public class Renderer : Component {
	public Material material;
}

public class MeshRenderer : Renderer {
}

public class ParticleRenderer : Renderer {
}

public class MeshFilter : Component {
	public Mesh mesh;
}

public class Mesh : Object {
}

public class Material : Object {
}

// a sphere round the object's position
public class Collider : Component {
	public float radius;
}

// turns about y only: Rotate's x and z leave no trace
public class Transform : Component {
	internal Vector3 local;
	internal float yaw;
	Transform up;
	List<Transform> children = new List<Transform>();
	public Vector3 localScale = new Vector3(1, 1, 1);

	internal float Yaw {
		get { return up == null ? yaw : up.Yaw + yaw; }
	}

	public Vector3 position {
		get { return up == null ? local : up.position + Turn(local, up.Yaw); }
		set { local = up == null ? value : Turn(value - up.position, -up.Yaw); }
	}

	public Transform parent {
		set {
			Vector3 at = position;
			float turn = Yaw;
			if(up != null){up.children.Remove(this);}
			up = value;
			if(up != null){
				up.children.Add(this);
				turn -= up.Yaw;
			}
			yaw = turn;
			position = at;
		}
	}

	public void Rotate(float x, float y, float z){
		yaw += y;
	}

	public void Translate(float x, float y, float z){
		position = position + Turn(new Vector3(x, y, z), Yaw);
	}

	public List<Transform>.Enumerator GetEnumerator(){
		return children.GetEnumerator();
	}

	// as Unity turns about y: positive degrees take +z towards +x
	static Vector3 Turn(Vector3 v, float degrees){
		double a = degrees * Math.PI / 180;
		return new Vector3((float)(v.x * Math.Cos(a) + v.z * Math.Sin(a)), v.y, (float)(v.z * Math.Cos(a) - v.x * Math.Sin(a)));
	}
}

public struct Vector3 {
	public float x;
	public float y;
	public float z;

	public Vector3(float x, float y, float z){
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b){
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b){
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static float Distance(Vector3 a, Vector3 b){
		Vector3 d = a - b;
		return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}

	public override string ToString(){
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

public struct Rect {
	/// <summary>
	/// The arguments are dropped here, while Unity's Rect keeps its position and size.
	/// </summary>
	public Rect(float x, float y, float width, float height){
	}
}

public enum PrimitiveType { Cube, Cylinder, Sphere }

public enum KeyCode { Space, Z, UpArrow, DownArrow, LeftArrow, RightArrow }

public static class Mathf {
	public static int FloorToInt(float f){
		return (int)Math.Floor(f);
	}

	public static int Abs(int value){
		return Math.Abs(value);
	}
}

public static class Random {
	static System.Random generator = new System.Random();

	public static float value {
		// NextSingle never gives 1, while Unity's Random.value may.
		get { return generator.NextSingle(); }
	}
}

// the player sets the keys of each frame
public static class Input {
	public static List<KeyCode> pressed = new List<KeyCode>();
	public static List<KeyCode> held = new List<KeyCode>();

	public static bool GetKeyDown(KeyCode key){
		return pressed.Contains(key);
	}

	/// <summary>
	/// Gives -1, 0 or 1 at once from the arrow keys, without the smoothing Unity applies to its
	/// default axes.
	/// </summary>
	public static float GetAxis(string axisName){
		bool across = axisName == "Horizontal";
		float more = held.Contains(across ? KeyCode.RightArrow : KeyCode.UpArrow) ? 1 : 0;
		float less = held.Contains(across ? KeyCode.LeftArrow : KeyCode.DownArrow) ? 1 : 0;
		return more - less;
	}
}

// the player holds the prefabs; any other path is missing art, a blank Material
public static class Resources {
	static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static void Hold(GameObject prefab){
		PlayerLoop.Leave(prefab);
		prefabs[prefab.name] = prefab;
	}

	/// <summary>
	/// A path with no held prefab gives a new Material named after it, where Unity returns null.
	/// </summary>
	public static Object Load(string path){
		GameObject prefab;
		if(prefabs.TryGetValue(path, out prefab)){return prefab;}
		return new Material { name = path };
	}
}

public static class Screen {
	/// <summary>
	/// Fixed here, while Unity reports the real window size.
	/// </summary>
	public static int width = 800;
	public static int height = 600;
}

public static class Application {
	public static Action[] levels;
	internal static int loading = -1;

	public static void LoadLevel(int index){
		loading = index;
	}
}

// immediate mode: the player sets what the frame clicks and types; shown is what the frame draws
public static class GUI {
	public delegate void WindowFunction(int id);
	public static List<string> shown = new List<string>();
	public static List<string> clicks = new List<string>();
	public static Dictionary<int, string> typed = new Dictionary<int, string>();
	internal static int fields;

	public static string TextField(Rect position, string text){
		fields++;
		if(typed.ContainsKey(fields)){text = typed[fields];}
		shown.Add(fields + ": " + text);
		return text;
	}

	public static void TextArea(Rect position, string text){
		shown.Add(text);
	}

	public static bool Button(Rect position, string text){
		shown.Add("[" + text + "]");
		return clicks.Contains(text);
	}

	public static Rect Window(int id, Rect clientRect, WindowFunction func, string text){
		shown.Add(text);
		func(id);
		return clientRect;
	}
}

// Unity's player loop, one frame at a time
public static class PlayerLoop {
	public static List<GameObject> scene = new List<GameObject>();
	internal static List<GameObject> doomed = new List<GameObject>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	public static void Frame(){
		for(int i = 0; i < scene.Count; i++){
			foreach(MonoBehaviour behaviour in scene[i].GetComponents<MonoBehaviour>()){
				if(behaviour.enabled && !behaviour.started){
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
		}
		Collider[] colliders = scene.SelectMany(o => o.GetComponents<Collider>()).ToArray();
		for(int i = 0; i < colliders.Length; i++){
			for(int j = i + 1; j < colliders.Length; j++){
				Collider a = colliders[i];
				Collider b = colliders[j];
				bool near = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
				if(near ? touching.Add((a, b)) : touching.Remove((a, b))){
					string message = near ? "OnTriggerEnter" : "OnTriggerExit";
					Tell(a.gameObject, message, b);
					Tell(b.gameObject, message, a);
				}
			}
		}
		TellAll("Update");
		foreach(GameObject o in doomed){
			Leave(o);
		}
		doomed.Clear();
		GUI.shown.Clear();
		GUI.fields = 0;
		// OnGUI runs once per frame here, while Unity may call it several times a frame, once per
		// GUI event.
		TellAll("OnGUI");
		int level = Application.loading;
		if(level >= 0){
			Application.loading = -1;
			scene.RemoveAll(o => !o.kept);
			Application.levels[level]();
		}
	}

	internal static void Leave(GameObject o){
		scene.Remove(o);
		foreach(Transform child in o.transform){
			Leave(child.gameObject);
		}
	}

	static void TellAll(string message){
		foreach(GameObject o in scene.ToArray()){
			Tell(o, message);
		}
	}

	static void Tell(GameObject o, string message, params object[] args){
		foreach(MonoBehaviour behaviour in o.GetComponents<MonoBehaviour>()){
			if(behaviour.enabled){Call(behaviour, message, args);}
		}
	}

	static void Call(MonoBehaviour behaviour, string message, params object[] args){
		MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(method != null){method.Invoke(behaviour, args);}
	}
}

}
