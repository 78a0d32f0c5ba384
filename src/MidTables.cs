/*
 * Defines two Bmob table records that map their string properties to and from fields of the same
 * name. One holds only a password value; the other ties a password value to record and character
 * URLs and to the device's id and operating system. Every override calls the base first, so the
 * inherited table fields are handled before the class's own.
 */
using UnityEngine;
using cn.bmob.http;
using cn.bmob.json;
using cn.bmob.response;
using cn.bmob.exception;
using cn.bmob.io;

public class MidTablePassword : BmobTable
{
    public static string TABLE_NAME = "Table_Password";

    public string pwdvalue { get; set; }
    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.pwdvalue = input.getString("pwdvalue");
    }
    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("pwdvalue", this.pwdvalue);
    }
}

public class MidTableUserData : BmobTable
{
    public static string TABLE_NAME = "Table_UserData";

    public string pwdvalue { get; set; }

    public string recordurl { get; set; }

    public string characterurl { get; set; }

    public string mobileid { get; set; }

    public string mobileos { get; set; }
    /// <summary>
    /// Each key read here must match the key written in write, or a save-and-load round trip loses
    /// that value.
    /// </summary>
    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.pwdvalue = input.getString("pwdvalue");

        this.recordurl = input.getString("recordurl");

        this.characterurl = input.getString("characterurl");

        this.mobileid = input.getString("mobileid");

        this.mobileos = input.getString("mobileos");
    }
    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);
        output.Put("pwdvalue", this.pwdvalue);
        output.Put("recordurl", this.recordurl);
        output.Put("characterurl", this.characterurl);
        output.Put("mobileid", this.mobileid);
        output.Put("mobileos", this.mobileos);
    }
}
