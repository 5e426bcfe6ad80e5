using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// one class: the stand-in's scene is shared, so the tests run one after another
public class GameTests {
	static readonly string[] Animals = { "Trex", "Snake", "Dog", "Shark" };

	/// <summary>
	/// Player.Begin clears the scene but not these static fields, so without this a win or current
	/// animal from an earlier test would carry over.
	/// </summary>
	public GameTests(){
		Gioco.Current = 0;
		Gioco.win = 0;
	}

	/// <summary>
	/// The fields and the Inzia click go into one frame; at its end the level is swapped, and the
	/// empty frame after it is the new level's first, in which Start runs.
	/// </summary>
	static void Begin(string fields){
		Player.Begin();
		Player.Play(fields + " Inzia");
		Player.Play("");
	}

	static GameObject[] Items(){
		return PlayerLoop.scene.Where(o => o.name == "Item").ToArray();
	}

	static Vector3 At(string name){
		return GameObject.Find(name).transform.position;
	}

	// far from the labyrinth and from each other
	static void Spread(){
		int k = 0;
		foreach(GameObject item in Items()){
			// With x at -100, -200 and so on, items stand 100 apart, far beyond the sum of two
			// radii of 1, so none of them touches another.
			item.transform.position = new Vector3(-100 * ++k, 1, -100);
		}
		Player.Play("");
		// The frame above fires the trigger exits for the moved items; win is zeroed after it so
		// that the test starts with no win.
		Gioco.win = 0;
	}

	[Fact]
	public void StartScreenStartsALabyrinthOfTheTypedSizeAtLeastTwo(){
		string screen = Player.Begin();
		Assert.Contains("Larghezza", screen);
		Assert.Contains("[Inzia]", screen);
		// The asserts expect field 1 to set x and field 2 to set z at 10 units a cell: 1 rises to
		// the minimum of 2, giving 20, and 4 gives 40.
		Begin("1=1 2=4 3=3");
		Assert.Null(GameObject.Find("Startupper"));
		Vector3 floor = GameObject.Find("Pavimento").transform.localScale;
		Assert.Equal(20, floor.x);
		Assert.Equal(40, floor.z);
		// an empty field or non-digits count as the smallest size
		Begin("1=abc 2= 3=8");
		floor = GameObject.Find("Pavimento").transform.localScale;
		Assert.Equal(20, floor.x);
		Assert.Equal(20, floor.z);
	}

	[Fact]
	public void WallsStandOnTheBorderAndWhereTheGradientIsFlatAndAllStandOnTheLargestRegion(){
		Begin("1=7 2=5 3=8");
		// Reads Genero's private gradiente grid through reflection, so renaming that field breaks
		// this test.
		int[,] g = (int[,])typeof(Genero).GetField("gradiente", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameObject.Find("Gioco").GetComponent<Gioco>());
		List<string> walls = PlayerLoop.scene.Where(o => o.name == "Parete").Select(o => o.transform.position.ToString()).ToList();
		Func<float, float, bool> wall = (x, z) => walls.Contains(new Vector3(x, 5, z).ToString());
		int expected = 0;
		for(int i = 0; i < 7; i++){
			for(int j = 0; j <= 5; j++){
				// Walls across z lie at (10(i+0.5), 5, 10j). The test expects one on each border
				// row, and inside wherever the gradient of the two cells it separates differs by
				// at most 1.
				bool flat = j == 0 || j == 5 || Math.Abs(g[i, j - 1] - g[i, j]) <= 1;
				Assert.Equal(flat, wall(10 * (i + 0.5F), 10 * j));
				expected += flat ? 1 : 0;
			}
		}
		for(int i = 0; i <= 7; i++){
			for(int j = 0; j < 5; j++){
				bool flat = i == 0 || i == 7 || Math.Abs(g[i - 1, j] - g[i, j]) <= 1;
				Assert.Equal(flat, wall(10 * i, 10 * (j + 0.5F)));
				expected += flat ? 1 : 0;
			}
		}
		// Every expected wall has been found, so an equal count means there are no extra walls.
		Assert.Equal(expected, walls.Count);
		int[,] region = new int[7, 5];
		// Entry 0 stands for unvisited cells, so real regions are numbered from 1.
		List<int> sizes = new List<int> { 0 };
		for(int i = 0; i < 7; i++){
			for(int j = 0; j < 5; j++){
				if(region[i, j] != 0){continue;}
				sizes.Add(0);
				Stack<(int, int)> open = new Stack<(int, int)>();
				open.Push((i, j));
				while(open.Count > 0){
					(int x, int y) = open.Pop();
					if(region[x, y] != 0){continue;}
					region[x, y] = sizes.Count - 1;
					sizes[sizes.Count - 1]++;
					// Neighbours are pushed only when no wall lies between them. The border walls
					// always exist, so the indices never leave the grid.
					if(!wall(10 * x + 5, 10 * y + 10)){open.Push((x, y + 1));}
					if(!wall(10 * x + 5, 10 * y)){open.Push((x, y - 1));}
					if(!wall(10 * x + 10, 10 * y + 5)){open.Push((x + 1, y));}
					if(!wall(10 * x, 10 * y + 5)){open.Push((x - 1, y));}
				}
			}
		}
		List<int> placed = Items().Select(o => o.transform.position).Concat(Animals.Select(At))
			.Select(p => region[(int)(p.x / 10), (int)(p.z / 10)]).Distinct().ToList();
		Assert.Single(placed);
		Assert.Equal(sizes.Max(), sizes[placed[0]]);
	}

