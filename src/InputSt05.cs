/*
 * Records button presses in order and compares them with a five-entry answer once five have been
 * entered. Each press flashes its button object and disables all colliders. After 0.3 seconds
 * IBtnAfter hides the button again and runs NumCheck. NumCheck either clears the puzzle and fires
 * okevent, or, on a full wrong sequence, flashes every button and empties the input. In that case
 * the colliders come back after one more second and a text line is shown through Manager05.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InputSt05 : MonoBehaviour
{
    public Manager05 mana;
    [SerializeField] private UnityEvent okevent;

    public List<GameObject> btn;
    public List<Collider> btncols;

    private List<int> pushes = new List<int>();
    List<int> answers = new List<int> { 4, 2, 1, 3, 0 };

    /// <summary>
    /// Empties the recorded presses only; colliders and button visuals are left as they are.
    /// </summary>
    public void Reset()
    {
        pushes.Clear();
    }

    private bool isclear;
    public void OnBtn(int num)
    {
        mana.TextClose();
        AudioController.Play("input_btn");
        AudioController.Play("statue_move");
        pushes.Add(num);
        btn[num].SetActive(true);
        // Colliders stay off until NumCheck or INgAfter turns them back on, so no second press can
        // be taken during the 0.3-second flash.
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;
        }
        StartCoroutine(IBtnAfter(num));
    }

    IEnumerator IBtnAfter(int num)
    {
        yield return new WaitForSeconds(0.3f);
        btn[num].SetActive(false);
        NumCheck();
    }

    private void NumCheck()
    {
        if (isclear) { return; }

        // Nothing is judged until the count reaches five; shorter sequences only turn input back
        // on.
        if (pushes.Count == answers.Count)
        {
            if (pushes.ListEqual(answers))
            {
                for (int i = 0; i < btncols.Count; i++)
                {
                    btncols[i].enabled = false;
                }
                isclear = true;
                okevent.Invoke();
            }
            else
            {
                AudioController.Play("input_ng");
                AudioController.Play("statue_move");
                // Clearing here means the next press starts a new five-press attempt from the
                // beginning.
                pushes.Clear();
                for (int i = 0; i < btn.Count; i++)
                {
                    btn[i].SetActive(true);
                }
                StartCoroutine(INgAfter());
            }
        }
        else
        {
            for (int i = 0; i < btncols.Count; i++)
            {
                btncols[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// Waits one second with colliders still off so the all-buttons flash finishes before input
    /// resumes.
    /// </summary>
    IEnumerator INgAfter()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < btn.Count; i++)
        {
            btn[i].SetActive(false);
        }
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;
        }
        mana.TextShow("共通セリフ", 4, true);
    }
}
