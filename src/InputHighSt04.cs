/*
 * Drives a five-button lock in which each press moves one button to its next preset height, and
 * once every button's press count matches the stored answer, all colliders are disabled and
 * okevent fires once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InputHighSt04 : MonoBehaviour
{
    [SerializeField] private UnityEvent okevent;

    public List<Transform> btns;
    public List<Collider> btncols;

    private List<float> poses = new List<float>{ -1.368f,-0.65f,-0.01f,0.64f,1.29f };
    
    private List<int> pushes = new List<int> { 0,0,0,0,0 };
    private List<int> answers = new List<int> { 1,3,4,2,0 };

    /// <summary>
    /// Set on the first match so okevent cannot fire again from later presses.
    /// </summary>
    private bool isclear;
    public void OnBtn(int num)
    {
        AudioController.Play("high_btn");
        pushes[num]++;
        // With five buttons, the fifth press on one button takes its count from 4 to 5, resets it
        // to 0 and returns the button to poses[0].
        if (pushes[num] == btns.Count)
        {
            pushes[num] = 0;
        }
        // Keeps the button's x and uses the press count as an index into poses for its new y.
        btns[num].transform.localPosition = new Vector3(btns[num].localPosition.x, poses[pushes[num]], 0);   
        BtnCheck();
    }

    private void BtnCheck()
    {
        if (!isclear && pushes.ListEqual(answers))
        {
            isclear = true;
            for (int i = 0; i < btncols.Count; i++)
            {
                btncols[i].enabled = false;
            }
            okevent.Invoke();
        }
    }
}