	[Fact]
	public void ObjectsAreDistinctCompoundsWithTheirShapesMeshAndTheKeyIsNotTheHole(){
		Begin("1=6 2=4 3=12");
		GameObject[] items = Items();
		List<Genero.Composto> compounds = items.Select(o => o.GetComponent<Itembrain>().idealme).ToList();
		// With field 3 set to 12, the count of items must lie between 2 and 12.
		Assert.InRange(items.Length, 2, 12);
		Assert.Equal(compounds.Count, compounds.Distinct().Count());
		string[] shapes = { "Cube", "Cylinder", "Sphere" };
		// The shape index must name the primitive type, whose name CreatePrimitive gives the mesh.
		Assert.All(items, o => Assert.Equal(shapes[o.GetComponent<Itembrain>().idealme.mesh], o.GetComponent<MeshFilter>().mesh.name));
		Assert.Contains(Genero.Key.gameObject, items);
		Assert.Contains(Genero.Hole.gameObject, items);
		Assert.NotSame(Genero.Key, Genero.Hole);
	}

	[Fact]
	public void ObiettiviShowsTheMissionComandiTheCommandsAndChiudiClosesThem(){
		Begin("1=6 2=4 3=5");
		string shown = Player.Play("Obiettivi");
		// The GUI's first line names the current animal, and the Trex is current at the start.
		Assert.StartsWith("Trex\n", shown);
		Assert.Contains("- Obiettivi di missione -", shown);
		foreach(Itembrain item in new[] { Genero.Key, Genero.Hole }){
			Genero.Composto c = item.idealme;
			// Smell 5 is the one value without a scent; 0 to 4 index the scents.
			string smell = c.smell == 5 ? "inodore" : "che profuma di " + new[] { "limone", "violetta", "foglia", "arancia", "rosa" }[c.smell];
			Assert.Contains("di forma " + new[] { "cubica", "cilindrica", "sferica" }[c.mesh] + ", " + new[] { "freddo", "tiepido", "caldo", "incandescente" }[c.termo]
				+ ", " + smell + ", " + new[] { "privo di", "con un debole", "con un modesto", "con un intenso" }[c.tesla], shown);
		}
		Player.Play("Chiudi");
		Assert.DoesNotContain("La tua missione", Player.Play("Comandi"));
		Assert.Contains("Z : ruota personaggio", Player.Play(""));
		Player.Play("Chiudi");
		Assert.DoesNotContain("- Obiettivi di missione -", Player.Play(""));
	}

	[Fact]
	public void ZMakesTheNextAnimalCurrentWithItsCameraAndItsSense(){
		Begin("1=6 2=4 3=5");
		string[] termo = { "Freddo", "Tiepido", "Caldo", "Incandescente" };
		string[] smell = { "Limone", "Violetta", "Foglia", "Arancia", "Rosa", "Inodore" };
		string[] tesla = { "0", "33", "67", "100" };
		for(int k = 1; k <= 4; k++){
			string animal = Animals[k % 4];
			string shown = Player.Play("Z");
			Assert.StartsWith(animal + "\n", shown);
			Assert.Contains(animal + "Camera (", shown);
			// Starting from the Trex, k presses of Z make Animals[k % 4] current. Only that
			// animal's camera is enabled.
			Assert.All(Animals, a => Assert.Equal(a == animal, GameObject.Find(a + "Camera").camera.enabled));
			foreach(GameObject item in Items()){
				Genero.Composto c = item.GetComponent<Itembrain>().idealme;
				List<GameObject> parts = new List<GameObject>();
				foreach(Transform part in item.transform){
					parts.Add(part.gameObject);
				}
				// Children enumerate in the order they were added, so parts[0] is Magfield and
				// parts[1] is Heat.
				Renderer[] senses = { item.GetComponent<MeshRenderer>(), parts[1].GetComponent<MeshRenderer>(), item.GetComponent<ParticleRenderer>(), parts[0].GetComponent<MeshRenderer>() };
				string[] looks = { "Blando", "Termo/" + termo[c.termo], "Smell/" + smell[c.smell], "Tesla/" + tesla[c.tesla] };
				for(int s = 0; s < 4; s++){
					// Sense s is visible only while animal s is current: the Trex sees plain
					// meshes, the Snake heat, the Dog smell and the Shark the magnetic field;
					// every other sense shows Invisibilo.
					Assert.Equal(s == k % 4 ? looks[s] : "Invisibilo", senses[s].material.name);
				}
			}
		}
	}

