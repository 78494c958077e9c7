// The host's part, which Unity plays for these scripts: builds each scene in code from the board
// file, then sends the scripts their messages frame by frame from commands typed on standard input.
using System;
using System.IO;
using UnityEngine;

public class Program
{
	// Tile types by x and z; 0 is a blank cell.
	int[,] board = new int[8,6];
	
	/// <summary>
	/// Reads 6 lines of 8 tile types, the top line z = 5, then opens the title scene.
	/// </summary>
	public Program(string[] lines)
	{
		for (int z = 0; z < 6; z++)
		{
			string[] types = lines[5 - z].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			for (int x = 0; x < 8; x++)
				board[x, z] = int.Parse(types[x]);
		}
		Load("intro");
		Send("OnGUI");
	}
	
	public static void Main(string[] args)
	{
		Program game = new Program(File.ReadAllLines(args[0]));
		string line;
		while ((line = Console.ReadLine()) != null)
			game.Command(line);
	}
	
	/// <summary>
	/// Runs one command: "space", "click X Z" or "wait N", then OnGUI once.
	/// </summary>
	public void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 1 && words[0] == "space")
		{
			Input.keyDown = "space";
			Frame();
		}
		else if (words.Length == 3 && words[0] == "click")
		{
			int x = int.Parse(words[1]);
			int z = int.Parse(words[2]);
			foreach (GameObject tile in GameObject.FindGameObjectsWithTag("Tile"))
			{
				if (tile.transform.position.x == x && tile.transform.position.z == z)
					tile.SendMessage("OnMouseDown");
			}
			Frame();
		}
		else if (words.Length == 2 && words[0] == "wait")
		{
			for (int i = int.Parse(words[1]); i > 0; i--)
				Frame();
		}
		Send("OnGUI");
	}
	
	void Frame()
	{
		Send("FixedUpdate");
		Send("Update");
		Input.keyDown = null;
		Follow();
	}
	
	void Send(string message)
	{
		foreach (GameObject thing in GameObject.scene.ToArray())
			thing.SendMessage(message);
	}
	
	// Builds the level a script asked for, if any, in place of the current one.
	void Follow()
	{
		string level = Application.TakeLevel();
		if (level != null) Load(level);
	}
	
	/// <summary>
	/// Builds "intro" or a puzzle scene from the board, then starts every script.
	/// </summary>
	void Load(string level)
	{
		GameObject.scene.Clear();
		GameObject view = new GameObject("Main Camera", "MainCamera", 0, 0);
		Camera cam = view.AddComponent<Camera>();
		if (level == "intro")
		{
			view.AddComponent<AudioSource>();
			view.AddComponent<IntroScript>();
		}
		else
		{
			GameObject control = new GameObject("Control", "Control", 0, 0);
			ControlScript cs = control.AddComponent<ControlScript>();
			control.AddComponent<AudioSource>();
			cs.cam = cam;
			cs.snip = new AudioClip { name = "snip" };
			cs.alarm = new AudioClip { name = "alarm" };
			cs.explode = new AudioClip { name = "explode" };
			cs.victory = new AudioClip { name = "victory" };
			for (int x = 0; x < 8; x++)
			{
				for (int z = 0; z < 6; z++)
				{
					GameObject tile = new GameObject("Tile " + x + "," + z, "Tile", x, z);
					TileScript ts = tile.AddComponent<TileScript>();
					ts.type = board[x, z];
					ts.cuttex = new Material { name = "cuttex" };
					tile.AddComponent<Renderer>();
					if (ts.type == 17 || ts.type == 18)
						new GameObject("Warning " + x + "," + z, "Warning", x, z).AddComponent<ParticleSystem>();
					if (x < 7) Link(x + 0.5f, z);
					if (z < 5) Link(x, z + 0.5f);
				}
			}
		}
		Send("Start");
		Follow();
	}
	
	// A link between two neighbouring cells, with its flow particles.
	void Link(float x, float z)
	{
		GameObject link = new GameObject("Link " + x + "," + z, "Untagged", x, z);
		link.AddComponent<FlowScript>();
		link.AddComponent<ParticleSystem>();
		link.AddComponent<ParticleSystem>();
	}
}
