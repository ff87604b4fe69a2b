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
			var asu = new Texture2D(1,1);
			renderer.material.mainTexture = asu;
			for(int i = 0 ; i < asu.height; i++){
				for(int j = 0 ; j < asu.width ; j++){
					Color a = new Color(1,1,1,asd);
					asu.SetPixel(j,i,a);}
			}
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
		fedetime = fadeDuration;
		nowfede = fadeDuration;
	}


	void OnGUI () {
		if(nowfede !=0){
		GUI.DrawTexture (new Rect(-10,-10, Screen.width+10 ,Screen.height+10), t2d);}
	}
}
