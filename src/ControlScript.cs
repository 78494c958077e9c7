/*
 * Runs one grid puzzle: tiles go into an 8 by 6 array by position, and ResetPower traces power
 * from the source tile through CheckFlow at round start and after each wire cut, then sets win or
 * lose from which endpoint tiles are powered. Update starts a round or advances scenes on Space,
 * FixedUpdate runs the round timer and the alarm, explosion and message delays, and OnGUI picks
 * one message from the same flags.
 */
using UnityEngine;

public class ControlScript : MonoBehaviour 
{
	public Camera cam;
	public bool ingame = false;
	public bool win = false;
	public bool lose = false;
	public int gametimer;
	public AudioClip snip;
	public AudioClip alarm;
	public AudioClip explode;
	public AudioClip victory;
	public int countdown;
	public GUISkin gooey;
	public bool deadmessage = false;
	public bool gotemall = false;
	
	/// <summary>
	/// Indexed [x, z] by each tile's world position truncated to int, so tiles must sit at x 0 to 7
	/// and z 0 to 5.
	/// </summary>
	public TileScript[,] TS = new TileScript[8,6];
	
	// Use this for initialization
	void Start () 
	{
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("Tile");
		foreach (GameObject tile in tiles)
		{
			TileScript ts = tile.GetComponent<TileScript>();
			TS[(int)(ts.transform.position.x), (int)(ts.transform.position.z)] = ts;
		}
		
		gametimer = 500;
		
		// A saved state of 1 (lost) or 2 (all puzzles won) skips play and goes straight to the end
		// message.
		if (PlayerPrefs.HasKey("state"))
		{
			if (PlayerPrefs.GetInt("state") == 1)
			{
				gametimer = 0;
				lose = true;
				deadmessage = true;
			}
			else if (PlayerPrefs.GetInt("state") == 2)
			{
				gametimer = 0;
				win = true;
				gotemall = true;
			}
		}
		else PlayerPrefs.SetInt("state", 0);
	}
	
