/*
 * Keeps this object alive across scene loads instead of destroying it.
 */
using UnityEngine;

public class Dontdestroy : MonoBehaviour
{
    /// <summary>
    /// スクリプトインスタンス生成時処理
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
}
