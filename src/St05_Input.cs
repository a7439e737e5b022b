/*
 * Collects keypad digits into input_text up to input_max and lights one display sprite per digit.
 * The entered string is compared with every entry of answer_text. Key codes 100 and 101 act as the
 * check and reset keys. With autocheck on, reaching input_max checks immediately, and a wrong code
 * is reset before faild fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class St05_Input : MonoBehaviour
{
    public GameObject[] tenkey_obj;
    public GameObject[] display_num;
    public string[] answer_text;
    public int input_cnt { get; set; }
    public int input_max;
    public bool autocheck;
    public string input_text { get; set; }

    [SerializeField] private UnityEvent clear;
    [SerializeField] private UnityEvent faild;

    public void TenkeyInput(int num)
    {
        if (num == 100)
        {
            TenkeyCheck();
            return;
        }
        else if (num == 101)
        {
            TenkeyReset();
            return;
        }
        else
        {
            // At input_max an extra digit is dropped, yet the autocheck below still runs again
            // because the count remains at the maximum.
            if (input_cnt < input_max)
            {
                input_cnt++;
                input_text = input_text + num;
                NumberDisplay();
            }

            if (autocheck)
            {
                if(input_cnt == input_max)
                {
                    TenkeyCheck();
                }
            }
        }
    }

    public void TenkeyReset()
    {
        input_cnt = 0;
        input_text = string.Empty;
        for (int i = 0; i < display_num.Length; i++)
        {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void TenkeyCheck()
    {
        // The first matching answer fires clear and returns, so faild fires only when no entry
        // matches; on success the input is not reset and stays displayed.
        for (int i = 0; i < answer_text.Length; i++)
        {
            if (input_text == answer_text[i])
            {
                clear.Invoke();
                return;
            }
        }
        if (autocheck)
        {
            TenkeyReset();
        }

        faild.Invoke();
    }

    private void NumberDisplay()
    {
        if(display_num.Length == 0) { return; }

        for (int i = 0; i < display_num.Length; i++)
        {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        // Lights the first input_cnt sprites in order, so display_num needs at least input_max
        // entries.
        for (int i = 0; i < input_cnt; i++)
        {
            string num = input_text.Substring(i, 1);
            int getnum = int.Parse(num);
            display_num[i].GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
