/*
 * Shows a particle effect on the link between two adjacent tiles: it plays while both tiles are
 * powered and stops when either loses power, and flowing keeps Play and Stop from being called
 * every frame.
 */
using UnityEngine;

public class FlowScript : MonoBehaviour 
{
	public ParticleSystem ps1;
	public ParticleSystem ps2;
	
	public TileScript ts1;
	public TileScript ts2;
	
	public bool flowing = false;
	
	// Use this for initialization
	void Start () 
	{
		ParticleSystem[] comps = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ips in comps)
		{
			if (ps1 == null) ps1 = ips;
				else ps2 = ips;
		}
		
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("Tile");
		foreach (GameObject tile in tiles)
		{
			TileScript ts = tile.GetComponent<TileScript>();
			// The object sits half a unit between two tiles: ts1 is the tile below it in z or left
			// of it in x, and ts2 the one above or to the right.
			if (ts.transform.position.x == transform.position.x)
			{
				if (ts.transform.position.z + 0.5f == transform.position.z)
					ts1 = ts;
				else
				if (ts.transform.position.z - 0.5f == transform.position.z)
					ts2 = ts;
			}
			else
			{
				if (ts.transform.position.z == transform.position.z)
				{
					if (ts.transform.position.x + 0.5f == transform.position.x)
						ts1 = ts;
					else
					if (ts.transform.position.x - 0.5f == transform.position.x)
						ts2 = ts;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (flowing)
		{
			if (!ts1.powered || !ts2.powered)
			{
				ps1.Stop();
				ps2.Stop();
				flowing = false;
			}
		}
		else
		{
			if (ts1.powered && ts2.powered)
			{
				ps1.Play();
				ps2.Play();
				flowing = true;
			}
		}
	}
}
