using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen fade. Its Image turns opaque while fadeState is In and clear while it is Out.
/// </summary>
public class ScreenFader : MonoBehaviour {
    public enum FadeState { In, Out }
    public FadeState fadeState = FadeState.Out;
    public float fadeSpeed = 1;

	void Update () {
        Image image = GetComponent<Image>();
        Color c = image.color;
        c.a = Mathf.MoveTowards(c.a, fadeState == FadeState.In ? 1 : 0, fadeSpeed * Time.deltaTime);
        image.color = c;
	}
}
