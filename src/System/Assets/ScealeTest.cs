/*
 * Keeps the camera at a fixed aspect by shrinking its viewport to a centered rectangle, with a
 * static background camera clearing the uncovered bars to a solid color. Start creates that camera
 * once and sets the rect, and Update redoes it when the camera aspect drifts from the target.
 */
using UnityEngine;

public class ScealeTest : MonoBehaviour {

	// Target aspect ratio.
	public Vector2 aspect = new Vector2(16, 9);
	public Color32 backgroundColor = Color.black;
	
	// Internal variables.
	float aspectRate;
	Camera _camera;
	static Camera _backgroundCamera;
	
	void Start () {
		aspectRate = aspect.x / aspect.y;

		_camera = camera;
		CreateBackgroundCamera();
		UpdateScreenRate();
	}

	void CreateBackgroundCamera() {
		Debug.Log ("start");
		// Static, so later instances reuse the first background camera.
		if (_backgroundCamera != null) {
			return;}
		
		var go = new GameObject("Background Color Camera");
		_backgroundCamera = go.AddComponent<Camera>();
		_backgroundCamera.depth = -99; // Below main camera.
		_backgroundCamera.fieldOfView = 1;
		_backgroundCamera.farClipPlane = 1.1f;
		_backgroundCamera.nearClipPlane = 1.0f;
		_backgroundCamera.cullingMask = 0;
		_backgroundCamera.depthTextureMode = DepthTextureMode.None;
		_backgroundCamera.backgroundColor = backgroundColor;
		_backgroundCamera.renderingPath = RenderingPath.VertexLit;
		_backgroundCamera.clearFlags = CameraClearFlags.SolidColor;
		_backgroundCamera.useOcclusionCulling = false;
		go.hideFlags = HideFlags.NotEditable;
		Debug.Log ("MakeCamera");
	}

	void UpdateScreenRate() {
		float deviceRate = aspect.y / aspect.x;
		float screenRate = (float)Screen.height / (float)Screen.width;
		
		// On a 1280x1024 screen, deviceRate 0.5625 is below screenRate 0.8, so height is about
		// 0.703 and the viewport starts at y 0.148.
		if (deviceRate > screenRate)
		{
			// Have transparent bar in left-right.
			float width = screenRate / deviceRate;
			_camera.rect = new Rect((1f - width) * 0.5f, 0, width, 1f);
		}
		else
		{
			// Have transparent bar in top-bottom
			float height = deviceRate / screenRate;
			_camera.rect = new Rect(0, (1f - height) * 0.5f, 1f, height);
		}
	}
	
	bool IsChangeAspect() {
		return _camera.aspect == aspectRate;
	}
	
	void Update() {
		// Returns early while the camera aspect equals the target rate.
		if (IsChangeAspect()) {return;}
		UpdateScreenRate();
		_camera.ResetAspect();
	}
	void OnGUI () {
		GUI.Label(new Rect(100, 100, 100, 100), "end of the world");
	}
}