	[Fact]
	public void ArrowsTurnAndMoveOnlyTheCurrentAnimalAlongItsWay(){
		Begin("1=6 2=4 3=5");
		Vector3[] before = Animals.Select(At).ToArray();
		Player.Play("45 RightArrow");
		// Turning alone must leave every position where it was.
		Assert.Equal(before, Animals.Select(At));
		string shown = Player.Play("10 UpArrow");
		Assert.Contains("TrexCamera (", shown);
		Assert.Equal(before[0].x - 3, At("Trex").x, 3);
		Assert.Equal(before[0].z, At("Trex").z, 3);
		Assert.Equal(before.Skip(1), Animals.Skip(1).Select(At));
		Player.Play("Z");
		Player.Play("10 DownArrow");
		// The Snake is unturned, so going back along -z for 10 frames adds 3 to its z, and the
		// Trex stays where it was.
		Assert.Equal(before[1].z + 3, At("Snake").z, 3);
		Assert.Equal(before[0].x - 3, At("Trex").x, 3);
	}

	[Fact]
	public void SpaceMakesTheTrexCarryWhatItsPrensileTouchesAndLeaveIt(){
		Begin("1=6 2=4 3=5");
		Spread();
		Player.Play("Space");
		GameObject item = Items()[0];
		item.transform.position = At("Prensile");
		// Space here comes in the same frame as the switch away from the Trex. The four Z presses
		// in all bring the Trex back, and the item must not follow it.
		Player.Play("Z Space");
		for(int k = 0; k < 3; k++){
			Player.Play("Z");
		}
		Vector3 left = item.transform.position;
		Player.Play("10 UpArrow");
		Assert.Equal(left, item.transform.position);
		// Once the Trex walks away, the exit trigger must clear what the hand touched.
		Assert.Null(GameObject.Find("Prensile").GetComponent<Sensore>().collidora);
		// Prensile sits at (0, 1, -2) from the unturned Trex, so this spot is 1 unit from it,
		// inside the 2-unit reach of two radii of 1.
		item.transform.position = At("Trex") + new Vector3(0, 1, -3);
		Player.Play("Space");
		string shown = Player.Play("10 UpArrow");
		Assert.Contains("Item " + item.transform.position, shown);
		Player.Play("45 LeftArrow");
		// A carried item keeps its distance of 1 from the hand through the turn.
		Assert.Equal(1, Vector3.Distance(At("Prensile"), item.transform.position), 3);
		Player.Play("Space");
		left = item.transform.position;
		Player.Play("10 UpArrow");
		Assert.Equal(left, item.transform.position);
	}

	[Fact]
	public void TheKeyCarriedBesideTheHoleWinsAndOtherPairsDoNot(){
		Begin("1=6 2=4 3=8");
		Spread();
		GameObject key = Genero.Key.gameObject;
		GameObject hole = Genero.Hole.gameObject;
		GameObject[] others = Items().Where(o => o != key && o != hole).ToArray();
		others[0].transform.position = key.transform.position + new Vector3(1, 0, 0);
		// Each of these two items stands 1 unit from the key or the hole, close enough to touch,
		// but the asserts expect these pairs not to win.
		others[1].transform.position = hole.transform.position + new Vector3(1, 0, 0);
		Assert.DoesNotContain("- Fine missione -", Player.Play(""));
		key.transform.position = At("Prensile");
		// The hole starts 4 units ahead of the key. Ten frames forward carry the key 3 units,
		// leaving 1 between them, less than the 2 needed to touch.
		hole.transform.position = At("Prensile") + new Vector3(0, 0, -4);
		Player.Play("Space");
		Assert.Contains("- Fine missione -\nHAI VINTO! YEEE!!!", Player.Play("10 UpArrow"));
	}
}
