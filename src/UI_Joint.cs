/*
 * Shows the current stage number in a label one second after Init starts a coroutine.
 */
using System.Collections;
using UnityEngine;

// ジョイントのUI
public class UI_Joint : MonoBehaviour {
	public GameObject obj;
	public UILabel st_num;
	
	public void Init() {
		StartCoroutine(IInit());
	}
	
	// ステージ数を表示
	IEnumerator IInit() {
		yield return new WaitForSeconds(1);
		st_num.text = GameEngine.stage_num.ToString();
	}
}
