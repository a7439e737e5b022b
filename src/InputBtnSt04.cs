/*
 * Checks a sequence of button presses against a fixed five-entry answer. OnBtn records the pressed
 * index, lights that button's sprite and turns off every collider. IBtnafter turns the sprite off
 * after 0.1 s, and after another 0.1 s calls BtnCheck, which turns the colliders back on until
 * five presses are stored. A correct full sequence raises okevent and leaves input off. A wrong
 * one clears the presses and flashes every sprite through INgAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputBtnSt04 : MonoBehaviour
{
    public Manager04 mana;
    [SerializeField]
    UnityEvent okevent;
    /// <summary>
    /// btns is indexed by the button number passed to OnBtn, so num must be below btns.Count.
    /// </summary>
    public List<SpriteRenderer> btns;
    public List<Collider> btncols;
    List<int> answers;
    List<int> pushes = new List<int>();
    bool isclear;

    public InputBtnSt04()
    {
        // This is the expected press order; BtnCheck compares only when the press count reaches
        // this list's length of five.
        answers = new List<int>() { 3, 0, 1, 2, 3 };
    }
    public void Init()
    {
        // Only the recorded presses are reset; isclear is left as it is, so after a clear BtnCheck
        // does nothing more.
        pushes.Clear();
    }
    public void OnBtn(int num)
    {
        mana.TextClose();
        AudioController.Play("input_btn");
        pushes.Add(num);
        btns[num].enabled = true;
        // Every collider stays off until BtnCheck runs, so no second press is taken during the 0.2
        // s of feedback.
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;
        }
        StartCoroutine(IBtnafter(num));
    }
    IEnumerator IBtnafter(int num)
    {
        yield return new WaitForSeconds(0.1f);
        btns[num].enabled = false;
        yield return new WaitForSeconds(0.1f);
        BtnCheck();
    }
    void BtnCheck()
    {
        if (!isclear)
        {
            if (pushes.Count == answers.Count)
            {
                // On a match isclear is set and the colliders stay disabled, so the puzzle takes
                // no more input after okevent.
                if (MyExtention.ListEqual(pushes, answers))
                {
                    isclear = true;
                    for (int i = 0; i < btncols.Count; i++)
                    {
                        btncols[i].enabled = false;
                    }
                    okevent.Invoke();
                }
                else
                {
                    AudioController.Play("input_ng");
                    pushes.Clear();
                    for (int i = 0; i < btns.Count; i++)
                    {
                        btns[i].enabled = true;
                    }
                    StartCoroutine(INgAfter());
                }

            }
            else
            {
                // With fewer than five presses stored, input resumes for the next press.
                for (int i = 0; i < btncols.Count; i++)
                {
                    btncols[i].enabled = true;
                }
            }
        }
    }
    IEnumerator INgAfter()
    {
        // Input stays off for 0.5 s while every sprite is lit; then the buttons reset and a common
        // line of dialogue is shown.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < btns.Count; i++)
        {
            btns[i].enabled = false;
        }
        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;
        }
        mana.TextShow("共通セリフ", 4, true);
    }

}
