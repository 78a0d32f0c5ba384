/*
 * Runs the passphrase-creation flow on a tracked target. OnFound loads the creation canvas once
 * and hooks its mediator's callbacks; the user records audio and writes text, can toggle a preview
 * that plays the recording and types out the text when the target is found, and then uploads. The
 * upload goes in stages: a typed or random passphrase is checked against the server, the two files
 * are uploaded, then a user row and a passphrase row are inserted, with coroutines polling bool
 * flags to move between stages. curcreatepwdStatus gates the handlers, and OnLost moves the canvas
 * to a separate camera and pose.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using DG.Tweening;

using cn.bmob.api;
using cn.bmob.exception;
using cn.bmob.response;
using cn.bmob.http;

using PureMVC.Patterns;

namespace Ralsario.MidFestival
{

    public  class MidFestivalcreatepwdmodelController : MonoSingleton<MidFestivalcreatepwdmodelController>
    {
        /// <summary>
        /// Fetched from the MidFestivalController singleton on every access rather than kept in a
        /// field.
        /// </summary>
        private BmobUnity bmob { get { return MonoSingleton<MidFestivalController>.Instance.Providebmob(); } }

        private   MidFestivalcreatepwdtextcontainer   textcontainer;
        /// <summary>
        /// Cached preview text. Empty means it is read again from the helper on the next preview,
        /// and each finished edit empties it.
        /// </summary>
        private   string character = string.Empty;
        /// <summary>
        /// While this is Upload, tracking changes, recording and preview are ignored until the
        /// success message's callback, or a failed upload, sets Normal again.
        /// </summary>
        private   CreatepwdStatus   curcreatepwdStatus    = CreatepwdStatus.Normal;

        private   Canvas  createpwdCanvas;

        /// <summary>
        /// Camera prefab loaded on the first OnLost and kept for later losses.
        /// </summary>
        private   Camera  lostcamera;

        private   MidFestivalcreatepwdmaincanvasMediator    createpwdmaincanvasMediator;

        /// <summary>
        /// Recording used by preview playback; loaded once and dropped when a new recording is
        /// saved.
        /// </summary>
        private   AudioClip   curcreatepwdAudioclip;
        private   AudioSource createpwdAudio;

        // 数据库操作
        private   MidTableUserData   userdata    = new MidTableUserData();
        private   MidTablePassword   pwddata     = new MidTablePassword();

        /// <summary>
        /// Set by the row-insert callbacks and polled by Waitforuploaddone.
        /// </summary>
        private   bool   userdatainsertsuccess;
        private   bool   userdatainsertExp;

        private   bool   pwddatainsertsuccess;
        private   bool   pwddatainsertExp;

        // 文件上传
        private   bool   isrecorduploadsuccess;
        private   bool   ischaracteruploadsuccess;

        /// <summary>
        /// Must run before a recording ends, so that OnRecordEnd receives the clip, and before an
        /// upload, so the user row carries the device fields.
        /// </summary>
        public  void Init()
        {
            MonoSingleton<SpeechRecognitionController>.Instance.AddRecordendListener(OnRecordEnd);

            Getuserdeviceinfo();
        }

        private void   Getuserdeviceinfo()
        {
            // userdata
            string os   = SystemInfo.operatingSystem;
            string id   = DeviceID.GetID();

            userdata.mobileos   = os;
            userdata.mobileid   = id;
        }

        /// <summary>
        /// Ignored during Upload. The first call loads the canvas, points it at the main camera,
        /// keeps its transform and registers the mediator; later calls only restore the found
        /// transform. Either way the current state is then applied, and that step is what plays a
        /// preview.
        /// </summary>
        public   void  OnFound()
        {
            // 上传过程中禁止进行操作
            if(curcreatepwdStatus == CreatepwdStatus.Upload)
            {
                return;
            }

            if(createpwdCanvas == null)
            {
                string   createpwdkey                =   AssetKeys.Midautumn.UIKeys.createpwdmaincanvas;
                string   createpwdassetfullname      =   "prefabs/UI/midfestival/" + createpwdkey;

                MonoSingleton<UIManager>.Instance.Addresource(createpwdassetfullname);

                createpwdCanvas   =   MonoSingleton<UIManager>.Instance.Getresource(createpwdkey).GetComponent<Canvas>();
                createpwdCanvas.worldCamera   = Camera.main;

                // 基本位置信息
                createpwdCanvas.GetComponent<MidFestivalModelbase>().Keeptransform();

                {
                    // 面板事件
                    MidFestivalcreatepwdmaincanvas  canvas  =   createpwdCanvas.GetComponent<MidFestivalcreatepwdmaincanvas>();

                    // Registration runs whenever the canvas is loaded, but the callbacks are
                    // hooked only once, while the mediator field is still null.
                    Facade.Instance.RegisterMediator(new MidFestivalcreatepwdmaincanvasMediator(canvas));
                    if(createpwdmaincanvasMediator == null)
                    {
                        createpwdmaincanvasMediator   =   Facade.Instance.RetrieveMediator(MidFestivalcreatepwdmaincanvasMediator.NAME) as MidFestivalcreatepwdmaincanvasMediator;

                        createpwdmaincanvasMediator.uploadbtnAction   =   OnClickuploadbtn;
                        createpwdmaincanvasMediator.writepreviewbtnAction   =   OnClickwritepreviewbtn;
                        createpwdmaincanvasMediator.soundrecoringclickdown  =   OnSoundrecordclickdown;
                        createpwdmaincanvasMediator.soundrecoringclickup    =   OnSoundrecordclickup;
                        createpwdmaincanvasMediator.inputonEndedit          =   OnEndinputedit;
                    }
                }
            }
            else
            {
                createpwdCanvas.GetComponent<MidFestivalModelbase>().SetFoundtransform();
            }

            OnFoundcreatepwdmodelStatusAction(curcreatepwdStatus);
        }

        private void   OnClickuploadbtn()
        {
            // Upload is refused in Preview. Answering yes hides the text and calls
            // OnClickwritepreviewbtn, which toggles the state back to Normal, so the next click
            // can upload.
            if(curcreatepwdStatus == CreatepwdStatus.Preview)
            {
                MessageBoxConfirm.Instance.Show("预览状态无法上传，是否进行预览解锁", "是", "否",
                    delegate
                    {
                        // 隐藏正在预览的文字说明，避免遮挡口令
                        if(textcontainer != null) textcontainer.Showtextcontainer(false);

                        // 开启上传功能扫描卡片进行预览
                        OnClickwritepreviewbtn();
                    });

                return;
            }

            // 检查输入
            bool   isok   =   MidFestivalFilehelper.Instance.Canupload();
            // When Canupload returns false, the message asks for a recording and text, and nothing
            // else happens.
            if(!isok)
            {
                MessageBox.Instance.Show("示例工作室", "请录制音频并且写下文字", 3f);
                return;
            }

            // The dialog's confirm action goes through OnClick_PwdOK, and it is also handed
            // OnClick_CreaterandomCNWord, which fills the box with a random word.
            MessageBoxInputfield.Instance.Show("完成输入", "随机口令", delegate
            {
                OnClick_PwdOK(delegate
                {
                    // 更改用户口令
                    string   pwd   =   MessageBoxInputfield.Instance.GetInputboxstr();
                    // The box is read again at this point, and both rows get the same passphrase.
                    pwddata.pwdvalue  =  userdata.pwdvalue   =   pwd;

                    MessageBoxInputfield.Instance.Hide();
                    // Runs inside OnUpload, after its Upload guard but before the state becomes
                    // Upload.
                    StartCoroutine(Waitforuploaddone());
                });
            }, OnClick_CreaterandomCNWord);
        }

        /// <summary>
        /// Clears the row flags and shows the waiting canvas, starting its progress only when the
        /// canvas is newly created. It then polls once a frame until both rows are written, waits
        /// one more frame, removes the canvas and shows the success message. A failure ends it
        /// through OnUploadfailed's StopAllCoroutines.
        /// </summary>
        private IEnumerator  Waitforuploaddone()
        {
            userdatainsertsuccess   =   pwddatainsertsuccess   =   false;

            // 上传开始后添加模态面板,用来阻止其他操作
            var  uploadcanvas	=	MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.Midautumn.UIKeys.waitforuploadcanvas);
            if(uploadcanvas == null)
            {
                MonoSingleton<UIManager>.Instance.Addresource("prefabs/UI/midfestival/" + AssetKeys.Midautumn.UIKeys.waitforuploadcanvas);
                uploadcanvas	=	MonoSingleton<UIManager>.Instance.Getresource(AssetKeys.Midautumn.UIKeys.waitforuploadcanvas);

                // 进度条开始工作
                uploadcanvas.GetComponentInChildren<MidFestivalWaitforuploadcanvas>().DoPrint();
            }

            // 开始写入后台，直到写入成功退出该模态面板
            while(!userdatainsertsuccess || !pwddatainsertsuccess)
            {
                yield return null;
            }

            yield return null;

            MonoSingleton<UIManager>.Instance.Removeresource(AssetKeys.Midautumn.UIKeys.waitforuploadcanvas);

            MessageBox.Instance.Show("示例工作室", "上传成功", 2f, delegate
                {
                    curcreatepwdStatus   =   CreatepwdStatus.Normal;
                });
        }

        /// <summary>
        /// Asks the helper for a non-repeating word from the server; a coroutine then waits for it
        /// and writes it into the dialog's box, where the user still has to confirm it.
        /// </summary>
        private void   OnClick_CreaterandomCNWord()
        {
            MidFestivalFilehelper.Instance.Getnorepeatwordwithserver();

            StartCoroutine(MidFestivalFilehelper.Instance.WaitforCnworddone(delegate (string cnword)
            {
                MessageBoxInputfield.Instance.SetInputboxstr(cnword);
            }));
        }

        private void   OnClick_PwdOK(UnityAction OnStartUpload)
        {
            string   pwd   =   MessageBoxInputfield.Instance.GetInputboxstr();
            // An empty box does nothing, so the dialog is not hidden.
            if(pwd.Equals(string.Empty))
            {
                return;
            }

            // 判断口令是否已经存在
            MidFestivalFilehelper.Instance.Querypwdwordexit(pwd, delegate (bool exit)
                {
                    if(exit)
                    {
                        // 开启确认面板，提示用户输入不合理
                        MessageBoxConfirm.Instance.Show("口令已经存在，是否生成随机口令", "是", "否",
                            delegate
                            {
                                OnClick_CreaterandomCNWord();
                            }, delegate
                            {
                                MessageBoxInputfield.Instance.SetInputboxstr(string.Empty);
                            });
                    }
                    else
                    {
                        OnUpload(OnStartUpload);
                    }
                });
        }

        private void   OnUpload(UnityAction OnStartUpload)
        {
            // A repeated confirmation during an upload starts nothing.
            if(curcreatepwdStatus == CreatepwdStatus.Upload)
            {
                return;
            }

            if(OnStartUpload != null)
            {
                OnStartUpload();
            }

            // Set after OnStartUpload, which has already hidden the dialog and started
            // Waitforuploaddone. From here found, lost, preview and recording are all blocked.
            curcreatepwdStatus   =   CreatepwdStatus.Upload;

            // 监视上传过程是否都已经完成
            StartCoroutine(Waitforfileuploaddone(OnFileuploaddone));
            
            // 上传录音文件
            isrecorduploadsuccess   =   false;
            // The two files upload at the same time. Either failure stops all waiting coroutines
            // and resets the state, and the other request's later callback can still set its own
            // flag.
            MidFestivalFilehelper.Instance.UploadRecord(bmob, delegate (UploadCallbackData rep, BmobException exp)
            {
                // On failure the upload ends and the state goes back to Normal.
                if(exp != null)
                {
                    OnUploadfailed();
                    MessageBox.Instance.Show("示例工作室", "上传录音文件失败", 2);
                    return;
                }

                MyHelper.Instance.MyDebugLog(rep.filename + "---" + rep.url);
                // Stored on the user row that OnFileuploaddone inserts.
                userdata.recordurl  =   rep.url;
                isrecorduploadsuccess   =   true;
            });

            // 上传字符文件
            ischaracteruploadsuccess   =   false;
            MidFestivalFilehelper.Instance.UploadCharacter(bmob, delegate (UploadCallbackData rep, BmobException exp)
                {
                    if(exp != null)
                    {
                        OnUploadfailed();
                        MessageBox.Instance.Show("示例工作室", "上传字符失败", 2);
                        return;
                    }
                
                    MyHelper.Instance.MyDebugLog(rep.filename + "---" + rep.url);
                    userdata.characterurl   =   rep.url;
                    ischaracteruploadsuccess   =   true;
                });
        }

        /// <summary>
        /// Yields before each check, so it notices both flags one frame after the later callback.
        /// It then calls uploaddone once, waits a frame and clears both flags.
        /// </summary>
        private IEnumerator     Waitforfileuploaddone(UnityAction uploaddone)
        {
            while(true)
            {
                yield return null;
                if(ischaracteruploadsuccess && isrecorduploadsuccess)
                {
                    // 上传 userdata pwddata 数据 
                    if(uploaddone != null)
                    {
                        uploaddone();
                    }
                    break;
                }
            }

            yield return null;

            // 状态还原
            ischaracteruploadsuccess   =   false;
            isrecorduploadsuccess      =   false;
 
        }

        /// <summary>
        /// A failed upload or row write stops both waits, removes the waiting canvas and returns to
        /// Normal, so the user can try again.
        /// </summary>
        private void    OnUploadfailed()
        {
            // Stops every coroutine started on this component, including both waiters and any text
            // printer.
            StopAllCoroutines();
            MonoSingleton<UIManager>.Instance.Removeresource(AssetKeys.Midautumn.UIKeys.waitforuploadcanvas);
            curcreatepwdStatus   =   CreatepwdStatus.Normal;
        }

        /// <summary>
        /// Inserts the user row, which holds both file URLs, and then the passphrase row. Each row's
        /// success is recorded in its flag.
        /// </summary>
        private void    OnFileuploaddone()
        {
            // 上传 user data
            userdatainsertsuccess   =   false;
            // A failure logs the exception, ends the upload through OnUploadfailed and shows a
            // message; success sets the flag that Waitforuploaddone polls.
            MidFestivalFilehelper.Instance.InsetData<MidTableUserData>(bmob, MidTableUserData.TABLE_NAME, userdata, delegate (CreateCallbackData rep, BmobException exp)
            {
                if(exp != null)
                {
                    MyHelper.Instance.MyDebugLog("用户表写入数据库失败:" + exp, MyHelper.MsgType.error);
                    OnUploadfailed();
                    MessageBox.Instance.Show("示例工作室", "上传失败", 2);
                    return;
                }
                MyHelper.Instance.MyDebugLog("用户表写入数据库成功");
                userdatainsertsuccess   =   true;
            });

            // 上传 pwd data
            MidFestivalFilehelper.Instance.InsetData<MidTablePassword>(bmob, MidTablePassword.TABLE_NAME, pwddata, delegate(CreateCallbackData rep, BmobException exp)
                {
                    if(exp != null)
                    {
                        MyHelper.Instance.MyDebugLog("口令data写入数据库失败:" + exp, MyHelper.MsgType.error);
                        OnUploadfailed();
                        MessageBox.Instance.Show("示例工作室", "上传失败", 2);
                        return;
                    }
                    MyHelper.Instance.MyDebugLog("口令 data写入数据库成功");
                    pwddatainsertsuccess   =   true;
                });
        }

        /// <summary>
        /// Toggles between Normal and Preview. ispreview is true when leaving Normal: it shows the
        /// text, hides the input box and locks the preview button.
        /// </summary>
        private void    OnClickwritepreviewbtn()
        {
            // 上传过程点击预览按钮无反应
            if(curcreatepwdStatus == CreatepwdStatus.Upload)
            {
                return;
            }
            bool   ispreview   =   curcreatepwdStatus == CreatepwdStatus.Normal;
            if(textcontainer != null)
            {
                textcontainer.Showtextcontainer(ispreview);
            }

            // 输入用文本框处理
            createpwdmaincanvasMediator.ShowInputbox(!ispreview);
            createpwdmaincanvasMediator.Lockpreviewbtn(ispreview);

            // 预览状态下禁止点击预览按钮
            if(curcreatepwdStatus == CreatepwdStatus.Normal)
            {
                curcreatepwdStatus   =   CreatepwdStatus.Preview;
            }
            else if(curcreatepwdStatus == CreatepwdStatus.Preview)
            {
                curcreatepwdStatus   =   CreatepwdStatus.Normal;
            }

            if(ispreview)
            {
                MessageBox.Instance.Show("示例工作室", "请扫描卡片进行预览", 2f);
            }
        }

        /// <summary>
        /// Saves the finished edit to file and empties the cached text, so the next preview reads
        /// the new version.
        /// </summary>
        private void    OnEndinputedit(string str)
        {
            MidFestivalFilehelper.Instance.Writestrtofile(str);
            if(!character.Equals(string.Empty))
            {
                character   =   string.Empty;
            }
        }

        private void   OnSoundrecordclickdown()
        {
            // Recording starts only in Normal; Preview and Upload get a message instead.
            if(curcreatepwdStatus != CreatepwdStatus.Normal)
            {
                MessageBox.Instance.Show("示例工作室", "预览模式或者上传过程无法进行录音", 3f);
                return;
            }

            MyHelper.Instance.MyDebugLog("开始录音");
            MonoSingleton<SpeechRecognitionController>.Instance.Startrecond();
        }

        private void   OnSoundrecordclickup()
        {
            // Outside Normal, stopping is skipped without a message.
            if(curcreatepwdStatus != CreatepwdStatus.Normal)
            {
                // 如果录音过程中，自动退出状态，则调用该函
                return;
            }

            MyHelper.Instance.MyDebugLog("结束录音");
            MonoSingleton<SpeechRecognitionController>.Instance.Stoprecond();
        }
        
        /// <summary>
        /// Asks whether to keep the clip. On yes it is written to file and the preview AudioSource
        /// object and cached clip are dropped, so the next preview loads the new recording; on no
        /// nothing is kept.
        /// </summary>
        private void   OnRecordEnd(AudioClip clip)
        {
            MessageBoxConfirm.Instance.Show("录音结束是否进行保存", "是", "否",
                delegate
                {
                    MidFestivalFilehelper.Instance.Writecliptofile(clip);

                    if(createpwdAudio  != null)
                    {
                        DestroyImmediate(createpwdAudio.gameObject);

                        createpwdAudio  =   null;
                        curcreatepwdAudioclip   =   null;
                    }
                });
        }

        /// <summary>
        /// Applies the state on each find. Normal hides the text, Preview plays and types the saved
        /// content, and Upload has no case, so nothing changes.
        /// </summary>
        private void    OnFoundcreatepwdmodelStatusAction(CreatepwdStatus status)
        {
            switch(status)
            {
                case   CreatepwdStatus.Normal:
                {
                    if(textcontainer != null)
                    {
                        textcontainer.Showtextcontainer(false);
                    }
                    break;
                }
                case   CreatepwdStatus.Preview:
                {
                    // 录音数据预览
                    if(curcreatepwdAudioclip == null)
                    {
                        curcreatepwdAudioclip   =   MidFestivalFilehelper.Instance.GetAudioclipBypreview();
                    }
                    if(createpwdAudio == null)
                    {
                        createpwdAudio  =   new GameObject("createpwdAudio").AddComponent<AudioSource>();
                        createpwdAudio.loop =   false;
                        createpwdAudio.playOnAwake  =   false;
                    }

                    if(createpwdAudio.isPlaying)
                    {
                        createpwdAudio.Stop();
                    }
                    createpwdAudio.PlayOneShot(curcreatepwdAudioclip);

                    // 文字数据预览

                    // 获得文字内容
                    if(character.Equals(string.Empty))
                    {
                        character   =   MidFestivalFilehelper.Instance.GetCharacterBypreview();
                    }

                    // 显示文字面板
                    if(textcontainer == null)
                    {
                        string   key  = AssetKeys.Midautumn.ModelKeys.textcontainer;
                        string   assetfullname  = "prefabs/Model/midfestival/" + key;
                        MonoSingleton<ModelManager>.Instance.Addresource(assetfullname);

                        textcontainer  =   MonoSingleton<ModelManager>.Instance.Getresource(key).GetComponent<MidFestivalcreatepwdtextcontainer>();

                        // 指定位置
                        textcontainer.Keeptransform();
                    }
                    else
                    {
                        textcontainer.Showtextcontainer(true);
                        textcontainer.SetFoundtransform();
                    }

                    // 文字打印效果
                    StopAllCoroutines();
                    // At 0.2 seconds per character, a 25-character text wraps to 27 characters and
                    // takes about 5.4 seconds.
                    StartCoroutine(textcontainer.Printer(character, 0.2f));
                    break;
                }
            }
        }

        /// <summary>
        /// Ignored during Upload. Loads the lost camera on first use, even before the canvas
        /// exists. Once the canvas is loaded, it is rendered with that camera at the lost pose, and
        /// in Preview the text moves as well.
        /// </summary>
        public   void   OnLost()
        {
            // 上传过程中不应该丢失跟踪
            if(curcreatepwdStatus == CreatepwdStatus.Upload)
            {
                return;
            }

            if(lostcamera == null)
            {
                string   cameraKey      =   AssetKeys.CommonKeys.ModelKeys.lostcamera;
                string   trackableassetfullname    = "prefabs/Model/common/camera/" + cameraKey;
                MonoSingleton<ModelManager>.Instance.Addresource(trackableassetfullname);

                lostcamera  =   MonoSingleton<ModelManager>.Instance.Getresource(cameraKey).GetComponent<Camera>();
            }

            if(createpwdCanvas == null)
            {
                return;
            }

            createpwdCanvas.worldCamera   =   lostcamera;

            // 更该transform
            createpwdCanvas.GetComponent<MidFestivalModelbase>().SetLosttransform();

            OnLostcreatepwdmodelStatusAction(curcreatepwdStatus);
        }

        private void    OnLostcreatepwdmodelStatusAction(CreatepwdStatus status)
        {
            switch(status)
            {
                case CreatepwdStatus.Normal:
                {
                    break;
                }
                case   CreatepwdStatus.Preview:
                {
                    // 预览值修正到渲染面板
                    if(textcontainer != null)
                    {
                        textcontainer.SetLosttransform();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Upload blocks found and lost handling, recording and preview; Preview blocks recording
        /// and upload.
        /// </summary>
        public   enum  CreatepwdStatus
        { 
            Normal = 0, 
            Preview, 
            Upload, // 不允许进行任何操作
        }
    }
}
