using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Text on the modal upload panel that types itself out again and again until the panel is removed.
/// </summary>
public  class MidFestivalWaitforuploadcanvas : MonoBehaviour
{
    public  void    DoPrint()
    {
        StartCoroutine(Printer(GetComponent<Text>()));
    }

    private IEnumerator     Printer(Text text)
    {
        string   value  =   text.text;
        while(true)
        {
            for(int   i = 0; i < value.Length + 1; ++i)
            {
                text.text   =   value.Substring(0, i);
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
