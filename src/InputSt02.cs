/*
 * Checks a five-press sequence against the fixed answer 2, 6, 4, 8, 7, with each button animated
 * by a TweenScale. A press plays the tween forward and disables all colliders. After 0.1 seconds a
 * coroutine reverses the tween and calls BtnCheck. A wrong full sequence clears the presses and
 * tints every button gray for 0.8 seconds, then restores white and turns the colliders back on. A
 * right one sets isclear and invokes okevent.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class InputSt02 : MonoBehaviour
{
    [SerializeField]
    UnityEvent okevent;
    public List<TweenScale> btns;
    public List<Collider> btncols;
    List<int> pushes;
    List<int> answers;
    bool isclear;

    public InputSt02()
    {
        pushes = new List<int>();

        answers = new List<int>() { 2, 6, 4, 8, 7 };
    }

    public void Init()
    {
        pushes.Clear();
    }

    public void OnBtn(int num)
    {
        AudioController.Play("input_btn");
        pushes.Add(num);
        btns[num].PlayForward();

        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;
        }

        StartCoroutine(IBtnAfter(num));
    }

    IEnumerator IBtnAfter(int num)
    {
        yield return new WaitForSeconds(0.1f);
        btns[num].PlayReverse();

        BtnCheck();
    }

    void BtnCheck()
    {
        if (!isclear)
        {
            // The sequence is compared only once five presses are stored; for example, after 2 and
            // 6 the colliders simply come back on.
            if (pushes.Count == answers.Count)
            {
                if (MyExtention.ListEqual(pushes, answers))
                {
                    isclear = true;
                    okevent.Invoke();
                }
                else
                {
                    pushes.Clear();
                    for (int i = 0; i < btns.Count; i++)
                    {
                        // Each tweened button needs a SpriteRenderer on the same GameObject for
                        // this tint.
                        btns[i].GetComponent<SpriteRenderer>().color = Color.gray;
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
    }

    IEnumerator INgAfter()
    {
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < btns.Count; i++)
        {
            btns[i].GetComponent<SpriteRenderer>().color = Color.white;
        }

        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;
        }
    }
}
