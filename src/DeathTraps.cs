/*
 * Kills a player either with a ray cast each frame along raydir, drawn as a line ending at a
 * splash sprite, or, when zone is set, by touching the trigger; both paths call the player's Death
 * and then GameManager.GameOver.
 */
using UnityEngine;

public class DeathTraps : MonoBehaviour {

	public bool zone;
	public LineRenderer lRend;
	public Transform splashSprite;
	public Vector3 raydir;
	RaycastHit2D hit;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		hit = Physics2D.Raycast(transform.position, raydir, Mathf.Infinity);

		lRend.SetPosition(0, transform.position);
		// With no hit, hit.point is the zero vector, so the line and the splash go to the world
		// origin.
		lRend.SetPosition(1, hit.point);

		splashSprite.position = hit.point;

		if(hit.collider != null && hit.collider.tag == "Player"){
			hit.collider.GetComponent<PlayerController>().Death();
			GameManager.instance.GameOver();
		}
	}

	void OnTriggerEnter2D (Collider2D other){
		if(zone){
			if(other.tag == "Player"){
				other.GetComponent<PlayerController>().Death();
				GameManager.instance.GameOver();
			}
		}
	}
}
