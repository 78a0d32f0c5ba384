/*
 * Downloads the text and recording files of a passphrase into its own folder under a platform
 * download root, using two download devices that report to one FilesFactory. Each completion
 * reaches OnDownloadDone, and the second one records the paths in the helper's cache file and in
 * the input controller's dictionary, enables scanning and hides the progress panel. The input
 * mediator is looked up once at construction, so it must already be registered with the facade.
 */
using cn.bmob.api;
using cn.bmob.exception;
using cn.bmob.response;

using PureMVC.Patterns;

using UnityEngine;
using UnityEngine.Events;

namespace Ralsario.MidFestival
{
    public  class MidFestivalinputpwddownloadhelper
    {
        private FilesFactory      filefactory;
        private DownLoadDevice    dldevice;

        // 下载成路径处理
        private string     rootpath = string.Empty;                     // 服务器根路径
        private string     downloadrootfolder = "download";             // 下载根文件夹

        private string     pwdfolder = string.Empty;                    // 口令关联的文件夹

        private string     filepath = string.Empty;                     // 资源文件路径

        private const string characterfilename = "dl_character.txt";    // 文字文件下载后的文件名
        private const string recordfilename = "dl_record.wav";          // 录音文件下载后的文件名
        private string characterfullname = string.Empty;                // 文字完整路径
        private string recordfullname = string.Empty;                   // 录音完整路径


        /// <summary>
        /// Counts finished files of the current download; reset to 0 after the second.
        /// </summary>
        private int        downloadflag;

        private MidFestivalinputpwdmaincanvasMediator      viewmediator;

        public  MidFestivalinputpwddownloadhelper()
        {
            // 初始化文件路径
            rootpath = GetPlatformpath() + "/" + downloadrootfolder;
            FileHelper.Instance.CreateFolder(rootpath);

            filefactory             =   new FilesFactory("文件");
            filefactory.loadAssetDelegate   =   OnDownloadDone;


            // 关联面板
            viewmediator = Facade.Instance.RetrieveMediator(MidFestivalinputpwdmaincanvasMediator.NAME) as MidFestivalinputpwdmaincanvasMediator;
        }

        #region download
        public void   BeginDownload(MidTableUserData curUserdata)
        {
            // 上一次的下载还没完成时不再开始新的下载
            if(dldevice != null)
            {
                return;
            }
            // The passphrase becomes the folder name, so IsInsideRoot checks the combined path
            // before any folder or download is created.
            pwdfolder   =   curUserdata.pwdvalue;                           // 存储下载信息的文件夹
            filepath    =   rootpath + "/" + pwdfolder;                     // 存储下载信息的文件路径
            if(!IsInsideRoot(filepath))
            {
                return;
            }
            FileHelper.Instance.CreateFolder(filepath);

            characterfullname   =   filepath + "/" + characterfilename;     // 下载文字完整名
            recordfullname      =   filepath + "/" + recordfilename;        // 下载录音完整名

            string   downloadcharactername   =   curUserdata.characterurl;  // 下载文字源名
            string   downloadrecordname      =   curUserdata.recordurl;     // 下载录音源名

            // 打开下载进度条，隐藏输入面板
            viewmediator.Showdownloadpanel(true);
            viewmediator.Showinputboxpanel(false);

            // Each device saves one file under filepath with its fixed name; both notify
            // filefactory, whose loadAssetDelegate is OnDownloadDone.
            dldevice  =   filefactory.CreateDownloadDevice();
            dldevice.AddObserver(filefactory);
            dldevice.DownLoadFileFromServer(downloadcharactername, filepath, characterfilename);

            dldevice  =   filefactory.CreateDownloadDevice();
            dldevice.AddObserver(filefactory);
            dldevice.DownLoadFileFromServer(downloadrecordname, filepath, recordfilename);
        }

        /// <summary>
        /// Resolves both paths and requires the target to start with the root plus one separator.
        /// For example, a passphrase of "../x" resolves beside the download folder and is rejected,
        /// and the added separator keeps a sibling such as "download2" from matching.
        /// </summary>
        private bool IsInsideRoot(string path)
        {
            string root = System.IO.Path.GetFullPath(rootpath).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }

        private  string GetPlatformpath()
        {
            return Global.Instance.GetPathroot()  + "/midfestival";
        }

     
        /// <summary>
        /// Called once per finished file; only the second call acts, so the order in which the two
        /// files finish does not matter.
        /// </summary>
        private void   OnDownloadDone(string  fullname)
        {
            downloadflag++;

            if(downloadflag == 2)
            {
                // 缓存路径记录完整文件名
                string     content      =  pwdfolder + "|" + characterfullname + "|" + recordfullname;
                MidFestivalFilehelper.Instance.Writecachepath(content);

                // 缓存路径数据到控制器的字典里面
                Localpath  localpath    =  new Localpath();
                localpath.pwdword           =   pwdfolder;
                localpath.characterfullname =   characterfullname;
                localpath.recordfullname    =   recordfullname;
                string     pwdvalue         =   localpath.pwdword;
                MonoSingleton<MidFestivalinputpwdmodelController>.Instance.Addcachedic(pwdvalue, localpath);

                // 使控制器可以扫描
                MonoSingleton<MidFestivalinputpwdmodelController>.Instance.EnableScan(true);

                // 关闭下载进度面板
                viewmediator.Showdownloadpanel(false);

                MessageBox.Instance.Show("示例工作室", "信息获取完毕,请扫描识别卡进行体验", 3f);

                downloadflag    =   0;
            }
        }

        #endregion
    }
}
