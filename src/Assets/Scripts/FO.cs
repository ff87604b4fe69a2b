using UnityEngine;

public class FO : MonoBehaviour {
	public float fadeTime = 1.0f; // 経過時間
	// タイマー
	float currentRemainTime;
	// オブジェクトのSpriteRendererを格納するための変数
	SpriteRenderer spRenderer;
	// Use this for initialization
	void Start () {
		// 経過時間を保存.
		currentRemainTime = fadeTime;
		// SpriteRendererを取得
		spRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// タイマーをデクリメント
		currentRemainTime -= Time.deltaTime;
		// Destroy is deferred, so return skips the colour write. Alpha falls linearly: with
		// fadeTime 2, it is 0.75 after 0.5 seconds.
		if (currentRemainTime <= 0)
		{
			// 時間になったらオブジェクトを削除
			Destroy(this.gameObject);
			return;
		}
		// 経過時間から不透明度（アルファ値）を算出
		float alpha = currentRemainTime / fadeTime;
		// オブジェクトの色を取得
		Color color = spRenderer.color;
		// アルファ値を代入
		color.a = alpha;
		// 色情報の保存
		spRenderer.color = color;
	}
}
