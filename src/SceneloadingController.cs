/*
 * Shows a loading canvas and loads a scene asynchronously while counting a percentage on screen.
 * Enter runs EnvironmentInit first, which instantiates the 2D or 3D canvas from Resources and
 * stores the first Text that StartLoading writes to. The coroutine then holds scene activation
 * until the counter reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneloadingController : MonoSingleton<SceneloadingController> {
    private LoadingTYPE loadingType;

    private string threeDLoadingUIRootPre_path = "prefabs/UI/loading/3DLoadingUI_Root";
    private string twoDLoadingUIRootPre_path = "prefabs/UI/loading/loading canvas";

    private Text progress_text { get; set; }

    public enum LoadingTYPE
    {
        twoD,
        threeD
    }

    private string progress = string.Empty;

    private void Start()
    {
        // Low priority gives asynchronous loading less time per frame, which can lengthen loads.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    public void Enter(string scene, LoadingTYPE loadingType = LoadingTYPE.twoD)
    {
        EnvironmentInit(loadingType);
        // 初始化部分环境
        StartCoroutine(StartLoading(scene));
    }

    IEnumerator StartLoading(string scene)
    {
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        op.allowSceneActivation = false;
        // With activation held, Unity stops op.progress at 0.9, so this loop ends there.
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            // The counter rises by one per frame. At progress 0.45 the target is 45, so it takes
            // up to 45 frames from zero.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return null;
            }

            yield return null;
        }

        // The remaining steps up to 100 are animated one per frame, and one more frame passes
        // before the scene switches.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return null;
        }
        yield return null;
        op.allowSceneActivation = true;
    }

    private void SetLoadingPercentage(int progress)
    {
        progress_text.text = "请稍候:" + progress.ToString() + "%...";
    }

    private void EnvironmentInit(LoadingTYPE loadingType)
    {
        // 按情况判断是哪种类型的加载界面  2D或者3D的
        string rootpreuipath = loadingType == LoadingTYPE.twoD ? twoDLoadingUIRootPre_path : threeDLoadingUIRootPre_path;
        Canvas rootpre = Resources.Load<Canvas>(rootpreuipath);

        Canvas UIroot = Instantiate(rootpre);
        UIroot.name = rootpre.name;
        // Sorting order 10 draws this canvas above canvases with a lower order.
        UIroot.sortingOrder = 10;
        progress_text = UIroot.GetComponentInChildren<Text>();

        this.loadingType = loadingType;
    }
}
