/*
 * Follows the two players horizontally, easing the camera each frame toward an x interpolated
 * between the leftmost and rightmost player, while they are closer than maxDistPlayer; y and z
 * head back to the start position.
 */
using UnityEngine;

public class CameraBH : MonoBehaviour {

	private Vector3 targetPosition;

	public Transform p1, p2;
	[Range(0, 1)] public float interpolationValue;
	public float lerpSpeed;
	public float maxDistPlayer;

	bool inverse;

	// Use this for initialization
	void Start () {
		targetPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(CanMove())
		{
			CheckSlowerPlayer();

			// Example: p1 at x 10, p2 at x 4 and value 0.25 give inverse true and Lerp(4, 10,
			// 0.25) = 5.5.
			if(inverse)
				targetPosition.x = Mathf.Lerp(p2.position.x, p1.position.x, interpolationValue);
			else
				targetPosition.x = Mathf.Lerp(p1.position.x, p2.position.x, interpolationValue);

			
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * lerpSpeed);
		}
	}

	void CheckSlowerPlayer()
	{
		if(p2.position.x>=p1.position.x)
		{
			inverse = false;
		}
		else
		{
			inverse = true;
		}
	}

	bool CanMove()
	{
		// At or beyond maxDistPlayer the camera stays where it is.
		if(maxDistPlayer <= Mathf.Abs(p2.position.x - p1.position.x))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
