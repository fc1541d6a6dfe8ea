/*
 * Single gun shared by two players. The holder fires rays, and a hit on an Interactable calls its
 * Activate. After maxFire shots, Update hands the gun to the other player: the two players swap
 * positions, the gun is reparented to the new holder, both pads vibrate for half a second through
 * FixedUpdate and the glitch sound plays. Each shot flashes the ray line for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure; // Required in C#

public class Gun : MonoBehaviour {

	public static Gun instance;

	public Transform raySpawn;

	PlayerController p1, p2;

	public PlayerController currentPlayer;

	public LineRenderer lRend;

	RaycastHit2D hit;

	int fireLeft;
	public int maxFire;

	Transform oldParent;

	private Vector3 oldPos;

	bool vibrate;

	Vector3 rayHitPos;

	Interactable interactable;

	void Awake()
	{
		if(instance == null){
			instance = this;
		}else{
			Destroy(this.gameObject);
		}
		ResetFire();

		// SwitchPlayer compares oldParent with p1 to choose the next holder; any parent other than
		// p1 sends the gun to p1.
		oldParent = transform.parent;
	}

	void Start()
	{
		// Start runs after every Awake, so GameManager.instance is already set here.
		p1 = GameManager.instance.p1;
		p2 = GameManager.instance.p2;
	}

	void Update () 
	{	
		// For example, with maxFire 3, the third FireRay brings fireLeft to 0, and the next frame
		// switches holders and refills the count.
		if(fireLeft <= 0)
		{
			SwitchPlayer();
			ResetFire();
		}
	}

	void FixedUpdate()
	{
     	if (vibrate){
        	GamePad.SetVibration(PlayerIndex.One,1,1);
        	GamePad.SetVibration(PlayerIndex.Two,1,1);
     	}else{
     		GamePad.SetVibration(PlayerIndex.One,0,0);
        	GamePad.SetVibration(PlayerIndex.Two,0,0);
     	}
	}

	public void SwitchPlayer()
	{	
		StartCoroutine(VibrateTime());

		transform.parent = null;

		oldPos = p1.transform.position;
		p1.transform.position = p2.transform.position;
		p2.transform.position = oldPos;

		if(oldParent == p1.transform)
		{
			transform.parent = p2.transform;
			p1.hasGun = false;
			p2.hasGun = true;
			currentPlayer = p2;
		}
		else
		{
			transform.parent = p1.transform;
			p2.hasGun = false;
			p1.hasGun = true;
			currentPlayer = p1;
		}

		transform.position = currentPlayer.gunHelper.position;
		// Reparenting keeps the world scale, so localScale is set to one to follow the new
		// holder's facing.
		transform.localScale = Vector3.one;

		oldParent = transform.parent;
	}

	public void FireRay()
	{
		fireLeft--;
		// The ray reaches up to 50 units along the holder's facing, dir being 1 or -1; a miss
		// draws the line at that full length.
		hit = Physics2D.Raycast(raySpawn.position, Vector3.right * currentPlayer.dir, 50);

		if(hit.collider != null)
		{
			rayHitPos = hit.point;

			if(hit.collider.tag == "Interactable"){
				interactable = hit.collider.GetComponent<Interactable>();
				if(interactable != null)
					interactable.Activate();
			}
		}
		else
			rayHitPos = raySpawn.position + Vector3.right * currentPlayer.dir * 50;
		

		// Restarting ShowRay by name gives a quick second shot its own full 0.1 seconds of line,
		// instead of the first shot's coroutine hiding it early.
		StopCoroutine("ShowRay");
		StartCoroutine("ShowRay");
	}

	public void ResetFire()
	{
		fireLeft = maxFire;
	}

	IEnumerator VibrateTime()
    {
        vibrate = true;
        AudioManager.instance.PlayFXSound("GlitchSound");
        yield return new WaitForSeconds(0.5f);
        vibrate = false;
    }

	IEnumerator ShowRay()
	{
		AudioManager.instance.PlayFXSound("Gun");

		lRend.gameObject.SetActive(true);
		lRend.SetPosition(0, raySpawn.position);
		lRend.SetPosition(1, rayHitPos);
		yield return new WaitForSeconds(0.1f);
		lRend.gameObject.SetActive(false);
	}
}
