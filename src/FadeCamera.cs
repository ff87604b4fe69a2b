/*
 * Covers the screen with a black picture whose opacity eases over fadeTime seconds after each flip
 * of FadeSwitch.IsFadeIn. Update restarts timecount and counts it down, and OnGUI turns the time
 * left into alpha, clearing on fade-in and darkening on fade-out.
 */
using UnityEngine;

/// <summary>
/// 背景切り替えのフェード. FadeSwitch.IsFadeIn が変わるたびに fadeTime かけて黒へ、または黒から戻す.
/// その間 fading が true.
/// </summary>
public class FadeCamera : SingletonMonoBehaviour<FadeCamera> {
	public float fadeTime = 2f;
	private bool isFadeIn;
	private float timecount;
	private Texture2D bgblack;

	public bool fading {
		// True as soon as the switch flips, even before Update has seen the flip.
		get { return isFadeIn != FadeSwitch.IsFadeIn || timecount > 0; }
	}

	protected override void Awake() {
		base.Awake();
		isFadeIn = FadeSwitch.IsFadeIn;
	}

	void Start() {
		bgblack = FileLoad.LoadTexture2D("bgimage", "black");
	}

	void Update() {
		if (isFadeIn != FadeSwitch.IsFadeIn) {
			isFadeIn = FadeSwitch.IsFadeIn;
			timecount = fadeTime;
		} else if (timecount > 0) {
			timecount -= Time.deltaTime;
		}
	}

	void OnGUI() {
		GUI.depth = 1;
		float alpha = Mathf.Clamp01(timecount / fadeTime);
		if (!isFadeIn) {
			alpha = 1 - alpha;
		}
		if (alpha > 0) {
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgblack);
		}
	}
}

/// <summary>
/// FadeCamera への切り替えの合図. 値を反転するとフェードが始まる.
/// </summary>
public class FadeSwitch {
	public static bool IsFadeIn = true;
}
