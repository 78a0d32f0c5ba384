/*
 * Canvas behaviour for the scene. It wires "showgulingbtn" and the button on its child MP4Player
 * to delegates that the mediator sets. It prepares that player to loop the movie with its RawImage
 * hidden. The "back" button loads scenes/main. The showguling button starts hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TeldavexMaincanvas : MonoBehaviour
{
    Button showgulingbtn;
    public Action showgulingbtnDelegate;

    private const string rootfolder = "teldavex";

    private MP4Player gongyishemovie;
    Button gongyishemoviebtn;

    public Action gongyishemovieDelegate;

    private string moviemp4path
    {
        get
        {
            // On the iPhone player or the OS X editor the file is "movie.mp4"; every other
            // platform loads "movie.m".
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor ? rootfolder + "/videos/movie.mp4" : rootfolder + "/videos/movie.m"; 
        }
    }


    void Start()
    {
        showgulingbtn = transform.FindChild("showgulingbtn").GetComponent<Button>();
        showgulingbtn.onClick.AddListener(OnClick_Showguling);
        Showguling(false);

        // The first MP4Player under the canvas is used, and it must also carry a RawImage and a
        // Button.
        gongyishemovie = this.transform.GetComponentInChildren<MP4Player>();
        gongyishemovie.beloop = true;
        gongyishemovie.GetComponent<RawImage>().enabled = false;
        gongyishemovie.Init(moviemp4path);

        gongyishemoviebtn = gongyishemovie.GetComponent<Button>();
        gongyishemoviebtn.onClick.AddListener(OnClick_gongyishebtn);

        transform.FindChild("back").GetComponent<Button>().onClick.AddListener
        (() =>
            {
                NoMonoSingleton<ZJUtility>.Instance.CutScene_Unsynchno("scenes/main", SceneloadingController.LoadingTYPE.twoD);
            });
    }

    void OnClick_gongyishebtn()
    {
        // A click before a delegate is assigned does nothing.
        if (gongyishemovieDelegate != null)
        {
            gongyishemovieDelegate();
        }
    }

    void OnClick_Showguling()
    {
        if (showgulingbtnDelegate != null)
        {
            showgulingbtnDelegate();
        }
    }


    public void Playmovie()
    {
        // Does nothing before Start has found the player.
        if (gongyishemovie == null)
        {
            return;
        }
        gongyishemovie.Play();
    }

    public void Stopmovie()
    {
        if (gongyishemovie == null)
        {
            return;
        }
        gongyishemovie.Stop();
    }

    public void Showguling(bool beshow)
    {
        // Relies on Start having found showgulingbtn.
        showgulingbtn.gameObject.SetActive(beshow);
    }
}