	/// <summary>
	/// Directions are 1 up (+z), 2 right (+x), 3 down (-z) and 4 left (-x), and ignoredir is the
	/// side the caller came from. With flowing false it returns the cost of the cheapest route to
	/// an uncut dead-end tile of type 16 or above, adding one per type 14 or 15 tile, or 99 if
	/// there is none. With flowing true it powers the tiles along that route. Ties go to up, then
	/// right, down, left.
	/// </summary>
	int CheckFlow(int xx, int yy, int ignoredir, bool flowing)
	{
		int up = 99;
		int right = 99;
		int down = 99;
		int left = 99;
		
		int shortest = 99;
		int path = 0;
		
		bool canup = false;
		bool canright = false;
		bool candown = false;
		bool canleft = false;
		
		switch(TS[xx, yy].type)
		{
			case 1:
				canright = true;
				canleft = true;
				break;
			case 14:
				canright = true;
				canleft = true;
				break;
			case 2:
				canup = true;
				candown = true;
				break;
			case 15:
				canup = true;
				candown = true;
				break;
			case 3:
				canup = true;
				canright = true;
				break;
			case 4:
				canright = true;
				candown = true;
				break;
			case 5:
				candown = true;
				canleft = true;
				break;
			case 6:
				canup = true;
				canleft = true;
				break;
			case 7:
				canright = true;
				candown = true;
				canleft = true;
				break;
			case 8:
				canup = true;
				candown = true;
				canleft = true;
				break;
			case 9:
				canup = true;
				canright = true;
				canleft = true;
				break;
			case 10:
				canup = true;
				canright = true;
				candown = true;
				break;
			// Junction tiles open toward each neighbour whose own type has an opening facing back
			// toward this tile.
			case 11:
			case 16:
				if (yy < 5)
				{
					switch(TS[xx,yy+1].type)
					{
						case 2:
						case 4:
						case 5:
						case 7:
						case 8:
						case 10:
						case 11:
						case 13:
						case 15:
							canup = true;
							break;
					}
				}
				if (xx < 7)
				{
					switch(TS[xx+1,yy].type)
					{
						case 1:
						case 5:
						case 6:
						case 7:
						case 8:
						case 9:
						case 11:
						case 12:
						case 14:
							canright = true;
							break;
					}
				}
				if (yy > 0)
				{
					switch(TS[xx,yy-1].type)
					{
						case 2:
						case 3:
						case 6:
						case 8:
						case 9:
						case 10:
						case 11:
						case 13:
						case 15:
							candown = true;
							break;
					}
				}
				if (xx > 0)
				{
					switch(TS[xx-1,yy].type)
					{
						case 1:
						case 3:
						case 4:
						case 7:
						case 9:
						case 10:
						case 11:
						case 12:
						case 14:
							canleft = true;
							break;
					}
				}
				break;
			
			
			case 12:
				if (!TS[xx,yy].cut)
				{
					canright = true;
					canleft = true;
				}
				break;
			case 13:
				if (!TS[xx,yy].cut)
				{
					canup = true;
					candown = true;
				}
				break;
		}
		
		if (yy<5 && ignoredir != 1)
			if (canup) up = CheckFlow(xx,yy+1, 3, false);
		if (xx<7 && ignoredir != 2)
			if (canright) right = CheckFlow(xx+1,yy, 4, false);
		if (yy>0 && ignoredir != 3)
			if (candown) down = CheckFlow(xx,yy-1, 1, false);
		if (xx>0 && ignoredir != 4)
			if (canleft) left = CheckFlow(xx-1,yy, 2, false);
		
		if (up < shortest)
		{
			shortest = up;
			path = 1;	
		}
		if (right < shortest)
		{
			shortest = right;
			path = 2;	
		}
		if (down < shortest)
		{
			shortest = down;
			path = 3;	
		}
		if (left < shortest)
		{
			shortest = left;
			path = 4;	
		}
		
		if (flowing)
		{
			if (shortest < 99)
			{
				TS[xx,yy].powered = true;
				
				switch(path)
				{
					case 1: CheckFlow(xx,yy+1, 3, true); break;
					case 2: CheckFlow(xx+1,yy, 4, true); break;
					case 3: CheckFlow(xx,yy-1, 1, true); break;
					case 4: CheckFlow(xx-1,yy, 2, true); break;
				}
			}
			else
			{
				// With no route onward the tile is still powered unless cut, which is how the tile
				// at the end of the chosen route gets powered.
				if (!TS[xx,yy].cut) TS[xx,yy].powered = true;
			}
		}
		else
		{
			if (shortest == 99)
			{
				// An uncut dead-end tile of type 16 or above is a target at cost 0.
				if (!TS[xx, yy].cut && TS[xx,yy].type >= 16)
					shortest = 0;
			}
			else
			{
				// Example: a type 1 tile entered from the left whose right neighbour is an uncut
				// type 17 tile gets right = 0 and returns 0; a type 14 tile in its place would
				// return 1.
				if (TS[xx, yy].type == 14 || TS[xx, yy].type == 15) shortest++;
			}
		}
		
		return shortest;
	}
	
