/*
 * Manages the local files and backend calls behind a passphrase. While one is being created, its
 * text and recording are written to fixed files under a midfestival folder and read back for
 * preview. Canupload checks them, and they are then uploaded and inserted through NetWorkManager
 * with the caller's Bmob client. A random four-character word is drawn and checked against the
 * password table until an unused one turns up. The result is handed over by polling in
 * WaitforCnworddone, so Getnorepeatwordwithserver must be started first. Downloaded passphrases
 * are appended to a cache file, one per line, and read back into a dictionary keyed by word.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using cn.bmob.api;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;

namespace Ralsario.MidFestival
{
    /// <summary>
    /// Files and backend calls of the passphrase: the text and recording being created, the cache of
    /// downloaded passphrases, and the Bmob queries, inserts and uploads through NetWorkManager.
    /// </summary>
    public  class MidFestivalFilehelper : NoMonoSingleton<MidFestivalFilehelper>
    {
        private const string characterfilename = "character.txt";      // 创建口令的文字
        private const string recordfilename    = "record.wav";         // 创建口令的录音
        private const string cachefilename     = "cachepath.txt";      // 已下载口令: 口令|文稿路径|录音路径

        // 随机口令用字
        private const string cnchars      = "中秋月圆花好人寿福喜乐安康家和美满佳节明亮桂香饼甜思念千里共婵娟星光春风如意吉祥平团聚";
        /// <summary>
        /// Each character is drawn independently from cnchars, so a character can repeat within one
        /// word.
        /// </summary>
        private const int    cnwordlength = 4;

        /// <summary>
        /// Shared between the query callback and WaitforCnworddone: cnworddone goes false at each
        /// new draw, and true once a free word has been stored in cnword.
        /// </summary>
        private string  cnword = string.Empty;
        private bool    cnworddone;

        /// <summary>
        /// Queries that take no client argument use the controller's client, fetched again on every
        /// access.
        /// </summary>
        private BmobUnity bmob { get { return MonoSingleton<MidFestivalController>.Instance.Providebmob(); } }

        private string rootpath
        {
            get
            {
                // Every access creates the folder if needed, so it exists before any file path
                // built from it is used.
                string path = Global.Instance.GetPathroot() + "/midfestival";
                FileHelper.Instance.CreateFolder(path);
                return path;
            }
        }

        private string characterfullname { get { return rootpath + "/" + characterfilename; } }
        private string recordfullname    { get { return rootpath + "/" + recordfilename; } }
        private string cachefullname     { get { return rootpath + "/" + cachefilename; } }

        #region 创建口令
        /// <summary>
        /// Needs a saved recording and non-empty saved text.
        /// </summary>
        public bool Canupload()
        {
            if (!FileHelper.Instance.isFileExist(recordfullname) || !FileHelper.Instance.isFileExist(characterfullname))
            {
                return false;
            }
            return !string.IsNullOrEmpty(FileHelper.Instance.GetstringFromFile(characterfullname));
        }

        /// <summary>
        /// Draws random words until the server holds none of them; WaitforCnworddone hands it on.
        /// </summary>
        public void Getnorepeatwordwithserver()
        {
            cnworddone = false;

            string word = string.Empty;
            for (int i = 0; i < cnwordlength; ++i)
            {
                word += cnchars[UnityEngine.Random.Range(0, cnchars.Length)];
            }

            // The callback runs when the query returns. A word that is already taken starts a
            // fresh draw with a new query, and this repeats until a free word comes back. A failed
            // query reports the word as not existing, so that word is accepted.
            Querypwdwordexit(word, delegate (bool exit)
            {
                if (exit)
                {
                    Getnorepeatwordwithserver();
                    return;
                }
                cnword     = word;
                cnworddone = true;
            });
        }

        public IEnumerator WaitforCnworddone(Action<string> doneAction)
        {
            // Checks the flag once per frame and never times out. If no draw was ever started, it
            // waits forever. If a draw already finished and no new one began, it returns the
            // previous word at once.
            while (!cnworddone)
            {
                yield return null;
            }
            doneAction(cnword);
        }

        public void Writestrtofile(string str)
        {
            // Overwrites the previous text, so only the latest passphrase text is kept.
            File.WriteAllText(characterfullname, str);
        }

        public void Writecliptofile(AudioClip clip)
        {
            // Encodes the clip as 16-bit PCM WAV and overwrites the previous recording.
            File.WriteAllBytes(recordfullname, WavUtility.FromAudioClip(clip));
        }

        public AudioClip GetAudioclipBypreview()
        {
            return GetAudioclipInputpwd(recordfullname);
        }

        public string GetCharacterBypreview()
        {
            return GetCharacterInputpwd(characterfullname);
        }

        public void UploadRecord(BmobUnity bmob, BmobCallback<UploadCallbackData> uploadcallback)
        {
            NetWorkManager.Instance.Uploadfile(bmob, recordfullname, uploadcallback);
        }

        public void UploadCharacter(BmobUnity bmob, BmobCallback<UploadCallbackData> uploadcallback)
        {
            NetWorkManager.Instance.Uploadfile(bmob, characterfullname, uploadcallback);
        }

        public void InsetData<T>(BmobUnity bmob, string table_name, T data, BmobCallback<CreateCallbackData> createcallback) where T : BmobTable
        {
            NetWorkManager.Instance.InsetData<T>(bmob, table_name, data, createcallback);
        }
        #endregion

        #region 查询口令
        /// <summary>
        /// A failed query counts as not existing.
        /// </summary>
        public void Querypwdwordexit(string pwdword, Action<bool> doneAction)
        {
            // Matches rows whose pwdvalue column equals the word exactly.
            NetWorkManager.Instance.QueryData<MidTablePassword>(bmob, MidTablePassword.TABLE_NAME, "pwdvalue", pwdword, delegate (QueryCallbackData<MidTablePassword> rep, BmobException exp)
            {
                if (exp != null)
                {
                    MyHelper.Instance.MyDebugLog("查询口令表失败:" + exp, MyHelper.MsgType.error);
                    doneAction(false);
                    return;
                }
                // True when at least one matching row came back.
                doneAction(rep.results.Count > 0);
            });
        }

        public void QueryUsedatabypwdword(string pwdword, BmobCallback<QueryCallbackData<MidTableUserData>> querycallback)
        {
            NetWorkManager.Instance.QueryData<MidTableUserData>(bmob, MidTableUserData.TABLE_NAME, "pwdvalue", pwdword, querycallback);
        }
        #endregion

        #region 本地缓存
        /// <summary>
        /// Every cached passphrase with its two files; empty when nothing is cached.
        /// </summary>
        public Dictionary<string, Localpath> Getcachepath()
        {
            Dictionary<string, Localpath> dic = new Dictionary<string, Localpath>();
            // No cache file means nothing has been downloaded yet, so an empty dictionary is
            // returned.
            if (!FileHelper.Instance.isFileExist(cachefullname))
            {
                return dic;
            }

            foreach (string line in File.ReadAllLines(cachefullname))
            {
                string[] items = line.Split('|');
                // Lines that don't split into exactly three parts are skipped, so a word or path
                // containing the separator drops that entry.
                if (items.Length != 3)
                {
                    continue;
                }
                Localpath localpath = new Localpath();
                localpath.pwdword           = items[0];
                localpath.characterfullname = items[1];
                localpath.recordfullname    = items[2];
                // The indexer lets a later line for the same word replace an earlier one instead
                // of throwing on a duplicate key.
                dic[localpath.pwdword] = localpath;
            }
            return dic;
        }

        public void Writecachepath(string content)
        {
            // Appends one line per call. The content must already be in word|text path|recording
            // path form, which Getcachepath parses.
            File.AppendAllText(cachefullname, content + "\n");
        }

        /// <summary>
        /// Null when the file is missing.
        /// </summary>
        public AudioClip GetAudioclipInputpwd(string fullname)
        {
            if (!FileHelper.Instance.isFileExist(fullname))
            {
                return null;
            }
            // Expects the WAV layout written by Writecliptofile, because ToAudioClip reads header
            // fields at fixed offsets.
            return WavUtility.ToAudioClip(File.ReadAllBytes(fullname));
        }

        /// <summary>
        /// Empty when the file is missing.
        /// </summary>
        public string GetCharacterInputpwd(string fullname)
        {
            if (!FileHelper.Instance.isFileExist(fullname))
            {
                return string.Empty;
            }
            return FileHelper.Instance.GetstringFromFile(fullname);
        }
        #endregion
    }
}
