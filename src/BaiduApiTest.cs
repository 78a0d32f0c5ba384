/*
 * On start, copies each PNG in a fixed source folder into a fixed destination folder, renaming
 * each copy to its frame number padded to three digits. Pressing A starts a coroutine that
 * requests a client-credentials OAuth token from Baidu's open API and logs the reply. The two
 * string arrays are fixed lists that the shown methods do not read.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using MiniJSON;
using System.Text;

public class BaiduApiTest : MonoBehaviour
{

    private string[] maxims = new string[]
    {

        "事常与人违，事总在人为",

        "骏马是跑出来的，强兵是打出来的",

        "驾驭命运的舵是奋斗。不抱有一丝幻想，不放弃一点机会，不停止一日努力。 ",

        "如果惧怕前面跌宕的山岩，生命就永远只能是死水一潭",

        "懦弱的人只会裹足不前，莽撞的人只能引为烧身，只有真正勇敢的人才能所向披靡"

    };

    private string[] medicines = new string[]
    {
        "聚维酮碘溶液",
        "开塞露",
        "炉甘石洗剂",
        "苯扎氯铵贴",
        "鱼石脂软膏", 
        "莫匹罗星软膏",
        "红霉素软膏", 
        "氢化可的松软膏", 
        "曲安奈德软膏", 
        "丁苯羟酸乳膏", 
        "双氯芬酸二乙胺乳膏",
        "冻疮膏", 
        "克霉唑软膏",
        "特比奈芬软膏", 
        "酞丁安软膏",
        "咪康唑软膏、栓剂", 
        "甲硝唑栓",
        "复方莪术油栓"
    };





    // Use this for initialization
    void Start()
    {

        string path = "F:\\Work\\Big智游侠资源\\献血\\序列帧";
        string dstpath = @"C:\Users\Administrator\Desktop\05";

        DirectoryInfo folder = new DirectoryInfo(path);
        // Each copy is named after the frame number parsed from the file name.
        foreach (FileInfo file in folder.GetFiles())
        {

            string name = Path.GetFileNameWithoutExtension(file.Name);

            // Only files whose extension is exactly ".png" are copied. A name that does not parse
            // as an integer makes int.Parse throw, and File.Copy throws when the destination file
            // already exists, so a repeated run stops at the first copy.
            if (Path.GetExtension(file.Name) == ".png")
            {
                if (name.Contains("_"))
                {
                    // Keeps the second underscore-separated segment, so "frame_7" becomes "7";
                    // names without an underscore are parsed whole.
                    name = name.Split('_')[1];
                }
                int num = int.Parse(name);

                // Pads to three digits: 7 becomes 007.png, 42 becomes 042.png, and 100 or more
                // keeps its own digits, so 1234 becomes 1234.png.
                if (num < 10)
                {
                    File.Copy(file.FullName, dstpath + @"\00" + num + ".png");
                }
                else if (num >= 10 && num < 100)
                {
                    File.Copy(file.FullName, dstpath + @"\0" + num + ".png");
                }
                else
                {
                    File.Copy(file.FullName, dstpath + @"\" + num + ".png");
                }

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartCoroutine(test());
        }
    }

    IEnumerator test()
    {
        WWW www = new WWW("https://openapi.baidu.com/oauth/2.0/token?grant_type=client_credentials&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET");

        // Yields once per frame until the request completes, so the main thread is not blocked
        // while waiting.
        while (!www.isDone)
        {
            yield return null;
        }
        // After an error is logged, execution continues and the response text is logged as well.
        if (www.error != null)
        {
            Debug.LogError(www.error);
        }

        Debug.Log(www.text);

    }

    /// <summary>
    /// 流转换
    /// </summary>
    private string StreamToString(Stream ss, Encoding enc)
    {
        string retString = string.Empty;
        // Reads the whole stream as text in the given encoding, then closes the stream before
        // returning the string.
        using (StreamReader reader = new StreamReader(ss, enc))
        {
            retString = reader.ReadToEnd();
        }
        ss.Close();
        return retString;
    }
}
