using UnityEngine;

public class EntityBH : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Constant rightward chase. GameOver sets speed to 0 to stop it.
		transform.position += Vector3.right * Time.deltaTime * speed;
	}

	void OnTriggerEnter2D (Collider2D other){
		// Touching a player kills it and ends the round.
		if(other.tag == "Player"){
			other.GetComponent<PlayerController>().Death();
			GameManager.instance.GameOver();
		}
	}
}
