/*
 * Fades a black full-screen overlay to clear by lowering alpha by the frame time on each OnGUI
 * call, so several GUI events in one frame speed the fade.
 */
using UnityEngine;

public class FadeScript : MonoBehaviour
{
	private float alpha = 1f;

	public Texture blackTexture;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		alpha = Mathf.Clamp01(alpha - Mathf.Clamp01(Time.deltaTime));
		GUI.color = new Color(0f, 0f, 0f, alpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackTexture);
	}
}
