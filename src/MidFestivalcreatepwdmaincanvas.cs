using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// View for the create-passphrase screen. It forwards the buttons, the record button and the text
/// field to delegates that the mediator sets.
/// </summary>
public  class  MidFestivalcreatepwdmaincanvas : MonoBehaviour
{
    public   UnityAction  uploaddelegate;
    public   UnityAction  previewdelegate;
    public   UnityAction  recorddowndelegate;
    public   UnityAction  recordupdelegate;

    public   UnityAction<string>  inputenddelegate;

    Button          previewbtn;
    GameObject      previewlock;
    InputField      inputbox;

    /// <summary>
    /// Child names must match the prefab.
    /// </summary>
    private    void  Start()
    {
        Button   uploadbtn  =   transform.FindChild("upload btn").GetComponent<Button>();
        uploadbtn.onClick.AddListener(OnClick_Uploadbtn);

        previewbtn   =   transform.FindChild("preview btn").GetComponent<Button>();
        previewbtn.onClick.AddListener(OnClick_Previewbtn);
        previewlock  =   previewbtn.transform.FindChild("lock").gameObject;

        RecordSoundBtn   recordbtn  =   transform.GetComponentInChildren<RecordSoundBtn>();
        recordbtn.clickdown  =   OnRecorddown;
        recordbtn.clickup    =   OnRecordup;

        inputbox    =   transform.GetComponentInChildren<InputField>();
        inputbox.onEndEdit.AddListener(Inputendgate);

        Lockpreviewbtn(false);
    }

    /* UnityEvent */
    private void    OnClick_Uploadbtn()
    {
        if(uploaddelegate != null)
        {
            uploaddelegate();
        }
    }

    private void    OnClick_Previewbtn()
    {
        if(previewdelegate != null)
        {
            previewdelegate();
        }
    }

    private void    OnRecorddown()
    {
        if(recorddowndelegate != null)
        {
            recorddowndelegate();
        }
    }

    private void    OnRecordup()
    {
        if(recordupdelegate != null)
        {
            recordupdelegate();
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
    public     void    ShowInputbox(bool enable)
    {
        inputbox.gameObject.SetActive(enable);
    }

    /// <summary>
    /// The button stays clickable; its lock mark shows while previewing.
    /// </summary>
    public     void    Lockpreviewbtn(bool islock)
    {
        previewlock.SetActive(islock);
    }
}
