/*
 * Cycles one digit counter per button on each press and checks the counters against a fixed answer
 * list when OK is pressed; a correct answer locks every button collider and fires okevent one time
 * only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputSt07 : MonoBehaviour
{
    [SerializeField]
    UnityEvent okevent;

    public List<SpriteController> btnnums;
    public List<Collider> btncols;
    List<int> pushes = new List<int>()
    {
        0,0,0,0
    };
    List<int> answers = new List<int>()
    {
        1,3,1,0
    };

    /// <summary>
    /// Set on the first correct answer, so later OK presses never fire okevent again.
    /// </summary>
    bool isclear = false;

    public void OnBtn(int num)
    {
        pushes[num]++;
        // The counter wraps to 0 when it reaches the button's sprite count, so a button with 4
        // sprites shows 0, 1, 2, 3, 0.
        if(pushes[num] >= btnnums[num].sprite.Count)
        {
            pushes[num] = 0;
        }

        btnnums[num].ChangeNum(pushes[num]);
    }

    public void OnOkBtn()
    {
        if(!isclear && pushes.ListEqual(answers))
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
