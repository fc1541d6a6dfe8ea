/*
 * Object paired with one sibling, which is activated by a gun hit. While a player touches this
 * object and otherHided is clear, the sibling's velocity follows its own. With fallingBox set, it
 * returns to spawn with zero velocity on reaching limit's height, and a topFallingBox then also
 * deactivates. Start registers it and snapshots it and the sibling for Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinkedObjetcsBH : Interactable {

	public GameObject sibling;

	Rigidbody2D rb, sibRb;

	bool playerIsMoving;

	public bool otherHided;
	public bool fallingBox;

	public Transform limit;
	public Transform spawn;

	public bool topFallingBox;

	List<TransformInformation> tInfo = new List<TransformInformation>();

	public LinkedObjetcsBH(){}

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		sibRb = sibling.GetComponent<Rigidbody2D>();

		Store();
	}

	public override void Store(){

		GameManager.instance.interactableList.Add(this);

		TransformInformation tempInfo = new TransformInformation();

		tempInfo.StoreInfo(sibling.transform);
		tInfo.Add(tempInfo);
		tempInfo.StoreInfo(transform);
		tInfo.Add(tempInfo);
	}

	public override void Reset(){
		print("hi");
		for (int i = 0; i < tInfo.Count; i++){
			tInfo[i].ResetItem();
		}
		// For falling boxes, otherHided keeps its value here, and Activate doesn't change it
		// either.
		if(!fallingBox)
			otherHided = !sibling.activeSelf;
	}

	void Update()
	{
		if(!otherHided && playerIsMoving)
		{
			sibRb.velocity = rb.velocity;
		}

		if(fallingBox)
		{
			// Example: with limit at y -10, a box at -10.2 is moved to spawn on that frame and its
			// velocity cleared.
			if(transform.position.y <= limit.position.y)
			{
				transform.position = spawn.position;
				rb.velocity = Vector3.zero;

				if(topFallingBox)
				{
					this.gameObject.SetActive(false);
				}
			}
		}
	}

	public override void Activate()
	{
		sibling.SetActive(true);

		if(!fallingBox)
			otherHided = false;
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
