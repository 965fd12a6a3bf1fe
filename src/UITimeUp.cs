/*
 * Shows a pulsing overlay for a bonus period. Set shows the image, raises isBouns and fades it
 * between its alpha and 0.8 in an endless back-and-forth loop; End stops those tweens, hides the
 * image and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

using Ricimi;
using DG.Tweening;

public class UITimeUp : MonoBehaviour {

	public bool isBouns;

	public Image image;

	void Start () {
		image.enabled = false;
		isBouns = false;
	}
	
	public void Set()
	{
		image.enabled = true;
		isBouns = true;
		image.DOFade(0.8f,1.0f).SetLoops(-1, LoopType.Yoyo);
	}

	public void End()
	{
		// Kills all tweens targeting the image, which ends the endless loop started in Set.
		DOTween.Kill(image);
			image.enabled = false;
		isBouns = false;
	}

}
