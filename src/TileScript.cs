/*
 * Holds one grid cell's type, power and cut flags, which ControlScript reads and sets while
 * tracing power. Clicking an uncut wire during a round cuts it and recomputes power.
 */
using UnityEngine;

public class TileScript : MonoBehaviour 
{
	public int type;
	public ControlScript CS;
	public bool iswire = false;
	public Material cuttex;
	public bool powered = false;
	public bool cut = false;
	public ParticleSystem warning;
	
	// Use this for initialization
	void Start () 
	{
		CS = GameObject.FindGameObjectWithTag("Control").GetComponent<ControlScript>();
		
		// Only types 12 and 13 can be cut, which matches how CheckFlow blocks them. Types 17 and
		// 18 take the warning effect at their own x and z.
		if (type == 12 || type == 13) iswire = true;
		else
		if (type == 17 || type == 18)
		{
			GameObject[] warnings = GameObject.FindGameObjectsWithTag("Warning");
			foreach (GameObject warn in warnings)
			{
				if (warn.transform.position.x == transform.position.x)
				{
					if (warn.transform.position.z == transform.position.z)
					{
						warning = warn.GetComponent<ParticleSystem>();
					}
				}
			}
		}
	}
	
	void OnMouseDown ()
	{
		if (CS.ingame && iswire && cut==false)
		{
			cut = true;
			renderer.material = cuttex;
			AudioSource.PlayClipAtPoint(CS.snip, CS.transform.position);
			CS.ResetPower();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