	public void ResetPower()
	{
		int x,y;
		int i = 0;
		int j = 0;
		
		for (x = 0; x<8; x++)
		{
			for (y = 0; y<6; y++)
			{
					
				if (TS[x,y].type == 16)
				{
					TS[x,y].powered = true;
					i = x;
					j = y;
				}
				else TS[x,y].powered = false;
			}
		}
		
		CheckFlow(i, j, 0, true);
		
		int numbombs = 0;
		
		for (x = 0; x<8; x++)
		{
			for (y = 0; y<6; y++)
			{
				// A powered type 18 tile loses at once; powered type 17 tiles are counted, and the
				// round is won only when none of them is powered.
				if (TS[x,y].powered && TS[x,y].type == 18)
				{
					lose = true;
					TS[x,y].warning.Play();
				}
				else
				if (TS[x,y].powered && TS[x,y].type == 17)
				{
					numbombs++;
				}
			}
		}
	
		if (!lose && numbombs == 0)
		{
			win = true;
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!win && !lose && ingame==false)
		{
			if (Input.GetKeyDown("space"))
			{
		        cam.transform.Rotate(90,0,0);
				ingame = true;
				
				//IMPORTANT - reset the TileScripts settings.
				ResetPower();
				
				audio.Play();
			}
		}
		else
		if (win && Input.GetKeyDown("space"))
		{
			// The persisted "bombs" count picks the next scene: 1 to 3 load puzzle1 to puzzle3,
			// and 4 ends the game and saves state 2.
			int num = PlayerPrefs.GetInt("bombs");
			num++;
			PlayerPrefs.SetInt("bombs", num);
			
			switch (num)
			{
				case 1:
					Application.LoadLevel("puzzle1");
					break;
				case 2:
					Application.LoadLevel("puzzle2");
					break;
				case 3:
					Application.LoadLevel("puzzle3");
					break;
				case 4:
					gotemall = true;
					PlayerPrefs.SetInt("state", 2);
					cam.transform.Rotate(-90,0,0);
					break;
			}
		}
	}
	
	void OnGUI ()
	{
		GUI.skin = gooey;
		
		// Only one message shows, in this order of priority. The counter shows gametimer / 50 + 1,
		// so 120 ticks left shows 3.
		if (ingame && countdown != 500)
			GUI.Box(new Rect(0,0,Screen.width,100), ((gametimer/50)+1).ToString());
		else
		if (deadmessage && countdown <= 0)
			GUI.Box(new Rect(0,(Screen.height/2-50),Screen.width,100), "You are dead.");
		else
		if (!win && !lose)
			GUI.Box(new Rect(0,(Screen.height/2-50),Screen.width,100),"Press Space to start.");
		else
		if (gotemall)
			GUI.Box(new Rect(0,(Screen.height/2-50),Screen.width,100),"You win!");
		else
		if (win)
			GUI.Box(new Rect(0,0,Screen.width,100),"Press Space to continue.");
	}
	
	void FixedUpdate()
	{
		if (countdown > 0) 
		{
			countdown--;
			// After the 100-tick alarm delay the explosion plays, then 150 more ticks pass before
			// OnGUI, which needs countdown at or below 0, shows the death message.
			if (countdown <= 0 && lose && !deadmessage)
			{
				AudioSource.PlayClipAtPoint(explode, transform.position);
				audio.Stop();
				cam.transform.Rotate(-90,0,0);
				deadmessage = true;
				countdown = 150;
			}
		}
			
		// These run before the timer, so a win or loss set by ResetPower during a cut ends the
		// round on the next tick; saving state 1 makes a reopened game show the loss.
		if (lose && ingame == true)
		{
			gametimer = 0;
			ingame = false;
			AudioSource.PlayClipAtPoint(alarm, transform.position);
			countdown = 100;
			PlayerPrefs.SetInt("state", 1);
		}
		
		if (win && ingame == true)
		{
			ingame = false;
			audio.Stop();
			AudioSource.PlayClipAtPoint(victory, transform.position);
			countdown = 200;
		}
		
		if (ingame)
		{
			gametimer--;
			// A win clears ingame before this point, so running out of time means some type 17
			// tile is still powered, and each such tile shows its warning.
			if (gametimer <= 0)
			{
				for (int x = 0; x<8; x++)
				{
					for (int y = 0; y<6; y++)
					{
						if (TS[x,y].powered && TS[x,y].type == 17)
						{
							lose = true;
							TS[x,y].warning.Play();
						}
					}
				}
				
				lose = true;
				ingame = false;
				AudioSource.PlayClipAtPoint(alarm, transform.position);
				countdown = 100;
				PlayerPrefs.SetInt("state", 1);
			}
		}
	}
}
