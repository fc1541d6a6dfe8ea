/*
 * Singleton that owns the round: GameOver freezes the chasing entity and locks both players, and
 * Restart gives the gun back to p1, moves everything to its spawn, resets each registered
 * Interactable, and unlocks the players and entity. Interactables add themselves to
 * interactableList in their own Store.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public PlayerController p1,p2;
	public EntityBH entity;
	[Header("Spawns")]
	[Space(2)]
	public Transform p1Spawn;
	public Transform p2Spawn;
	public Transform camSpawn;
	public Transform entitySpawn;

	bool lose;

	float entityBaseSpeed;

	public GameObject menu;

	public List<Interactable> interactableList = new List<Interactable>();

	void Awake()
	{
		// A second GameManager destroys its whole GameObject.
		if(instance){
			Destroy(this.gameObject);
		}else{
			instance = this;
		}

		lose = false;
		// The speed at load is kept so Restart can restore it after GameOver sets it to 0.
		entityBaseSpeed = entity.speed;
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public void GameOver()
	{
		entity.speed = 0;
		p1.lockPlayer = true;
		p2.lockPlayer = true;
		lose = true;
	}

	public void Restart()
	{	
		ShowMenu(false);

		// SwitchPlayer also swaps the two players' positions, so it has to run before they are
		// moved to their spawns.
		if(Gun.instance.currentPlayer == p2)
			Gun.instance.SwitchPlayer();

		p1.transform.position = p1Spawn.position;
		p2.transform.position = p2Spawn.position;

		Camera.main.transform.position = camSpawn.position;

		entity.transform.position = entitySpawn.position; 

		p1.Respawn();
		p2.Respawn();

		for(int i=0; i<interactableList.Count; i++){
			interactableList[i].Reset();
		}

		p1.lockPlayer = false;
		p2.lockPlayer = false;

		lose = false;

		entity.speed = entityBaseSpeed;
	}

	public void ShowMenu(bool state)
	{
		menu.SetActive(state);
	}
}
