// Plain stand-in of Unity's player, not the engine: it builds in code the two levels and the Resources
// prefabs that the game's Unity scenes would hold, with only what src/ looks up, and plays the frames of
// each line of standard input on stubs/UnityEngine, printing what the last one shows.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Player {
	static Dictionary<Renderer, string> seen = new Dictionary<Renderer, string>();
	static string view;

	public static void Main(){
		Console.Write(Begin());
		string line;
		while((line = Console.ReadLine()) != null){
			Console.Write(Play(line));
		}
	}

	// starts afresh, as a new process would
	public static string Begin(){
		PlayerLoop.scene.Clear();
		Resources.Hold(Item());
		foreach(string name in "Trex Snake Dog Shark".Split(' ')){
			Resources.Hold(Animal(name));
		}
		Application.levels = new Action[] { Level0, Level1 };
		Level0();
		return Play("");
	}

	static void Level0(){
		new GameObject("Startupper").AddComponent<Startup>();
	}

	static void Level1(){
		new GameObject("Gioco").AddComponent<Gioco>();
	}

	static GameObject Item(){
		GameObject item = new GameObject("Item");
		item.AddComponent<MeshFilter>();
		item.AddComponent<MeshRenderer>();
		item.AddComponent<ParticleRenderer>();
		item.AddComponent<Collider>().radius = 1;
		item.AddComponent<Itembrain>();
		Part(item, "Magfield", new Vector3(0, 0, 0)).AddComponent<MeshRenderer>();
		Part(item, "Heat", new Vector3(0, 0, 0)).AddComponent<MeshRenderer>();
		return item;
	}

	// its front is -z: Character goes forward with Translate(0, 0, -avanzo)
	static GameObject Animal(string name){
		GameObject animal = new GameObject(name);
		animal.AddComponent<Character>();
		Part(animal, name + "Camera", new Vector3(0, 3, 5)).AddComponent<Camera>();
		if(name == "Trex"){
			Part(animal, "Frame", new Vector3(0, 1, -2));
			GameObject hand = Part(animal, "Prensile", new Vector3(0, 1, -2));
			hand.AddComponent<Collider>().radius = 1;
			hand.AddComponent<Sensore>();
		}
		return animal;
	}

	static GameObject Part(GameObject owner, string name, Vector3 at){
		GameObject part = new GameObject(name);
		part.transform.position = at;
		part.transform.parent = owner.transform;
		return part;
	}

	// [frames] then keys (KeyCode names), n=text typed into the n-th text field, and buttons' labels
	public static string Play(string line){
		List<string> words = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		int frames;
		if(words.Count == 0 || !int.TryParse(words[0], out frames)){
			frames = 1;
		}
		else{
			words.RemoveAt(0);
		}
		Input.held = new List<KeyCode>();
		GUI.clicks = new List<string>();
		GUI.typed = new Dictionary<int, string>();
		foreach(string word in words){
			int at = word.IndexOf('=');
			if(Enum.IsDefined(typeof(KeyCode), word)){
				Input.held.Add(Enum.Parse<KeyCode>(word));
			}
			else if(at > 0){
				GUI.typed[int.Parse(word.Substring(0, at))] = word.Substring(at + 1);
			}
			else{
				GUI.clicks.Add(word);
			}
		}
		Input.pressed = Input.held;
		for(int i = 0; i < frames; i++){
			PlayerLoop.Frame();
			Input.pressed = new List<KeyCode>();
			GUI.clicks.Clear();
			GUI.typed.Clear();
		}
		return Show();
	}

	// the frame's GUI, then each renderer and the enabled camera whose place or material changed
	static string Show(){
		StringBuilder shown = new StringBuilder();
		foreach(string line in GUI.shown){
			shown.AppendLine(line);
		}
		foreach(GameObject o in PlayerLoop.scene){
			string at = o.name + " " + o.transform.position;
			foreach(Renderer renderer in o.GetComponents<Renderer>()){
				string line = at + " " + (renderer.material == null ? "-" : renderer.material.name);
				string before;
				if(!seen.TryGetValue(renderer, out before) || before != line){
					seen[renderer] = line;
					shown.AppendLine(line);
				}
			}
			if(o.camera != null && o.camera.enabled && at != view){
				view = at;
				shown.AppendLine(at);
			}
		}
		return shown.ToString();
	}
}
