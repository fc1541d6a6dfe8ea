/*
 * Object the gun swaps for its sibling: Activate shows the sibling and deactivates this one. While
 * a player touches it, the sibling's velocity follows its own, and a fallingBox returns to spawn
 * at limit's height. It is never added to interactableList, so Restart leaves it as it is.
 */
using UnityEngine;

public class TransfObject : Interactable {

	public GameObject sibling;

	Rigidbody2D rb, sibRb;

	bool playerIsMoving;

	public bool otherHided;

	public bool fallingBox;

	bool hidden;

	public Transform limit;
	public Transform spawn;

	public TransfObject(){}


	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		sibRb = sibling.GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		if(!otherHided && playerIsMoving && !hidden)
		{
			sibRb.velocity = rb.velocity;
		}
		
		if(fallingBox)
		{
			if(transform.position.y <= limit.position.y)
			{
				transform.position = spawn.position;
				rb.velocity = Vector3.zero;
			}
		}
	}

	public override void Activate()
	{
		sibling.SetActive(true);
		otherHided = false;
		this.gameObject.SetActive(false);
	}

	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.tag == "Player")
		{
			playerIsMoving = true;
		}
	}

	void OnCollisionExit2D(Collision2D other) {
		if(other.gameObject.tag == "Player")
		{
			playerIsMoving = false;
		}
	}
}
