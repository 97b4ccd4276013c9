using UnityEngine;

/// <summary>
/// States of a MyButton: Normal takes a press, Actived is pressed, Disable takes none.
/// </summary>
public enum ButtonState {
	Normal,
	Actived,
	Disable
}

/// <summary>
/// How a MyButton (and MyButtonContainer's children) show the pressed state: by scale or by color.
/// </summary>
public enum ButtonActivedType {
	ChangeScale,
	ChangeColor
}

/// <summary>
/// A button on its GUITexture. A touch (the mouse on the editor platforms) pressed and released on
/// its rect sets isClick; the screen reading it clears it. Each change of state calls the handler of
/// the new state with the button's id.
/// </summary>
public class MyButton : MonoBehaviour {

	public delegate void StateMethod(int id);

	/// <summary>
	/// Passed to the state handlers.
	/// </summary>
	public int id;
	/// <summary>
	/// Set directly it changes nothing shown and calls no handler; setState does both.
	/// </summary>
	public ButtonState state = ButtonState.Normal;
	public ButtonActivedType activedType = ButtonActivedType.ChangeColor;
	public Color normalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public Color activedColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);
	public Vector3 activedScale = new Vector3(1.1f, 1.1f, 1.0f);
	public bool isClick = false;

	public StateMethod normalMethod;
	public StateMethod activedMethod;
	public StateMethod disableMethod;

	private bool isShowActived = false;
	private Vector3 normalScale;
	private int pressFingerId;

	void Update () {
		if (state == ButtonState.Disable) return;
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			if (Input.GetMouseButtonDown(0) && state == ButtonState.Normal && guiTexture.HitTest(Input.mousePosition)) {
				setState(ButtonState.Actived);
			} else if (Input.GetMouseButtonUp(0) && state == ButtonState.Actived) {
				release(guiTexture.HitTest(Input.mousePosition));
			}
			return;
		}
		// Every touch is looked at, so the button takes a second finger while the first one holds
		// the screen to speed up.
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began && state == ButtonState.Normal && guiTexture.HitTest(touch.position)) {
				pressFingerId = touch.fingerId;
				setState(ButtonState.Actived);
			} else if (state == ButtonState.Actived && touch.fingerId == pressFingerId) {
				if (touch.phase == TouchPhase.Ended) release(guiTexture.HitTest(touch.position));
				else if (touch.phase == TouchPhase.Canceled) release(false);
			}
		}
	}

	/// <summary>
	/// Ends a press: a click only when it ends on the button.
	/// </summary>
	void release(bool isOnButton) {
		if (isOnButton) isClick = true;
		setState(ButtonState.Normal);
	}

	public void setState(ButtonState newState) {
		state = newState;
		showActived(state == ButtonState.Actived);
		if (state == ButtonState.Normal && normalMethod != null) normalMethod(id);
		else if (state == ButtonState.Actived && activedMethod != null) activedMethod(id);
		else if (state == ButtonState.Disable && disableMethod != null) disableMethod(id);
	}

	/// <summary>
	/// Shows or takes back the pressed look; the scale it had before the press comes back.
	/// </summary>
	void showActived(bool actived) {
		if (actived == isShowActived) return;
		isShowActived = actived;
		if (activedType == ButtonActivedType.ChangeScale) {
			if (actived) {
				normalScale = transform.localScale;
				transform.localScale = activedScale;
			} else {
				transform.localScale = normalScale;
			}
		} else if (activedType == ButtonActivedType.ChangeColor) {
			guiTexture.color = actived ? activedColor : normalColor;
		}
	}

	public void changeMainTexture(Texture texture) {
		guiTexture.texture = texture;
	}
}
