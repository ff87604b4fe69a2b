/*
 * Draws a box with two level buttons through immediate-mode GUI; clicking either one runs no code.
 */
using UnityEngine;

public class test : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		GUI.Box(new Rect(10f, 10f, 100f, 90f), "Loader Menu");
		if (GUI.Button(new Rect(20f, 40f, 80f, 20f), "Level 1"))
		{
		}
		if (GUI.Button(new Rect(20f, 70f, 80f, 20f), "Level 2"))
		{
		}
	}
}
