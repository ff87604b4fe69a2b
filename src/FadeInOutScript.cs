/*
 * Covers the screen with one white 1x1 texture tinted by the caller's color. StartAlphaFade makes
 * the shared object on first use, keeps it across scene loads, and restarts its timer. Update
 * advances timecount and calls onFinish once delay plus duration have passed, and OnGUI derives
 * alpha from the same timecount.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面全体を色で覆うフェード. 自分のオブジェクトを作り、シーンをまたいで残る.
/// フェードイン: すぐに覆い、delay の間そのまま、duration かけて消える.
/// フェードアウト: delay の後 duration かけて覆い、次の呼び出しまで覆ったまま.
/// </summary>
public class FadeInOutScript : MonoBehaviour {
	private static FadeInOutScript instanse;
	private Texture2D t2d;
	private Color color;
	private bool isFadeIn;
	private float duration;
	private float delay;
	private float timecount;
	private bool fadenow;
	private Action onFinish;

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay) {
		StartAlphaFade(color, isFadeIn, duration, delay, null);
	}

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish) {
		if (instanse == null) {
			GameObject obj = new GameObject("FadeInOut");
			DontDestroyOnLoad(obj);
			instanse = obj.AddComponent<FadeInOutScript>();
		}
		instanse.color = color;
		instanse.isFadeIn = isFadeIn;
		instanse.duration = duration;
		instanse.delay = delay;
		instanse.timecount = 0;
		instanse.fadenow = true;
		instanse.onFinish = onFinish;
	}

	void Awake() {
		t2d = new Texture2D(1, 1);
		t2d.name = "fade";
		t2d.SetPixel(0, 0, Color.white);
		t2d.Apply();
	}

	void Update() {
		if (fadenow) {
			timecount += Time.deltaTime;
			if (timecount >= delay + duration) {
				fadenow = false;
				if (onFinish != null) {
					// The field is cleared before the call, so a callback that starts a new fade
					// keeps its own onFinish.
					Action finish = onFinish;
					onFinish = null;
					finish();
				}
			}
		}
	}

	void OnGUI() {
		GUI.depth = -100;
		// With delay 1 and duration 2, at timecount 2 the fade is half done: (2 - 1) / 2 = 0.5.
		float alpha = duration > 0 ? Mathf.Clamp01((timecount - delay) / duration) : 1;
		if (timecount < delay) {
			alpha = 0;
		}
		if (isFadeIn) {
			alpha = 1 - alpha;
		}
		if (alpha > 0) {
			GUI.color = new Color(color.r, color.g, color.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), t2d);
		}
	}
}
