/*
 * Drives the ready screen: both labels blink every half second and show whether their pad holds A,
 * and enabling or disabling queues menu or game music half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ClignoteScript : MonoBehaviour {

	public Text p1;
	public Text p2;

	public bool p1Bool, p2Bool;

	void OnEnable()
	{
		InvokeRepeating("ShowHide",.5f,.5f);
		Invoke("PlayMusic", 0.5f);
	}

	void OnDisable()
	{
		Invoke("PlayMusic2", 0.5f);
	}

	void Update()
	{
		p1Bool = GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.One);
		p2Bool = GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.Two);

		p1.text = p1Bool ? "P1 Ready" : "Press A";
		p2.text = p2Bool ? "P2 Ready" : "Press A";

		// Both pads must hold A in the same frame for GameManager to restart the round.
		if(p1Bool && p2Bool)
		{
			GameManager.instance.Restart();
		}
	}

	void ShowHide()
	{
		p1.enabled = !p1.enabled;
		p2.enabled = !p2.enabled;
	}

	void PlayMusic()
	{
		AudioManager.instance.PlayFXSound("Menu");
	}

	void PlayMusic2()
	{
		AudioManager.instance.PlayFXSound("Game");
	}
}
