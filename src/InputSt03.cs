/*
 * Runs a five-button code entry. Each press flashes that button's sprite and locks every button
 * collider, then after two 0.1 s waits checks the pushes so far against the expected sequence. A
 * full-length correct entry fires okevent once and leaves the buttons locked. A full-length wrong
 * one clears the entry, shows btnerror for 0.5 s, reopens the buttons and asks mana for a line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
public class InputSt03 : MonoBehaviour {

    public Manager03 mana;
    [SerializeField]
    private UnityEvent okevent;
    public List<SpriteRenderer> btns;
    public List<Collider> btncols;
    public GameObject btnerror;

    private List<int> pushes;
    private List<int> answers;

    private bool isinput = false;

    public InputSt03()
    {
        pushes = new List<int>();
        // Expected sequence. For example, pressing 1, 3, 8, 3, 2 is judged only on the fifth
        // press, when the counts first match, and then fails.
        answers = new List<int>() { 1, 3, 8, 3, 1 };
    }

    public void Reset()
    {
        pushes.Clear();
    }

    //ボタンが押された時
    public void OnBtn(int num)
    {
        mana.TextClose();
        AudioController.Play("input_btn");
        //リストに追加
        pushes.Add(num);
        btns[num].enabled = true;
        // Colliders stay off until InputCheck or INgAfter turns them back on, so a second press
        // cannot start while one is pending.
        for(int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = false;
        }
        StartCoroutine(IBtnAfter(num));
    }

    private IEnumerator IBtnAfter(int num)
    {
        yield return new WaitForSeconds(0.1f);
        btns[num].enabled = false;
        yield return new WaitForSeconds(0.1f);
        InputCheck();
    }

    //リストの中身チェック
    private void InputCheck()
    {
        if(!(isinput))
        {
            //リストの数が合っていたら
            if(pushes.Count == answers.Count)
            {
                //入力されたリストの内容が正しければ
                if (MyExtention.ListEqual(pushes,answers))
                {
                    // Set before the invoke so every later check does nothing and the colliders
                    // remain disabled.
                    isinput = true;
                    okevent.Invoke();
                }
                else
                {
                    AudioController.Play("input_ng");
                    pushes.Clear();
                    btnerror.SetActive(true);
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

    private IEnumerator INgAfter()
    {
        yield return new WaitForSeconds(0.5f);
        btnerror.SetActive(false);

        for (int i = 0; i < btncols.Count; i++)
        {
            btncols[i].enabled = true;
        }

        mana.TextShow("共通セリフ", 4);

    }
}
