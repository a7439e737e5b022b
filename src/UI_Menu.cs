/*
 * Shows the current stage number in a label one second after Init, and shows or hides the menu
 * object.
 */
using System.Collections;
using UnityEngine;

// メニューのUI
public class UI_Menu : MonoBehaviour {
	public GameObject obj;
	public UILabel stnum;
	
	public void Init() {
		StartCoroutine(IInit());
	}
	
	IEnumerator IInit() {
		yield return new WaitForSeconds(1);
		stnum.text = GameEngine.stage_num.ToString();
	}
	
	// UI_Menuの表示非表示を切り替え
	public void MenuChange(bool enable) { 
		obj.SetActive(enable);
	}
}
