/*
 * Shows passphrase preview text on a 3D TextMesh and reveals it one character at a time, after
 * wrapping it into lines of ten characters. Its renderer can be toggled, and when tracking is lost
 * its transform moves to a fixed pose.
 */
using UnityEngine;
using System.Collections;

public  class MidFestivalcreatepwdtextcontainer : MidFestivalModelbase
{
    private TextMesh textmesh;
    private MeshRenderer    mesh;
    private int    linenum   =   10;

    public void Settext(string str)
    {
        if(textmesh == null)
        {
            textmesh   =     transform.GetComponent<TextMesh>();
        }

        this.textmesh.text  =   str;
    }

    public  void    Showtextcontainer(bool enabled)
    {
        if(mesh == null)
        {
            mesh  =   transform.GetComponent<MeshRenderer>();
        }

        mesh.enabled    =   enabled;
    }

    /// <summary>
    /// Coroutine. For a 25-character value it inserts two newlines, at index 10 and then 21 (the +
    /// i counts earlier inserts), giving 27 characters. It then sets each prefix from 1 to 27
    /// characters, waiting tt seconds after each, and calls doneAction at the end. An empty value
    /// prints nothing and calls doneAction at once.
    /// </summary>
    public  IEnumerator     Printer(string value, float tt = 0.2f, System.Action  doneAction = null)
    {
        int   leng   = value.Length;

        // 插入新行
        if(leng > linenum)
        {
            int  addnewlinecount  =  leng / linenum;
            for(int   i = 0; i < addnewlinecount; ++i)
            {
                value   =   value.Insert((i + 1) * linenum + i, "\n");
            }
        }

        for(int   i = 1;  i < value.Length + 1; ++i)
        {
            string   s =   value.Substring(0, i);
            Settext(s);

            yield return new WaitForSeconds(tt);
        }

        if(doneAction != null)
        {
            doneAction();
        }
    }

    #region 丢失模型状态

    /// <summary>
    /// 设置为丢失模式
    /// </summary>
    public   override void  SetLosttransform()
    {
        transform.position   =  new Vector3(100.060f,  00.000f, -02.500f);
        transform.rotation   =  Quaternion.Euler(Vector3.zero);
        transform.localScale =   Vector3.one * 0.01f;
    }

    #endregion  
} // end class.
