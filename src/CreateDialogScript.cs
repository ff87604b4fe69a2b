/*
 * Builds the choice dialog's data from scenario lines: each line starting "[DQ" yields its jump
 * label and, from the line after it, the choice text. Awake stores the component in the static
 * field so other scripts can reach it.
 */
using UnityEngine;

/// <summary>
/// 選択肢ダイアログの中身作り.
/// </summary>
public class CreateDialogScript : MonoBehaviour {
	public static CreateDialogScript instanse;

	void Awake() {
		instanse = this;
	}

	/// <summary>
	/// [SQ] から [s] までの行から選択肢を作る.
	/// [0] は配列の長さ、続いて選択肢ごとに飛び先のラベルと選択肢の文.
	/// </summary>
	public string[] CreateDialog(int count, string[] lines) {
		int choices = 0;
		for (int i = 0; i < count; i++) {
			if (lines[i].StartsWith("[DQ")) {
				choices++;
			}
		}
		// Two [DQ lines give 2 × 2 + 1 = 5 slots, so dialog[0] is "5".
		string[] dialog = new string[choices * 2 + 1];
		dialog[0] = dialog.Length.ToString();
		int index = 1;
		for (int i = 0; i < count; i++) {
			if (lines[i].StartsWith("[DQ")) {
				string target = lines[i].Substring(lines[i].IndexOf("target=") + 7);
				// Every ']' is removed and the rest is trimmed, leaving the bare label.
				dialog[index] = target.Replace("]", string.Empty).Trim();
				dialog[index + 1] = lines[i + 1];
				index += 2;
			}
		}
		return dialog;
	}
}
