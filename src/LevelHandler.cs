/*
 * Holds player, ragdoll and character references and a set of bottles. DropBottle lets each bottle
 * fall under physics.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour {
	
	public GameObject PlayerObj ;
	public GameObject PlayerObj2 ;
	public GameObject ragDoll ;
	public GameObject ragDoll2 ;
	public GameObject charObj ;
	public GameObject charObj2 ;
	
	public GameObject[] bottle;
	
	
	
	public void DropBottle()
	{
		for(int i=0;i<bottle.Length;i++)
		{
			if(bottle[i])
			{
				// Unparenting first stops the bottle from following its old parent once it has a
				// Rigidbody. Null entries are skipped.
				bottle[i].transform.parent = null ;
				bottle[i].gameObject.AddComponent<Rigidbody>();
			}
		}
	}
	
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
