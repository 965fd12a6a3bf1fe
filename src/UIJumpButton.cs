/*
 * Implements a charge-and-release jump. Pressing starts a looping tween that swings the power bar
 * between empty and full every 2 seconds. Releasing stops the tween, disables the button and
 * passes the charge to Jump. Both static flags stay set after a release.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

public class UIJumpButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public Image power;
	public static bool isJump = false;
	private float jumpValue;

	private Tweener jumpTween;
	private Button jumpBT;

	public static bool waitJump;

	// Use this for initialization
	void Start () {
		jumpBT = GetComponent<Button> ();
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (isJump) {
			return;
		}

		jumpValue = 0;
		isJump = true;	

		jumpTween = DOTween.To (delegate(float x) {
			jumpValue = x;
			power.fillAmount = jumpValue / 4f;
		}, jumpValue, 4, 2).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
	}

	public void OnClick() {
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (!isJump) {
			return;
		}

		if (waitJump) {
			return;
		}

		if (jumpTween != null) {
			jumpTween.Kill (false);
		}

		waitJump = true;

		jumpBT.interactable = false;

		jumpTween = null;

		// fillAmount runs 0 to 1, so multiplying by 4 restores the 0 to 4 charge; a half-full bar
		// gives 2.
		Jump.instance.JumpAction (power.fillAmount * 4f);

		jumpValue = 0;
		power.fillAmount = 0;
	}
}
