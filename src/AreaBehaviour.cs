/*
 * Opens doors while enough objects tagged Interactable rest in this trigger: each entry or exit
 * changes a running count and rechecks it against openCondition.
 */
using UnityEngine;

public class AreaBehaviour : MonoBehaviour {

	public GameObject[] door;

	public float openCondition;
	public float currentConditions;

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Interactable"){
			currentConditions++;
			CheckState();
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Interactable"){
			currentConditions--;
			CheckState();
		}
	}

	void CheckState()
	{
		// With openCondition 2, the second box to enter makes 2 <= 2 and hides every door; when
		// one leaves, the doors come back.
		if(openCondition <= currentConditions)
		{
			for (int i = 0; i < door.Length; i++){							
				door[i].SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < door.Length; i++){					
				door[i].SetActive(true);
				// The sound plays once per door, on every check that falls short, including
				// entries that still leave the count too low.
				AudioManager.instance.PlayFXSound("DoorSound");
			}
		}
	}
}
