using UnityEngine;

public class oggscript : MonoBehaviour {
	public static oggscript instanse;
	float asd;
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
			asd = Mathf.Clamp01(nowfede / fedetime);
			if(!Fadeinout){ asd = 1 - asd; }
			var asu = new Texture2D(1,1);
			renderer.material.mainTexture = asu;
			for(int i = 0 ; i < asu.height; i++){
				for(int j = 0 ; j < asu.width ; j++){
					Color a = new Color(FadeColor.r,FadeColor.g,FadeColor.b,asd);
					asu.SetPixel(j,i,a);}
			}
			Destroy(t2d);
			t2d = asu;
			asu.Apply ();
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
