/*
 * Activate, Reset and Store hooks for the gun and restarts; empty here.
 */
using UnityEngine;

public class Interactable : MonoBehaviour {

	public Interactable(){}

	public virtual void Activate(){}

	public virtual void Reset(){}

	public virtual void Store(){}
}
