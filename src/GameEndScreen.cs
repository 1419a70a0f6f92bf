/*
 * On start, fades a black sprite from opaque to clear while, after one second, revealing five
 * stars one by one with a scale-in and endless rotation wobble. Both coroutines run side by side.
 */
using UnityEngine;
using System.Collections;

public class GameEndScreen : MonoBehaviour {
    public GameObject WinPopup;
    public GameObject LosePopup;

    public Transform[] Stars;
    public tk2dSprite Fade;

    void Start() {
        StartCoroutine("FadingScreen");
		StartCoroutine("ShowStats");
    }

	IEnumerator ShowStats() {
        yield return new WaitForSeconds(1f);

		// Stars must hold at least ten entries: entries 0-4 are revealed, and for each, entry 5+i
		// is hidden.
		for (int i = 0; i < 5; i++) {
            Stars[i].gameObject.SetActive(true);
            Holoville.HOTween.HOTween.From(Stars[i], 0.4f,
                new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(5, 5, 5)).Ease(Holoville.HOTween.EaseType.EaseOutBack));
            Holoville.HOTween.HOTween.From(Stars[i], 0.8f,
                new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0, 0, 100), true).Loops(-1, Holoville.HOTween.LoopType.YoyoInverse).Ease(Holoville.HOTween.EaseType.Linear));
            yield return new WaitForSeconds(0.15f);
            Stars[5 + i].gameObject.SetActive(false);
            yield return new WaitForSeconds(0.7f);
		}
	}

    IEnumerator FadingScreen() {
        float i = 1;
        while (i > 0) {
            Fade.color = new Color(0, 0, 0, i);
            yield return new WaitForSeconds(0.01f);
            // Alpha drops 0.05 per step, so the fade takes about 20 steps.
            i = i - 0.05f;
        }
    }
}
