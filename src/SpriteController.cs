using System.Collections.Generic;
using UnityEngine;

// 番号でスプライトを切り替える
public class SpriteController : MonoBehaviour {
	public List<Sprite> sprite;

	/// <summary>
	/// num must index into sprite, or List throws ArgumentOutOfRangeException.
	/// </summary>
	public void ChangeNum(int num) {
		GetComponent<SpriteRenderer>().sprite = sprite[num];
	}
}
