/*
 * Works like the multi-answer dial lock but compares against one answer_text. Visuals support
 * Sprite, Color and Position. On a match it turns off each input object's collider before invoking
 * clear, and clear_flg blocks later checks. A wrong string invokes faild.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class St06_Input_02 : MonoBehaviour
{
    [SerializeField] private Mode mode = Mode.Sprite;
    [SerializeField] private GameObject[] input_objs = null;
    [SerializeField] private SpriteController[] change_sprt = null;
    [SerializeField] private float[] change_transform = null;
    [SerializeField] private Color[] change_color = null;
    /// <summary>
    /// A single string answer; the joined digits must equal it exactly.
    /// </summary>
    public string answer_text;

    public int input_max;
    public bool autocheck;

    private bool clear_flg;
    [SerializeField] private UnityEvent clear = null;
    [SerializeField] private UnityEvent faild = null;
    public int[] input_num { get; set; }

    public enum Mode
    {
        Sprite,
        Color,
        Position,
        Rotation
    };

    // Start is called before the first frame update
    void Start()
    {
        // One digit per input object, all starting at 0.
        input_num = new int[input_objs.Length];
    }

    //ボタン入力時
    public void ToggleInput(int num)
    {
        //判定
        if (num == 100)
        {
            ToggleCheck();
        }
        else if (num == 101)
        {
            TenkeyReset();
        }
        else
        {
            //数値
            if (input_num[num] == input_max - 1)
            {
                input_num[num] = 0;
            }
            else
            {
                input_num[num]++;
            }
            //見た目
            ToggleElement(num);

            //自動鍵判定
            if (autocheck)
            {
                ToggleCheck();
            }
        }
    }

    //見た目？
    void ToggleElement(int num)
    {
        //普通
        if (mode == Mode.Sprite)
        {
            SpriteController spr = input_objs[num].GetComponent<SpriteController>();
            spr.ChangeNum(input_num[num]);
        }
        //数値による色変更
        else if (mode == Mode.Color)
        {
            SpriteRenderer spr = input_objs[num].GetComponent<SpriteRenderer>();
            spr.color = change_color[input_num[num]];
        }
        //縦移動
        else if (mode == Mode.Position)
        {
            Transform tra = input_objs[num].transform;
            float setX = tra.localPosition.x;
            float setY = change_transform[input_num[num]];
            float setZ = tra.localPosition.z;
            tra.localPosition = new Vector3(setX, setY, setZ);
        }
    }

    //テンキーリセット
    public void TenkeyReset()
    {
        //数値
        for (int i = 0; i < input_num.Length; i++)
        {
            // Digits are all 0 after this, so the Position branch below uses change_transform[0].
            input_num[i] = 0;
        }

        //見た目
        for (int i = 0; i < input_objs.Length; i++)
        {
            //普通
            if (mode == Mode.Sprite)
            {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            //数値による色変更
            else if (mode == Mode.Color)
            {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            }
            //縦移動
            else if (mode == Mode.Position)
            {
                Transform tra = input_objs[i].transform;
                float setX = tra.localPosition.x;
                float setY = change_transform[input_num[i]];
                float setZ = tra.localPosition.z;
                tra.localPosition = new Vector3(setX, setY, setZ);
            }
        }
    }

    //チェック(やれよ」
    public void ToggleCheck()
    {
        string check_str = string.Empty;

        // A solved lock ignores further checks, so neither event fires again.
        if (clear_flg)
            return;

        for (int i = 0; i < input_num.Length; i++)
        {
            // [2,5,0] joins to "250"; a digit of 10 or more adds two characters.
            check_str += input_num[i];
        }

        if (check_str == answer_text)
        {
            //ボタン消す
            for (int i = 0; i < input_objs.Length; i++)
            {
                // Objects without a Collider are skipped, so a mix of button types works.
                if (input_objs[i].GetComponent<Collider>() != null)
                {
                    input_objs[i].GetComponent<Collider>().enabled = false;
                }
            }
            clear.Invoke();
            clear_flg = true;
        }
        else
        {
            // faild fires on every mismatch and can run many times before the lock is solved.
            faild.Invoke();
        }

    }

}
