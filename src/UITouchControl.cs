/*
 * Drives a touch joystick and keyboard input for the local player through PlayerManager.instance.
 * A press shows the panel at the touch point with the stick centred. Dragging puts the stick under
 * the pointer, clamped to MaxLength from the centre, and while dragging Update sends the scaled
 * stick offset to Move every frame. Release hides the panel and stops drag input.
 */
using UnityEngine;

public class UITouchControl : MonoBehaviour
{
	public float MaxLength = 200;
	public Transform StickTF;
	public UIPanel mUIPanel;
	private float SqrMaxLength;
	private Vector3 direction;
	private bool isDraging;
	public void Start()
	{
		mUIPanel.alpha = 0;
		// The squared limit lets OnDrag compare lengths without a square root.
		SqrMaxLength = MaxLength*MaxLength;
	}

	public void OnEnable() {
		// OnEnable runs before Start, so fields are null-checked here, and the panel is hidden
		// again each time the component is enabled.
		if(StickTF!=null)
		StickTF.localPosition = Vector3.zero;
		if (mUIPanel != null)
			mUIPanel.alpha = 0;
		isDraging = false;
	}
	public void OnPress(bool ispress)
	{
		if (ispress) {
			isDraging = false;
			StickTF.localPosition = Vector3.zero;
			mUIPanel.alpha = 1;
			// Zeroing z puts the panel at world depth 0 under the touch point.
			UICamera.lastWorldPosition.z = 0;
			mUIPanel.transform.position = UICamera.lastWorldPosition;
		} else {
			isDraging = false;
			mUIPanel.alpha = 0;
		}
	}
	public void OnDragStart()
	{
		isDraging = true;
	}
	public void OnDrag(Vector2 delta)
	{
        isDraging = true;
        UICamera.lastWorldPosition.z = 0;
        StickTF.position = UICamera.lastWorldPosition;

        // Clamp example: with MaxLength 200, a stick at (300, 400), length 500, becomes (120,
        // 160).
        if ((StickTF.localPosition).sqrMagnitude > SqrMaxLength) {
            StickTF.localPosition = StickTF.localPosition.normalized *MaxLength;
		}
	}
	public void OnDragOver()
	{
		isDraging = false;
	}

	public void OnClick()
	{
		// A click sends a zero vector to Move.
		PlayerManager.instance.Move(Vector3.zero);
		isDraging = false;
	}

	public void Update()
	{
		if (isDraging) {
			// Dividing by MaxLength gives a vector of length 0 to 1, reaching 1 at the rim.
			direction = (StickTF.localPosition) / MaxLength;
			PlayerManager.instance.Move (direction);
		}
		
		// Each held arrow key makes its own Move call with a unit vector, after any drag call in
		// the same frame.
		if (Input.GetKey (KeyCode.UpArrow))
		{
			PlayerManager.instance.Move (Vector3.up);
		}
		if (Input.GetKey (KeyCode.DownArrow))
		{
			PlayerManager.instance.Move (-Vector3.up);
		}
		if (Input.GetKey (KeyCode.RightArrow))
		{
			PlayerManager.instance.Move (Vector3.right);
		}
		if (Input.GetKey (KeyCode.LeftArrow))
		{
			PlayerManager.instance.Move (-Vector3.right);
		}

		// GetKeyDown fires once per press, so holding W or Space triggers a single event.
		if (Input.GetKeyDown (KeyCode.W))
		{
			PlayerManager.instance.SelfPlayerEvent (PlayerInGameButton.ButtonType.Spit);
		}
		if (Input.GetKeyDown (KeyCode.Space))
		{
			PlayerManager.instance.SelfPlayerEvent (PlayerInGameButton.ButtonType.Devide);
		}

    }
}
