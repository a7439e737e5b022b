/*
 * Runs a dial lock: each indexed button raises its own digit, which wraps at input_max, and the
 * digit is shown by sprite, color, vertical position or Z rotation. ToggleCheck joins the digits
 * into a string and compares it with every answer_text entry, invoking clear on any match and
 * faild otherwise. Codes 100 and 101 run the check and a reset. clear_flg locks the lock after
 * success.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class St06_Input_01 : MonoBehaviour
{
    [SerializeField] private Mode mode = Mode.Sprite;
    [SerializeField] private GameObject[] input_objs = null;
    [SerializeField] private SpriteController[] change_sprt = null;
    [SerializeField] private float[] change_transform = null;
    [SerializeField] private Color[] change_color = null;
    public string[] answer_text;

    /// <summary>
    /// Each digit runs from 0 to input_max-1; the lookup arrays need at least input_max entries for
    /// the chosen mode.
    /// </summary>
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
        // One digit per input object, all starting at 0; ToggleInput needs Start to have run
        // first.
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
        //回転
        else if (mode == Mode.Rotation)
        {
            Transform tra = input_objs[num].transform;
            float setX = tra.localEulerAngles.x;
            float setY = tra.localEulerAngles.y;
            // Only Z is replaced; X and Y keep their current angles.
            float setZ = change_transform[input_num[num]];
            tra.localEulerAngles = new Vector3(setX, setY, setZ);
        }
    }

    //テンキーリセット
    public void TenkeyReset()
    {
        //数値
        for(int i = 0; i < input_num.Length; i++)
        {
            // After this loop every digit is 0, so the Position and Rotation branches below read
            // entry 0.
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
            //回転
            else if (mode == Mode.Rotation)
            {
                Transform tra = input_objs[i].transform;
                float setX = tra.localEulerAngles.x;
                float setY = tra.localEulerAngles.y;
                float setZ = change_transform[input_num[i]];
                tra.localEulerAngles = new Vector3(setX, setY, setZ);
            }
        }
    }

    //チェック(やれよ」
    public void ToggleCheck()
    {
        // Digits are joined as plain text: [1,0,3] gives "103", and a digit of 10 or more adds two
        // characters.
        string check_str = string.Empty;

        // Once solved, every later check returns without invoking either event.
        if (clear_flg)
            return;

        for(int i = 0; i < input_num.Length; i++)
        {
            check_str += input_num[i];
        }

        // Any matching entry counts; after the first match the rest are not checked.
        for(int i = 0; i < answer_text.Length; i++)
        {
            //1つでも回答があえばいい
            if (check_str == answer_text[i])
            {
                clear.Invoke();
                clear_flg = true;
                return;
            }
        }

        faild.Invoke();
    }

}
