/*
 * Checks a sequence of three button presses against the fixed answer 2, 3, 4. Each press lights
 * that button's sprite and disables every collider. A coroutine turns the sprite off after 0.1
 * seconds and checks 0.2 seconds later. While fewer presses than the answer are stored, the check
 * just turns the colliders back on. A full sequence is compared with MyExtention.ListEqual: a
 * match sets isclear and invokes okevent, after which the colliders stay off, while a mismatch
 * clears the presses and flashes every sprite before input returns.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class InputSt01 : MonoBehaviour
{
    public Manager01 mana;
    [SerializeField]
    UnityEvent okevent;
    public List<SpriteRenderer> btns;
    public List<Collider> btncol;
    List<int> pushes;
    List<int> answers;
    bool isclear;

    public InputSt01()
    {
        // Both lists are created here; answers never changes and OnInit only empties pushes.
        pushes = new List<int>();
        answers = new List<int>() { 2, 3, 4 };
    }

    public void OnInit()
    {
        pushes.Clear();
    }

    public void OnBtn(int num)
    {
        AudioController.Play("high_btn");
        mana.TextClose();
        pushes.Add(num);
        btns[num].enabled = true;

        // Turning off every collider stops a second press before BtnCheck has run for this one.
        for (int i = 0; i < btncol.Count; i++)
        {
            btncol[i].enabled = false;
        }
        StartCoroutine(IBtnChange(num));
    }

    IEnumerator IBtnChange(int num)
    {
        yield return new WaitForSeconds(0.1f);
        btns[num].enabled = false; 

        yield return new WaitForSeconds(0.2f);
        BtnCheck();
    }

    void BtnCheck()
    {
        if (!isclear)
        {
            if (pushes.Count == answers.Count)
            {
                if (MyExtention.ListEqual(pushes, answers))
                {
                    isclear = true;
                    okevent.Invoke();
                }
                else
                {
                    AudioController.Play("input_ng");
                    mana.TextShow("共通セリフ", 4, true);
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
                for (int i = 0; i < btncol.Count; i++)
                {
                    btncol[i].enabled = true;
                }
            }
        }
    }

    IEnumerator INgAfter()
    {
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < btns.Count; i++)
        {
            btns[i].enabled = false;
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < btncol.Count; i++)
        {
            btncol[i].enabled = true;
        }
    }

}
