/*
 * Drives the mid-festival create and input scenes through the shared Host using scripted presses,
 * clicks, typing, card found/lost events and waits. It then checks UI text, object positions,
 * files under the midfestival folder and rows in the backing tables. The helpers build on each
 * other: CreateWithFiles records and saves audio and writes the greeting, Upload sends both under
 * a passphrase, and Rows or the input scene read them back. Callbacks only land after a Host wait,
 * so each query or upload is followed by one before its result is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using cn.bmob.exception;
using cn.bmob.response;
using PureMVC.Patterns;
using Ralsario.MidFestival;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Host")]
public class MidfestivalTests
{
    /// <summary>
    /// Path prefixes of the create canvas, the input canvas and the passphrase box; each is joined
    /// straight onto a child name, so the trailing slash is required.
    /// </summary>
    const string C = "createpwd main canvas/";
    const string I = "inputpwd main canvas/";
    const string Box = "MessageBoxInputfield/messageboxinputfield canvas/";
    /// <summary>
    /// Twenty characters, so the typed preview wraps into two lines of ten (see the preview test).
    /// </summary>
    const string Greeting = "中秋快乐阖家团圆万事如意心想事成身体健康";

    /// <summary>
    /// Message and Confirm read the content text of the plain message box and of the two-button
    /// confirm box; neither checks that the box is active.
    /// </summary>
    static string Message() { return Host.Get("MessageBox/messagebox canvas/content").GetComponent<Text>().text; }
    static string Confirm() { return Host.Get("MessageBoxConfirm/messageboxconfirm canvas/content").GetComponent<Text>().text; }
    static string Field(string path) { return Host.Get(path).GetComponent<InputField>().text; }
    static string Typed() { return Host.Get("text container").GetComponent<TextMesh>().text; }
    static string Folder { get { return Global.Instance.GetPathroot() + "/midfestival"; } }
    /// <summary>
    /// False while the audio object does not exist yet, so it can be called before any playback has
    /// been set up.
    /// </summary>
    static bool Playing() { GameObject go = Engine.Find("createpwdAudio"); return go != null && go.GetComponent<AudioSource>().isPlaying; }

    /// <summary>
    /// Holding the record button for 1.5 s ends in the save prompt; nothing is written until that
    /// prompt is answered.
    /// </summary>
    static void Record()
    {
        Host.Do("press " + C + "record btn");
        Host.Do("wait 1.5");
        Host.Do("release " + C + "record btn");
    }

    /// <summary>The create scene with the card found, a saved recording and the greeting text.</summary>
    static void CreateWithFiles()
    {
        Host.Start("midfestivalcreate");
        Host.Do("found midfestival");
        Record();
        // The left confirm button accepts the save; the right one declines it.
        Host.Do("click MessageBoxConfirm/messageboxconfirm canvas/buttons/left btn");
        Host.Do("type " + C + "inputbox " + Greeting);
    }

    static void Upload(string pwd)
    {
        Host.Do("click " + C + "upload btn");
        Host.Do("type " + Box + "inputfield " + pwd);
        Host.Do("click " + Box + "ok btn");
        // 0.2 s covers the upload callback, after which the wait canvas has gone and the success
        // message shows.
        Host.Do("wait 0.2");
    }

    static List<MidTableUserData> Rows(string pwd)
    {
        List<MidTableUserData> rows = null;
        // The callback fills rows asynchronously; the 0.1 s wait lets it run, and if it has not
        // run, null is returned.
        MidFestivalFilehelper.Instance.QueryUsedatabypwdword(pwd, delegate (QueryCallbackData<MidTableUserData> rep, BmobException exp) { rows = rep.results; });
        Host.Do("wait 0.1");
        return rows;
    }

    static void Input(string pwd)
    {
        Host.Do("click " + I + "inputpwd btn");
        Host.Do("type " + I + "inputbox mask panel/inputbox " + pwd);
        Host.Do("click " + I + "inputbox mask panel/ok btn");
        // 0.3 s leaves time for the lookup and, for a known passphrase, the download.
        Host.Do("wait 0.3");
    }

    [Fact]
    public void CardFoundMakesTheCanvasOnceAndLostGivesTheLostCameraAndPose()
    {
        Host.Start("midfestivalcreate");
        Host.Do("found midfestival");
        Transform canvas = Host.Get("createpwd main canvas").transform;
        Assert.NotNull(Facade.Instance.RetrieveMediator(MidFestivalcreatepwdmaincanvasMediator.NAME));
        // A found card puts the canvas 5 units in front; a lost card moves it to x = 100 and
        // renders it through the lost camera.
        Assert.Equal(new Vector3(0, 0, 5), canvas.position);

        Host.Do("lost midfestival");
        Assert.Equal(new Vector3(100, 0, 0), canvas.position);
        Assert.Same(Host.Get("lostcamera").GetComponent<Camera>(), canvas.GetComponent<Canvas>().worldCamera);

        Host.Do("found midfestival");
        Host.Do("lost midfestival");
        Host.Do("found midfestival");
        Assert.Equal(new Vector3(0, 0, 5), canvas.position);
        // Repeated found/lost cycles must reuse the one canvas and the one lost camera rather than
        // create more.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MidFestivalcreatepwdmaincanvas>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<CommonLostcamera>());
    }

    [Fact]
    public void RecordingIsSavedOnYesAndTextOnEndEdit()
    {
        Host.Start("midfestivalcreate");
        Host.Do("found midfestival");
        Record();
        Assert.Equal("录音结束是否进行保存", Confirm());
        // No file exists before the prompt is answered; accepting writes a WAV of more than 8000
        // bytes for the 1.5 s take.
        Assert.False(File.Exists(Folder + "/record.wav"));
        Host.Do("click MessageBoxConfirm/messageboxconfirm canvas/buttons/left btn");
        Assert.True(new FileInfo(Folder + "/record.wav").Length > 8000);

        // Typing into the box is enough for character.txt to hold the text afterwards.
        Host.Do("type " + C + "inputbox " + Greeting);
        Assert.Equal(Greeting, File.ReadAllText(Folder + "/character.txt"));
    }

    [Fact]
    public void PreviewPlaysTheRecordingTypesTheTextAndRefusesRecording()
    {
        CreateWithFiles();
        Host.Do("click " + C + "preview btn");
        // Entering preview only shows a scan prompt and locks the text box; playback starts on the
        // next found after a lost.
        Assert.Equal("请扫描卡片进行预览", Message());
        Assert.False(Host.Get(C + "inputbox").activeSelf);
        Assert.True(Host.Get(C + "preview btn/lock").activeSelf);

        Host.Do("lost midfestival");
        Host.Do("found midfestival");
        Assert.True(Playing());
        Host.Do("wait 0.5");
        Assert.Equal(Greeting.Substring(0, 3), Typed());
        Host.Do("wait 4");
        // 4.5 s after the found, all 20 characters are typed as two lines of 10, each ending in a
        // newline.
        Assert.Equal(Greeting.Substring(0, 10) + "\n" + Greeting.Substring(10) + "\n", Typed());

        Host.Do("press " + C + "record btn");
        Assert.Equal("预览模式或者上传过程无法进行录音", Message());

        Host.Do("click " + C + "preview btn");
        Assert.True(Host.Get(C + "inputbox").activeSelf);
        Assert.False(Host.Get(C + "preview btn/lock").activeSelf);

        // The short text is read when preview starts again, so the typed output is exactly these
        // two characters with no newline.
        Host.Do("type " + C + "inputbox 短句");
        Host.Do("click " + C + "preview btn");
        Host.Do("lost midfestival");
        Host.Do("found midfestival");
        Host.Do("wait 0.5");
        Assert.Equal("短句", Typed());
    }

    [Fact]
    public void UploadNeedsBothFilesAndLeavesPreviewFirst()
    {
        Host.Start("midfestivalcreate");
        Host.Do("found midfestival");
        Host.Do("click " + C + "upload btn");
        // With no saved recording and text, the upload stops at a message.
        Assert.Equal("请录制音频并且写下文字", Message());

        Host.Do("click " + C + "preview btn");
        Host.Do("click " + C + "upload btn");
        // In preview, upload first asks to leave preview; accepting unlocks the text box and opens
        // no passphrase box.
        Assert.Equal("预览状态无法上传，是否进行预览解锁", Confirm());
        Host.Do("click MessageBoxConfirm/messageboxconfirm canvas/buttons/left btn");
        Assert.True(Host.Get(C + "inputbox").activeSelf);
        Assert.Null(Engine.Find("MessageBoxInputfield"));
    }

    [Fact]
    public void UploadStoresBothFilesAndRowsThenReturnsToNormal()
    {
        CreateWithFiles();
        Host.Do("click " + C + "upload btn");
        Host.Do("type " + Box + "inputfield 上传测试");
        Host.Do("click " + Box + "ok btn");
        // The wait canvas appears on the OK click itself and is removed once the upload callback
        // has run.
        Assert.NotNull(Engine.Find("waitforupload canvas"));
        Host.Do("wait 0.2");
        Assert.Null(Engine.Find("waitforupload canvas"));
        Assert.Equal("上传成功", Message());

        MidTableUserData row = Assert.Single(Rows("上传测试"));
        // Stored URLs are file URIs, so LocalPath reaches the uploaded copies, which are compared
        // byte for byte with the local files.
        Assert.Equal(Greeting, File.ReadAllText(new Uri(row.characterurl).LocalPath));
        Assert.Equal(File.ReadAllBytes(Folder + "/record.wav"), File.ReadAllBytes(new Uri(row.recordurl).LocalPath));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, row.mobileid);
        Assert.Equal(SystemInfo.operatingSystem, row.mobileos);
        bool exists = false;
        // The passphrase table also reports the new passphrase as existing.
        MidFestivalFilehelper.Instance.Querypwdwordexit("上传测试", e => exists = e);
        Host.Do("wait 0.1");
        Assert.True(exists);

        // still uploading until the message closes: the card and the record button are ignored
        Host.Do("lost midfestival");
        Host.Do("press " + C + "record btn");
        // The canvas stays at the found pose and no save prompt opens, so both inputs were
        // ignored.
        Assert.Equal(new Vector3(0, 0, 5), Host.Get("createpwd main canvas").transform.position);
        Assert.False(Host.Get("MessageBoxConfirm/messageboxconfirm canvas").activeSelf);
        // After the 2 s message the state is normal again, so a found then a lost moves the canvas
        // to x = 100.
        Host.Do("wait 2");
        Host.Do("found midfestival");
        Host.Do("lost midfestival");
        Assert.Equal(new Vector3(100, 0, 0), Host.Get("createpwd main canvas").transform.position);

        // a passphrase row, a user row or a file that is not written ends the upload: no success, back to Normal
        string bmob = Environment.GetEnvironmentVariable("RALSARIO_BMOB");
        foreach (string blocked in new[] { MidTablePassword.TABLE_NAME + ".json", MidTableUserData.TABLE_NAME + ".json", "files" })
        {
            // a folder where a table file goes, a file where the files folder goes
            string path = Path.Combine(bmob, blocked);
            // The original entry is moved aside to .kept and restored at the end of each pass, so
            // each pass blocks only one target.
            bool folder = Directory.Exists(path);
            if (folder) Directory.Move(path, path + ".kept"); else File.Move(path, path + ".kept");
            if (folder) File.WriteAllText(path, ""); else Directory.CreateDirectory(path);
            Host.Do("click " + C + "upload btn");
            // Appending the name's length gives each pass a different passphrase.
            Host.Do("type " + Box + "inputfield 无此行" + blocked.Length);
            Host.Do("click " + Box + "ok btn");
            Host.Do("wait 0.5");
            Assert.Null(Engine.Find("waitforupload canvas"));
            Assert.Contains("失败", Message());
            Host.Do("wait 2");
            // A recording that reaches the save prompt shows the state is back to normal; the
            // right button then declines the save.
            Record();
            Assert.Equal("录音结束是否进行保存", Confirm());
            Host.Do("click MessageBoxConfirm/messageboxconfirm canvas/buttons/right btn");
            // The blocking entry is deleted before the kept one is moved back to the same path.
            if (folder) { File.Delete(path); Directory.Move(path + ".kept", path); }
            else { Directory.Delete(path); File.Move(path + ".kept", path); }
        }
    }

    [Fact]
    public void EmptyExistingAndRandomPassphrases()
    {
        CreateWithFiles();
        Upload("已有口令");
        // The 2 s wait lets the success message close before the next upload starts.
        Host.Do("wait 2");

        Host.Do("click " + C + "upload btn");
        Host.Do("type " + Box + "inputfield ");
        Host.Do("click " + Box + "ok btn");
        Host.Do("wait 0.1");
        // An empty passphrase leaves the box open and asks nothing.
        Assert.True(Host.Get(Box.TrimEnd('/')).activeSelf);
        Assert.False(Host.Get("MessageBoxConfirm/messageboxconfirm canvas").activeSelf);

        Host.Do("type " + Box + "inputfield 已有口令");
        Host.Do("click " + Box + "ok btn");
        Host.Do("wait 0.1");
        Assert.Equal("口令已经存在，是否生成随机口令", Confirm());
        // Declining the random passphrase clears the field.
        Host.Do("click MessageBoxConfirm/messageboxconfirm canvas/buttons/right btn");
        Assert.Equal("", Field(Box + "inputfield"));

        Host.Do("type " + Box + "inputfield 已有口令");
        Host.Do("click " + Box + "ok btn");
        Host.Do("wait 0.1");
        Host.Do("click MessageBoxConfirm/messageboxconfirm canvas/buttons/left btn");
        Host.Do("wait 0.1");
        string word = Field(Box + "inputfield");
        // Accepting fills the field with a new four-character passphrase.
        Assert.Equal(4, word.Length);
        Assert.NotEqual("已有口令", word);

        Host.Do("type " + Box + "inputfield ");
        // The random button fills the field the same way, with no prompt.
        Host.Do("click " + Box + "random btn");
        Host.Do("wait 0.1");
        Assert.Equal(4, Field(Box + "inputfield").Length);
        // None of the refused attempts added a second row for the existing passphrase.
        Assert.Single(Rows("已有口令"));
    }

    [Fact]
    public void InputBoxOpensClosesAndRejectsAnUnknownPassphrase()
    {
        Host.Start("midfestivalinput");
        Host.Do("wait 0.1");
        // The passphrase panel starts hidden, and the open and close buttons toggle it.
        Assert.False(Host.Get(I + "inputbox mask panel").activeSelf);
        Host.Do("click " + I + "inputpwd btn");
        Assert.True(Host.Get(I + "inputbox mask panel").activeSelf);
        Host.Do("click " + I + "inputbox mask panel/close btn");
        Assert.False(Host.Get(I + "inputbox mask panel").activeSelf);

        Input("无此口令");
        // An unknown passphrase gets a confirm box, the field is cleared, and no download folder
        // is created.
        Assert.Equal("请输入有效的口令", Confirm());
        Assert.Equal("", Field(I + "inputbox mask panel/inputbox"));
        Assert.False(Directory.Exists(Folder + "/download/无此口令"));
    }

    [Fact]
    public void PassphraseMadeInCreateIsDownloadedAndPlaysOnTheCard()
    {
        CreateWithFiles();
        Upload("花好月圆");

        Host.Start("midfestivalinput");
        Host.Do("found midfestival");
        // Without a passphrase, a found card shows no text.
        Assert.Null(Engine.Find("text container"));
        Host.Do("lost midfestival");
        Host.Do("click " + I + "inputpwd btn");
        Host.Do("type " + I + "inputbox mask panel/inputbox 花好月圆");
        // OK pressed twice before the answer: one download
        Assert.DoesNotContain("ERROR", Output.Of(delegate
        {
            // The log printed during both clicks is captured and must hold no ERROR line.
            Host.Do("click " + I + "inputbox mask panel/ok btn");
            Host.Do("click " + I + "inputbox mask panel/ok btn");
            Host.Do("wait 0.3");
        }));
        Assert.Equal("信息获取完毕,请扫描识别卡进行体验", Message());
        Assert.False(Host.Get(I + "download mask panel").activeSelf);
        // Downloads land under download/<passphrase> with dl_ names, and the cache maps the
        // passphrase to those paths.
        string dir = Folder + "/download/花好月圆";
        Assert.Equal(Greeting, File.ReadAllText(dir + "/dl_character.txt"));
        Assert.True(File.Exists(dir + "/dl_record.wav"));
        Localpath cached = MidFestivalFilehelper.Instance.Getcachepath()["花好月圆"];
        Assert.Equal(dir + "/dl_record.wav", cached.recordfullname);

        Host.Do("found midfestival");
        Assert.True(Playing());
        Host.Do("wait 0.5");
        Assert.Equal(Greeting.Substring(0, 3), Typed());
        Host.Do("lost midfestival");
        // A lost moves the text to x = 100.06; a found brings it back to (0, 0.5, 5) and restarts
        // playback and typing from the first character.
        Assert.Equal(new Vector3(100.06f, 0, -2.5f), Host.Get("text container").transform.position);
        Host.Do("found midfestival");
        Assert.True(Playing());
        Assert.Equal(new Vector3(0, 0.5f, 5), Host.Get("text container").transform.position);
        Host.Do("wait 0.1");
        Assert.Equal(Greeting.Substring(0, 1), Typed());

        // back to the lobby, then in again: the passphrase comes from the cache at once
        Host.Do("click " + I + "back");
        // 3 s lets the lobby load before the input scene is loaded again.
        Host.Do("wait 3");
        Assert.NotNull(Host.Get("Canvas/mainbtns panel"));
        Host.Do("load midfestivalinput");
        Host.Do("wait 0.1");
        Host.Do("click " + I + "inputpwd btn");
        Host.Do("type " + I + "inputbox mask panel/inputbox 花好月圆");
        // With the passphrase cached, OK answers in the same step without a wait: the message
        // title is set and the panel is closed.
        Host.Do("click " + I + "inputbox mask panel/ok btn");
        Assert.Equal("ixvavio", Host.Get("MessageBox/messagebox canvas/title").GetComponent<Text>().text);
        Assert.False(Host.Get(I + "inputbox mask panel").activeSelf);
        Host.Do("found midfestival");
        Assert.True(Playing());
    }

    [Fact]
    public void PassphraseOutsideTheDownloadFolderIsRefused()
    {
        Host.Start("midfestivalinput");
        // The download source is a file outside the app folders, and both rows are inserted
        // directly so the passphrase is found in both tables.
        string file = Path.Combine(Host.NewFolder("file"), "midfestival-test.txt");
        File.WriteAllText(file, "越界");
        string url = "file://" + file;
        MidFestivalFilehelper.Instance.InsetData(MidFestivalController.Instance.Providebmob(), MidTableUserData.TABLE_NAME, new MidTableUserData { pwdvalue = "../../越界", characterurl = url, recordurl = url }, (r, e) => { });
        MidFestivalFilehelper.Instance.InsetData(MidFestivalController.Instance.Providebmob(), MidTablePassword.TABLE_NAME, new MidTablePassword { pwdvalue = "../../越界" }, (r, e) => { });
        Host.Do("wait 0.1");

        // The parent-directory segments would lead out of the download folder; the passphrase
        // yields no folder, no download panel, no cache entry and no text on the card.
        Input("../../越界");
        Assert.False(Directory.Exists(Global.Instance.GetPathroot() + "/越界"));
        Assert.False(Host.Get(I + "download mask panel").activeSelf);
        Assert.Empty(MidFestivalFilehelper.Instance.Getcachepath());
        Host.Do("found midfestival");
        Assert.Null(Engine.Find("text container"));
    }
}
