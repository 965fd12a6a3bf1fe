// Stand-in for the Ricimi UI kit: PopupOpener puts a copy of its popup under the Canvas, Popup.Close
// destroys it, AnimatedButton is a clickable button, and BackgroundMusic fades its volume.
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
    public class AnimatedButton : Button { }

    public class PopupOpener : MonoBehaviour
    {
        public GameObject popupPrefab;

        public void OpenPopup()
        {
            var popup = (GameObject)Instantiate(popupPrefab);
            popup.transform.SetParent(GameObject.Find("Canvas").transform, false);
        }
    }

    public class Popup : MonoBehaviour
    {
        public void Close() => Destroy(gameObject);
    }

    public class BackgroundMusic : MonoBehaviour
    {
        public static BackgroundMusic Instance;
        public float volume = 1;

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void FadeIn() => DOTween.To(v => volume = v, volume, 1, 1);
        public void FadeOut() => DOTween.To(v => volume = v, volume, 0, 1);
    }
}
