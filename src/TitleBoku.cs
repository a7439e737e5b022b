/*
 * Plays the jump animation on tap and blocks retaps, through isanima and the disabled collider,
 * until BokuAnimaEnd restores the wait state.
 */
using UnityEngine;

public class TitleBoku : MonoBehaviour {
	public		Animator	boku;
	private		bool		isanima;
	
	public void OnBoku()
	{
		if(!isanima)
		{
			boku.GetComponent<Collider> ().enabled = false;
			boku.Play ("jump");
			isanima = true;
		}
	}
	
	public void BokuAnimaEnd()
	{
		boku.Play ("wait");
		boku.GetComponent<Collider> ().enabled = true;
		isanima = false;
	}
}
