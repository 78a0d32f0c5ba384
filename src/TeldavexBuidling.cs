/*
 * Component on a building model under a marker. It lists the parts under "GL_WG", and the "ground"
 * child once its getter runs, by name in childbuildings. PlayAnima drops the parts in with
 * DOTween. ShowChildbuild shows one part at a time, and Restore brings all parts back. OnLost
 * parks the saved parent at a fixed spot, and OnFound puts it back. TeldavexController reaches it
 * through OnRecevie, where only a bool payload acts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
///建筑组件
/// </summary>
public class TeldavexBuidling : MonoBehaviour, TeldavexIMsg
{
    /// <summary>
    /// GL_WG
    /// </summary>
    private Transform _teldavex;
    private Transform teldavex
    {
        get
        {
            if (_teldavex == null)
            {
                // The first access fills childbuildings and allsinglehouse from the children.
                // Dictionary.Add throws if two children share a name.
                _teldavex = this.transform.FindChild("GL_WG");
                foreach (Transform t in _teldavex)
                {
                    childbuildings.Add(t.name, t.gameObject);
                    GulingbuildingHit childbuilding = t.GetComponent<GulingbuildingHit>();
                    if (childbuilding != null)
                    {
                        allsinglehouse.Add(childbuilding);
                    }
                }
            }
            return _teldavex;
        }
    }
    private Transform _ground;
    private Transform ground
    {
        get
        {
            if (_ground == null)
            {
                // Registering ground makes Restore reactivate it too. This happens only after
                // something reads this getter, such as PlayAnima.
                _ground = this.transform.FindChild("ground");
                childbuildings.Add(_ground.name, _ground.gameObject);
            }
            return _ground;
        }
    }
    protected Transform parent;

    protected Vector3 originepos = Vector3.zero;

    protected Quaternion originerot = Quaternion.Euler(Vector3.zero);

    protected Vector3 originescale = Vector3.zero;
    /// <summary>
    /// 建筑掉落动画展开时间
    /// </summary>
    float spreaddur = 2.0f;
    //建筑组件的位置集合
    //用于还原建筑的位置
    Queue<Vector3> buildoriginepos = new Queue<Vector3>();

    List<GulingbuildingHit> allsinglehouse = new List<GulingbuildingHit>();

    string curhousename = string.Empty;

    Dictionary<string, GameObject> childbuildings = new Dictionary<string, GameObject>();



    public void OnFound()
    {
        if (parent == null)
        {
            return;
        }
        // This restores what KeptOriginepos saved. Until KeptOriginepos has run, parent is null
        // and both OnFound and OnLost do nothing.
        parent.position = originepos;
        parent.rotation = originerot;
        parent.localScale = originescale;
    }

    public void OnLost()
    {
        if (parent == null)
        {
            return;
        }
        // The parent is parked near the spot the controller gives the lost camera, (200, 0, -3),
        // turned 180 degrees about Y and at unit scale.
        parent.position = new Vector3(200, -1, 5);
        parent.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        parent.localScale = Vector3.one;
    }


    public void PlayAnima()
    {
        // Reading ground here also runs its getter, which registers the ground in childbuildings.
        float offsetY = 20;
        Vector3 build = ground.localPosition;
        Vector3 originepos = build;
        float restoredur = 2;
        // The drop height is divided by the scale of GL_WG, so it is 20 world-scaled units. For
        // example, scale 0.5 gives 40 local units.
        offsetY = 20 / teldavex.localScale.x;
        foreach (Transform build_t in teldavex)
        {
            build = build_t.localPosition;
            //保存建筑原始位置
            buildoriginepos.Enqueue(build);

            originepos = build;
            originepos.y += offsetY;
            build_t.localPosition = originepos;
            // Each part first moves to the local origin, taking 2, 2.2, 2.4… seconds in list
            // order. On completion it spreads to a dequeued position over spreaddur, which grows
            // by 0.1 each time. Because the first durations increase in enqueue order, the parts
            // complete in that order, and each one dequeues its own saved position.
            build_t.DOLocalMove(Vector3.zero, restoredur, false).SetAutoKill(true).OnComplete
                (
                    () =>
                    {
                        build_t.DOLocalMove(buildoriginepos.Dequeue(), spreaddur, false).SetAutoKill(true);
                        spreaddur += 0.1f;
                    }
                );
            restoredur += 0.2f;
        }
    }

    /// <summary>
    /// 保存相对于marker的位置
    /// </summary>
    /// <param name="parent"></param>
    public void KeptOriginepos(Transform parent)
    {
        this.parent = parent;
        this.originepos = parent.position;
        this.originerot = parent.rotation;
        this.originescale = parent.localScale;
    }

    public Transform ShowChildbuild(string buildname)
    {
        Transform singlebuilding = null;
        // An unknown name returns null and leaves every part's visibility unchanged.
        if (!childbuildings.ContainsKey(buildname))
        {
            return singlebuilding;
        }
        foreach (KeyValuePair<string, GameObject> go in childbuildings)
        {
            if (go.Key.Equals(buildname))
            {
                GameObject t = go.Value;
                t.SetActive(true);
                // Each part must have the layout child 0, then its child 0, which is activated as
                // the single building; GetChild throws otherwise.
                Transform clip_t = t.transform.GetChild(0);
                Transform singlebuilding_t = clip_t.GetChild(0);
                singlebuilding_t.gameObject.SetActive(true);
                singlebuilding = singlebuilding_t;
                curhousename = buildname;
            }
            else
            {
                GameObject t = go.Value;
                t.SetActive(false);
            }
        }
        return singlebuilding;
    }

    public void OnRecevie(object o)
    {
        // Only a bool payload acts, and either value restores. The controller sends true on found
        // and false on lost, so both end a Single view.
        Type objectType = o.GetType();
        if (!objectType.Equals(typeof(bool)))
        {
            return;
        }
        if (MonoSingleton<TeldavexController>.Instance.curbuildStage.Equals(TeldavexController.BuildStage.Single))
        {
            Restore();
            // SetbuildStage broadcasts All to every listener. This happens inside the controller's
            // ongoing broadcast.
            MonoSingleton<TeldavexController>.Instance.SetbuildStage(TeldavexController.BuildStage.All);
        }




    }

    public void OnRecevie()
    {

    }

    public void OnRecevie(object o1, object o2)
    {
    }

    private void Restore()
    {
        // Hides the single-building object of the current part, then reactivates every registered
        // part.
        foreach (KeyValuePair<string, GameObject> go in childbuildings)
        {
            if (go.Key.Equals(curhousename))
            {
                GameObject t = go.Value;
                Transform clip_t = t.transform.GetChild(0);
                Transform singlebuilding_t = clip_t.GetChild(0);
                singlebuilding_t.gameObject.SetActive(false);
            }
            if (go.Value != null)
            {
                go.Value.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="buildname"></param>
    public void PlayClip(string buildname)
    {
        // "gongyishe" plays no audio. Otherwise the first part whose GameObject name matches plays
        // its audio.
        if (buildname.Equals("gongyishe"))
        {
            return;
        }
        foreach (GulingbuildingHit hit in allsinglehouse)
        {
            if (hit.name.Equals(buildname))
            {
                hit.PlayAudio();
                break;
            }
        }
    }

    public void StopClip()
    {
        foreach (GulingbuildingHit hit in allsinglehouse)
        {
            hit.StopAudio();
        }
    }
}
