/*
 * Fades a full-screen colored overlay: StartAlphaFade sets a countdown, Update rewrites a
 * one-pixel texture with the current alpha each frame, and OnGUI stretches it over the screen
 * while the countdown is nonzero.
 */
using UnityEngine;

public class oggscript : MonoBehaviour {
	public static oggscript instanse;
	float alpha;
	float fedetime;
	float nowfede;
	int nowtext;
	int size = 4;
	Color FadeColor;
	Texture2D t2d;
	bool Fadeinout;

	private void Start () {
		instanse = this;
		t2d = new Texture2D(1,1);
	}

	private void Update () {
		if(Input.GetMouseButtonUp(0)){
			StartAlphaFade(Color.black, true, 2, 0.1f);
			Debug.Log("click");
		}
		if (nowfede != 0) {
			// With duration 2 and delay 0.1 the countdown starts at 2.1, so alpha clamps to 1 for
			// the delay, then falls to 0.5 at 1 second left.
			alpha = Mathf.Clamp01(nowfede / fedetime);
			if(!Fadeinout){ alpha = 1 - alpha; }
			var tex = new Texture2D(1,1);
			renderer.material.mainTexture = tex;
			for(int i = 0 ; i < tex.height; i++){
				for(int j = 0 ; j < tex.width ; j++){
					Color a = new Color(FadeColor.r,FadeColor.g,FadeColor.b,alpha);
					tex.SetPixel(j,i,a);}
			}
			Destroy(t2d);
			t2d = tex;
			tex.Apply ();
			if(nowfede != 0){
				if(nowfede > 0){
					nowfede -= Time.deltaTime;
				}else{
					nowfede = 0;
				}
			}
		}
	}
	public void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay) {
		FadeColor = newScreenOverlayColor;
		Fadeinout = isFadeIn;
		fedetime = fadeDuration;
		nowfede = fadeDuration + fadeDelay;
	}


	void OnGUI () {
		if(nowfede !=0){
		GUI.DrawTexture (new Rect(-10,-10, Screen.width+10 ,Screen.height+10), t2d);}
	}
}
