/*
 * Checks network availability when the scene wakes and again on each left mouse press or tap until
 * a network is found. The query goes through the NetWorkManager singleton, which reports to
 * OnSearchnet. With a network, OnSearchnet shows the frame and ARMarks objects and stores the flag
 * that stops further checks; without one, it shows a message box.
 */
using UnityEngine;

/// <summary>
/// 启动场景控制器.
/// </summary>
public class AppinitController : MonoBehaviour
{
    /// <summary>
    /// Exit下按钮界面.
    /// </summary>
    [SerializeField]
    private GameObject frame;

    [SerializeField]
    private GameObject ARMarks;

    private bool hasnet;

#region MONO_FUNCTION

    private void Awake()
    {
        SearchNetWork();
    }

    private void Update()
    {
        if (hasnet)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && !hasnet)
        {
            SearchNetWork();
        }
    }
#endregion

#region PRIVATE_FUNCTION

    /// <summary>
    /// 搜索网络回调.
    /// </summary>
    /// <param name="hasnet">如果设置为 <c>true</c>显示界面否则提示无网络.</param>
    private void OnSearchnet(bool hasnet)
    {
        if (hasnet)
        {
            if (frame != null && !frame.activeInHierarchy)
            {
                frame.SetActive(true);
            }

            if (ARMarks != null && !ARMarks.activeInHierarchy)
            {
                ARMarks.SetActive(true);
            }
        }
        else
        {
            MessageBox.Instance.Show("星辰科技提示", "当前无网络，请检测网络后点击屏幕进行刷新", 3f, null);
        }

        // Stored last, so Update keeps retrying on clicks until a positive result arrives.
        this.hasnet = hasnet;
    }

    /// <summary>
    /// 请求网络状态.
    /// </summary>
    private void SearchNetWork()
    {
        NoMonoSingleton<NetWorkManager>.Instance.SearchNetWork(OnSearchnet);
    }

#endregion
}
