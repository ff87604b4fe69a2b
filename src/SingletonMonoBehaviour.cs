using UnityEngine;

/// <summary>
/// シーンに一つだけ置くスクリプトの基底. Instance で参照する.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	public static T Instance;

	protected virtual void Awake() {
		Instance = this as T;
	}
}
