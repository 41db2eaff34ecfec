/*
 * Every frame, unless paused, Update turns the body with the mouse and decides whether sprinting
 * holds. Only while grounded does it set the move velocity from the axes. Gravity then comes off
 * the vertical part and the CharacterController moves. A change of sprint state goes to the
 * WeaponManager and CharacterVoiceController fetched in Awake, so both must sit on this object.
 */
using UnityEngine;

// The player's movement on its CharacterController: walks with the movement axes, turns with the mouse, jumps,
// and sprints ("Sprint") for as many seconds as sprinting allows (0: no sprinting).
[RequireComponent(typeof(CharacterController))]
public class FPSWalkerEnhanced : MonoBehaviour {

	public float walkSpeed = 6.0f;
	public float sprintSpeed = 10.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public float lookSpeed = 2.0f;

	private int sprinting;
	private float sprintTimer;
	private bool isSprinting;
	private float speedModifier;
	private bool isPaused;
	private Vector3 moveDirection = Vector3.zero;
	private CharacterController controller;
	private WeaponManager weaponManager;
	private CharacterVoiceController voiceCon;

	void Awake () {
		controller = GetComponent<CharacterController>();
		weaponManager = GetComponent<WeaponManager>();
		voiceCon = GetComponent<CharacterVoiceController>();
	}

	void Update () {
		if (isPaused) {
			return;
		}
		transform.Rotate(0, Input.GetAxis("Mouse X") * lookSpeed, 0);

		// With sprinting 3, holding the button for 3 s brings sprintTimer to 3, sprint turns false
		// and StopSprinting gets 3 / 3 = 1.
		bool sprint = sprinting > 0 && Input.GetButton("Sprint") && sprintTimer < sprinting;
		if (sprint != isSprinting) {
			isSprinting = sprint;
			weaponManager.SetIsSprinting(sprint);
			if (sprint) {
				voiceCon.StartSprinting();
			} else {
				voiceCon.StopSprinting(sprintTimer / sprinting);
			}
		}
		//a spent sprint comes back only once the button is let go
		sprintTimer = sprint ? sprintTimer + Time.deltaTime : Input.GetButton("Sprint") ? sprintTimer : Mathf.Max(0, sprintTimer - Time.deltaTime);

		if (controller.isGrounded) {
			// speedModifier is the running sum of ChangeSpeedModifier calls: after +0.5, walking
			// goes 6 × 1.5 = 9.
			float speed = (isSprinting ? sprintSpeed : walkSpeed) * (1 + speedModifier);
			moveDirection = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"))) * speed;
			if (Input.GetButtonDown("Jump")) {
				moveDirection.y = jumpSpeed;
				voiceCon.JumpEmote();
			}
		}
		// In the air moveDirection keeps the last grounded frame's horizontal velocity, so a jump
		// keeps its heading.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
	}

	public void SetSprinting(int i) {
		sprinting = i;
	}

	public void ChangeSpeedModifier(float f) {
		speedModifier += f;
	}

	public float GetSpeedModifier() {
		return speedModifier;
	}

	public void SetIsPaused(bool b) {
		isPaused = b;
	}
}
