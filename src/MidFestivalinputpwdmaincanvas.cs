/*
 * Unity view for the passphrase-entry screen. In Start it finds its buttons and input field by
 * child name, and forwards their clicks and the field's end-of-edit text through public
 * UnityAction fields that its mediator sets. It then hides the input and download panels. Its
 * public Show and Set methods rely on Start having run, because the panel and field references are
 * filled there.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using MidFestival = Ralsario.MidFestival;

public  class  MidFestivalinputpwdmaincanvas : MonoBehaviour
{
    public   UnityAction  inputpwdbtndelegate;
    public   UnityAction  okdelegate;
    public   UnityAction  closedelegate;
    public   UnityAction  backdelegate;

    public   UnityAction<string>  inputenddelegate;

    GameObject      inputboxpanel;
    InputField      inputbox;
    
    Transform       downloadpanel;
    Button          backbtn;

    private    void  Start()
    {
        Button   okbtn  =   transform.FindChild("inputpwd btn").GetComponent<Button>();
        okbtn.onClick.AddListener(OnClick_Inputpwdbtn);

        inputbox    =   transform.GetComponentInChildren<InputField>();
        inputbox.onEndEdit.AddListener(Inputendgate);

        inputboxpanel   =   transform.FindChild("inputbox mask panel").gameObject; 

        backbtn  =  transform.FindChild("back").GetComponent<Button>();
        // The value backdelegate holds at this moment is what gets bound, so a later reassignment
        // of the field does not reach the back button.
        backbtn.onClick.AddListener(backdelegate);

        // inoutpwd panel
        okbtn    =  inputboxpanel.transform.FindChild("ok btn").GetComponent<Button>();
        okbtn.onClick.AddListener(OnClick_OKbtn);

        Button   closebtn  =   inputboxpanel.transform.FindChild("close btn").GetComponent<Button>();
        closebtn.onClick.AddListener(OnClick_Closebtn);

        downloadpanel   =   transform.FindChild("download mask panel");

        // Runs last, so both panels start hidden whatever their state in the prefab.
        Initbyself();

    }
    
    /* UnityEvent */
    private void    OnClick_Inputpwdbtn()
    {
        if(inputpwdbtndelegate != null)
        {
            inputpwdbtndelegate();
        }
    }

    private void    OnClick_OKbtn()
    {
        if(okdelegate != null)
        {
            okdelegate();
        }
    }

    public void OnClick_Closebtn()
    {
        if(closedelegate != null)
        {
            closedelegate();
        }
    }

    public  void  OnClick_Backbtn()
    {
        if(backdelegate != null)
        {
            backdelegate();
        }
    }

    private void   Inputendgate(string str)
    {
        if(inputenddelegate != null)
        {
            inputenddelegate(str);
        }
    }

    /* public */
    public     void    Showinputboxpanel(bool enable)
    {
        inputboxpanel.SetActive(enable);
    }

    public     void    Showdownloadpanel(bool enable)
    {
        downloadpanel.gameObject.SetActive(enable);
    }

    public     void    Setinputboxstr(string str)
    {
        inputbox.text   =   str;
    }

    private   void    Initbyself()
    {
        Showinputboxpanel(false);
        Showdownloadpanel(false);
    }
}
