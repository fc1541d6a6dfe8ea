/*
 * Key that one gun hit moves onto its sibling's position. A player touching it afterwards toggles
 * the Open flag of linked objects that have an Animator and deactivates the ones without, and the
 * key then disappears. Store runs at Start: it registers the key with GameManager and snapshots
 * the sibling, the key itself, the plain linked objects and the animators' Open flags, and Reset
 * restores all of these.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyBH : Interactable {

	public Transform sibling;

	List<TransformInformation> tInfo = new List<TransformInformation>();

	List<bool> animBool = new List<bool>();

	public GameObject[] linkedObjects;

	public bool hasChangedPlane;

	Animator anim;

	public KeyBH(){}

	public void Start(){
		Store();
	}

	public override void Store(){

			GameManager.instance.interactableList.Add(this);

			// TransformInformation is a struct, so each Add keeps its own copy even though
			// tempInfo is reused.
			TransformInformation tempInfo = new TransformInformation();

			tempInfo.StoreInfo(sibling.transform);
			tInfo.Add(tempInfo);
			tempInfo.StoreInfo(transform);
			tInfo.Add(tempInfo);

			for(int i=0; i<linkedObjects.Length; i++)
			{
				anim = linkedObjects[i].GetComponent<Animator>();

				if(anim)
				{
					// Start open states, recorded only for linked objects that have an Animator, in
					// their order; Reset reads them back in the same order.
					animBool.Add(anim.GetBool("Open"));
				}
				else
				{
					// Plain linked objects, which KeyUse hides, are snapshotted too.
					tempInfo.StoreInfo(linkedObjects[i].transform);
					tInfo.Add(tempInfo);
				}
			}
	}

	public override void Reset(){
		for (int i = 0; i < tInfo.Count; i++){
			tInfo[i].ResetItem();
		}
		// Clearing the flag means the key needs another gun hit before a player can use it.
		hasChangedPlane = false;

		int animIndex = 0;
		for (int i = 0; i < linkedObjects.Length; i++){
			anim = linkedObjects[i].GetComponent<Animator>();
			if(anim)
			{
				anim.SetBool("Open",animBool[animIndex++]);
			}
		}
	}

	public override void Activate(){
		// Later hits do nothing until Reset, so the key moves only once.
		if(!hasChangedPlane){
			this.transform.position = sibling.transform.position;
			hasChangedPlane = true;
		}
	}

	public void KeyUse()
	{
		for (int i = 0; i < linkedObjects.Length; i++){

			anim = linkedObjects[i].GetComponent<Animator>();
			

			if(!anim){
				linkedObjects[i].SetActive(false);
			}
			else
			{
				anim.SetBool("Open", !anim.GetBool("Open"));
			}
			
			
		}
	}

	void OnTriggerEnter2D (Collider2D other) {

		// A player who touches the key before it has been shot sets nothing off.
		if(other.tag == "Player" && hasChangedPlane){
			KeyUse();
			this.gameObject.SetActive(false);
		}
	}
}
