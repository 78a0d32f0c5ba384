/*
 * Drives the mid-festival password screen. The user types a password; OK looks it up first in the
 * local cache dictionary and otherwise on the server. Once a cached entry is found, scanning is
 * enabled, so a found target plays the recorded audio and types out the stored character text.
 * Init must run before any button or tracking callback, because it builds the canvas and mediator,
 * wires the view callbacks and loads the cache dictionary. curInputstr is the shared key: the OK,
 * server-query and OnFound paths all use the last text reported by the input box.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using cn.bmob.http;
using cn.bmob.response;
using cn.bmob.exception;

namespace Ralsario.MidFestival
{
    public class MidFestivalinputpwdmodelController : MonoSingleton<MidFestivalinputpwdmodelController>
    {
        MidFestivalinputpwdmaincanvas inputpwdmaincanvas;

        MidFestivalinputpwdmaincanvasMediator viewmediator;

        /// <summary>
        /// Entry for the current password. TryGetValue sets it to null when the key is absent, and
        /// OnFound relies on that null to bail out.
        /// </summary>
        Localpath cache;//本地缓存

        MidTableUserData curUserdata;//获取到的服务器数据

        Dictionary<string, Localpath> cachepathdic;

        MidFestivalinputpwddownloadhelper downloadhelper;//下载

        string curInputstr = string.Empty;

        /// <summary>
        /// OnFound and OnLost act only while this is true; Init clears it and a cache hit in
        /// OnClick_OKbtn sets it.
        /// </summary>
        bool scanValid;//控制扫描有效性

        MidFestivalcreatepwdtextcontainer textcontainer;

        AudioClip curcreatepwdAudioclip;

        AudioSource createpwdAudio;

        string character = string.Empty;

        Camera lostcamera;

        public void Init()
        {
            // The canvas is loaded and looked up only once, so repeated Init calls reuse the same
            // instance.
            if (inputpwdmaincanvas == null)
            {
                MonoSingleton<UIManager>.Instance.Addresource("prefabs/UI/midfestival/" + AssetKeys.Midautumn.UIKeys.inputpwdmaincanvas);
                inputpwdmaincanvas = MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.Midautumn.UIKeys.inputpwdmaincanvas).GetComponentInChildren<MidFestivalinputpwdmaincanvas>();
            }

            if (viewmediator == null)
            {
                // Creation and callback registration share this null check, so a second Init does
                // not register the view callbacks twice.
                viewmediator = new MidFestivalinputpwdmaincanvasMediator(inputpwdmaincanvas);

                Facade.Instance.RegisterMediator(viewmediator);

                viewmediator.RegisterViewevent(OnClick_Inputpwdbtn, OnClick_OKbtn, OnClick_Closebtn, OnClick_Backbtn, GetInputboxstr);
            }

            cachepathdic = NoMonoSingleton<MidFestivalFilehelper>.Instance.Getcachepath();

            // Scanning stays off until a password has been resolved from the cache.
            EnableScan(false);
        }

        void GetInputboxstr(string str)
        {
            curInputstr = str;

            Debug.Log("输入的字符:" + str);
        }

        void OnClick_Inputpwdbtn()
        {
            viewmediator.Showinputboxpanel(true);

            if (textcontainer != null)
            {
                textcontainer.Showtextcontainer(false);
            }
        }

        void OnClick_OKbtn()
        {
            //先查询本地有没有
            if (cachepathdic != null)
            {
                bool exit = cachepathdic.ContainsKey(curInputstr);

                if (exit)
                {
                    cachepathdic.TryGetValue(curInputstr, out cache);

                    NoMonoSingleton<MyHelper>.Instance.MyDebugLog("缓存数据:" + cache.pwdword + "--" + cache.characterfullname + "--" + cache.recordfullname, MyHelper.MsgType.normal);

                    viewmediator.Showinputboxpanel(false);

                    MessageBox.Instance.Show("ixvavio", "信息获取完毕,请扫描识别卡进行体验", 3f);

                    // Within this class, this cache-hit branch is the only place that turns
                    // scanning on; the server path ends at the download helper.
                    EnableScan(true);
                }
                else
                {
                    Queryserver();
                }
            }
        }

        void Queryserver()
        {
            // The server work runs as two dependent steps: first confirm the password exists, then
            // fetch the user rows stored under it.
            NoMonoSingleton<MidFestivalFilehelper>.Instance.Querypwdwordexit(curInputstr, (bool exit) =>
            {
                if (!exit)
                {
                    // An unknown password shows a confirm box and clears the input box.
                    MessageBoxConfirm.Instance.Show("请输入有效的口令", "确定", "取消");

                    viewmediator.Setinputboxstr(string.Empty);
                }
                else//有效
                {
                    NoMonoSingleton<MidFestivalFilehelper>.Instance.QueryUsedatabypwdword(curInputstr, (QueryCallbackData<MidTableUserData> rep, BmobException exp) =>
                    {
                        // A failed user-table query is logged and returns, so no download starts.
                        if (exp != null)
                        {
                            NoMonoSingleton<MyHelper>.Instance.MyDebugLog("取数据时，查询用户表失败:" + exp.ToString(), MyHelper.MsgType.normal);
                            return;
                        }
                        else
                        {
                            // Takes the first returned row whose password equals the current
                            // input.
                            curUserdata = rep.results.Find((MidTableUserData data) =>
                            {
                                return data.pwdvalue == curInputstr;
                            });

                            // The download helper is created once, on the first successful query,
                            // and reused afterwards.
                            if (downloadhelper == null)
                            {
                                downloadhelper = new MidFestivalinputpwddownloadhelper();
                            }
                            downloadhelper.BeginDownload(curUserdata);
                        }
                    });

                }
            });
        }

        void OnClick_Closebtn()
        {
            viewmediator.Showinputboxpanel(false);
        }

        void OnClick_Backbtn()
        {
            NoMonoSingleton<ZJUtility>.Instance.CutScene_Unsynchno("scenes/main", SceneloadingController.LoadingTYPE.twoD);
        }

        public void Addcachedic(string key, Localpath item)
        {
            // Dictionary.Add throws on a key that is already present, and this call fails if Init
            // has not yet set the dictionary.
            cachepathdic.Add(key, item);
        }

        public void EnableScan(bool scanValid)
        {
            this.scanValid = scanValid;
        }

        public void OnFound()
        {
            if (!scanValid)
                return;

            // The entry is looked up again by the current input, so text typed after pressing OK
            // changes which entry plays.
            cachepathdic.TryGetValue(curInputstr, out cache);

            if (cache == null)
                return;

            //播放口令
            string fullname = cache.recordfullname;

            curcreatepwdAudioclip = NoMonoSingleton<MidFestivalFilehelper>.Instance.GetAudioclipInputpwd(fullname);

            if (createpwdAudio == null)
            {
                // The audio object is created on the first find, set to neither loop nor play on
                // awake, and reused after that.
                createpwdAudio = new GameObject("createpwdAudio").AddComponent<AudioSource>();
                createpwdAudio.loop = false;
                createpwdAudio.playOnAwake = false;
            }

            // Stopping a clip that is still playing makes a new find restart the audio instead of
            // layering two clips.
            if (createpwdAudio.isPlaying)
            {
                createpwdAudio.Stop();
            }

            createpwdAudio.PlayOneShot(curcreatepwdAudioclip);
            //播放口令

            fullname = cache.characterfullname;
            character = NoMonoSingleton<MidFestivalFilehelper>.Instance.GetCharacterInputpwd(fullname);
            //播放字幕
            if (textcontainer == null)
            {
                string name = AssetKeys.Midautumn.ModelKeys.textcontainer;
                string path = "prefabs/Model/midfestival/" + name;

                MonoSingleton<ModelManager>.Instance.Addresource(path);
                textcontainer = MonoSingleton<ModelManager>.Instance.Getresource(name).GetComponent<MidFestivalcreatepwdtextcontainer>();
                textcontainer.Keeptransform();
            }
            else
            {
                textcontainer.Showtextcontainer(true);
                textcontainer.SetFoundtransform();
            }

            // Stops any printing coroutine this controller started earlier, so two texts never
            // type at once.
            StopAllCoroutines();
            StartCoroutine(textcontainer.Printer(character));
            //播放字幕
        }

        public void OnLost()
        {
            if (!scanValid)
                return;
            //设置一个摄像头保底
            if (lostcamera == null)
            {
                string name = AssetKeys.CommonKeys.ModelKeys.lostcamera;
                string path = "prefabs/Model/common/camera/" + name;
                MonoSingleton<ModelManager>.Instance.Addresource(path);
                lostcamera = MonoSingleton<ModelManager>.Instance.Getresource(name).GetComponent<Camera>();
            }

            // The text container exists only after a first find, hence the null check.
            if (textcontainer != null)
            {
                textcontainer.SetLosttransform();
            }
        }
    }
}
