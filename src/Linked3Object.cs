/*
 * Object tied to two siblings: while a player touches it, each active sibling's velocity is set to
 * this body's velocity every frame, so the group moves together. A gun hit brings sibling2 back
 * while otherHided is set. Start registers it and snapshots both siblings and itself, and Reset
 * restores them and sets otherHided to true if sibling2 is inactive again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Linked3Object : Interactable {

	public GameObject sibling;
	public GameObject sibling2;

	Rigidbody2D rb, sibRb, sibRb2;

	bool playerIsMoving;

	public bool otherHided;

	public Transform limit;
	public Transform spawn;

	List<TransformInformation> tInfo = new List<TransformInformation>();

	public Linked3Object(){}

	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		sibRb = sibling.GetComponent<Rigidbody2D>();
		sibRb2 = sibling2.GetComponent<Rigidbody2D>();

		Store();
	}

	public override void Store(){

		GameManager.instance.interactableList.Add(this);

		// Each Add stores a struct copy, so one tempInfo serves all three snapshots.
		TransformInformation tempInfo = new TransformInformation();

		tempInfo.StoreInfo(sibling.transform);
		tInfo.Add(tempInfo);
		tempInfo.StoreInfo(sibling2.transform);
		tInfo.Add(tempInfo);
		tempInfo.StoreInfo(transform);
		tInfo.Add(tempInfo);
	}

	public override void Reset(){
		for (int i = 0; i < tInfo.Count; i++){
			tInfo[i].ResetItem();
		}
		otherHided = !sibling2.activeSelf;
	}

	void Update()
	{
		if(playerIsMoving)
		{
			if(sibling.gameObject.activeSelf)
			{
				// playerIsMoving changes only on collisions with Player-tagged objects, so the
				// siblings stop being driven as soon as the player leaves.
				sibRb.velocity = rb.velocity;
			}

			if(sibling2.gameObject.activeSelf)
			{
				sibRb2.velocity = rb.velocity;
			}
		}
	}

	public override void Activate()
	{
		// Acts only while otherHided is set. It then clears it, so later hits do nothing until Reset.
		if(otherHided)
		{
			sibling2.SetActive(true);
			otherHided = false;
		}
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
