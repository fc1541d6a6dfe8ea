/*
 * Moves one of two players from its gamepad in FixedUpdate: stick x sets speed and facing, a
 * ground ray allows jumps, gravity builds while airborne, and the result becomes the body's
 * velocity. The gun holder fires with X, and the position is then clamped to a rectangle of the
 * main camera's view. lockPlayer, set by GameManager, stops all of it.
 */
using UnityEngine;

using XInputDotNetPure; // Required in C#

public class PlayerController : MonoBehaviour {

	public bool player2;

	Animator anim;
	Rigidbody2D rb;
	Vector2 movement;

	public Transform rayHelper;
	public Transform gunHelper;

	public float speed, jumpForce;
	float x,y;

	public float progressiveFall=4;

	public float distRay;
	public float maxJumpTime;
	float jumpTimer;

	bool lockJump, canJump;

	RaycastHit2D hit;

	public bool hasGun;

	public float dir;

	Vector3 pos;

	public Vector2 xlimits;
	public Vector2 ylimits;

	public LayerMask layerMask;

	bool lockJumpAnim;

	public bool lockPlayer;

	public bool reset;

	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () {
		// Start runs after every Awake, so Gun.instance is set here.
		if(hasGun){
			Gun.instance.currentPlayer = this;
		}

		Respawn();
	}
	
	void FixedUpdate () {
		if(!lockPlayer)
		{
			x = MoveInput();

			if(x != 0)
			{
				anim.SetBool("Run",true);
				// Facing stays as it was when the stick is centered, and the ±1 x scale flips the
				// sprite and its children.
				dir = (x > 0) ? 1 : -1;
				transform.localScale = new Vector3(dir,1,1);
			}
			else
			{
				anim.SetBool("Run",false);
			}

			movement = new Vector2(x, 0) * speed;
			
			if(!isGrounded())
			{
				// Starting from 0 when leaving ground, the factor grows 0.4 per step and reaches
				// 7.2 after 18 steps, then stops.
				if(progressiveFall<7)
					progressiveFall += .4f;

				// This uses the 3D gravity setting; with a gravity y of -9.81 and factor 7.2,
				// movement.y is about -70.6 before scaling.
				movement.y = Physics.gravity.y * progressiveFall;
			}
			else
			{
				progressiveFall = 0;
			}

			// canJump is set only by isGrounded and cleared once A is released, so holding A
			// carries the jump past leaving the ground until maxJumpTime.
			if(canJump && JumpInput())
			{
				if(!lockJump)
				{
					if(!lockJumpAnim)
						anim.SetTrigger("Jump");

					lockJumpAnim = true;

					jumpTimer += Time.fixedDeltaTime;
		
					if(jumpTimer > maxJumpTime)
					{
						lockJump = true;
					}

					// Lift decays while A is held: jumpForce 100 and jumpTimer 0.2 give 100 -
					// 0.2*250 = 50, and it turns negative after 0.4 seconds.
					movement.y = jumpForce - (jumpTimer*(jumpForce * 2.5f));
				}
			}
			else
			{
				canJump = false;
				jumpTimer = 0;
				lockJump = false;
				lockJumpAnim = false;
			}

			// Scaled by fixedDeltaTime: speed 500 at full stick with a 0.02 step gives 10 units
			// per second.
			rb.velocity = movement * Time.fixedDeltaTime;

			if(hasGun && AttackInput()){
				Gun.instance.FireRay();
			}

			// Viewport units run from 0 to 1 across the screen, so xlimits and ylimits are
			// fractions of the view.
			pos = Camera.main.WorldToViewportPoint(transform.position);

		 	pos.x = Mathf.Clamp(pos.x, xlimits.x, xlimits.y);
		 	pos.y = Mathf.Clamp(pos.y, ylimits.x, ylimits.y);

		 	transform.position = Camera.main.ViewportToWorldPoint(pos);


		 	anim.SetFloat("Weapon",(hasGun) ? 1 : 0);
		}
	}

	float MoveInput()
	{	
		if(player2){
			return GamepadInput.GamePad.GetAxis(GamepadInput.GamePad.Axis.LeftStick, GamepadInput.GamePad.Index.Two, false).x;
		}else{
			return GamepadInput.GamePad.GetAxis(GamepadInput.GamePad.Axis.LeftStick, GamepadInput.GamePad.Index.One, false).x;
		}
	}

	bool JumpInput()
	{	
		if(player2){
			return GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.Two);
		}else{
			return GamepadInput.GamePad.GetButton(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Index.One);
		}
	}

	bool AttackInput()
	{
		if(player2){
			return GamepadInput.GamePad.GetButtonDown(GamepadInput.GamePad.Button.X, GamepadInput.GamePad.Index.Two);
		}else{
			return GamepadInput.GamePad.GetButtonDown(GamepadInput.GamePad.Button.X, GamepadInput.GamePad.Index.One);
		}
	}

	public void ResetJump()
	{
		anim.ResetTrigger("Jump");
	}

	public void Death()
	{
		// Death acts once per life: it clears Reset and reads it back as false, so reset stays off
		// until Respawn sets both to true.
		if(reset){
			anim.SetBool("Reset",false);
			anim.SetTrigger("Death");
			reset = anim.GetBool("Reset");
		}
	}

	public void Respawn()
	{
		anim.SetBool("Reset",true);
		reset = true;
	}

	bool isGrounded()
	{
		// The ground ray is cast along the facing direction, not downward, so where rayHelper sits
		// decides what counts as ground.
		Debug.DrawRay(rayHelper.position, Vector3.right * distRay * dir, Color.red);
		hit = Physics2D.Raycast(rayHelper.position, Vector2.right * dir, distRay, layerMask);

		if(hit.collider != null){
			anim.SetBool("isGrounded",true);
			canJump = true;
			return true;
		}else{
			anim.SetBool("isGrounded",false);
			return false;
		}
	}

	public void ShowMenu(){
		GameManager.instance.ShowMenu(true);
	}
}
