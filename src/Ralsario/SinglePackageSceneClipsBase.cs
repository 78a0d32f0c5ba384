/*
 * Holds two MP3Player objects, one for frame-sequence audio and one for per-marker narration, each
 * loaded from a package path that subclasses can override. Each Init method creates a new
 * GameObject, adds a player to it and loads its clips. The Play methods select a clip by marker
 * name, non-looping, and start it. Initcontainerclip must run before Playcontainerclip, and
 * Initintroclip before any intro play, stop or mute call.
 */
using UnityEngine;

namespace Ralsario
{
    /// <summary>
    /// 序列帧的配音和每个mark的解说，按mark名字从包里的音频取；默认路径是万国建筑的
    /// </summary>
    public class SinglePackageSceneClipsBase
    {
        protected string intromp3path = "wanguobuilding/clips/wanguobuilding/introduce/clipswanguobuildingintroduce";
        protected string containermp3path = "wanguobuilding/clips/wanguobuilding/frame/clipswanguobuildingframe";

        MP3Player introclip;
        MP3Player containerclip;

        public virtual void Initcontainerclip()
        {
            containerclip = new GameObject("containerclip").AddComponent<MP3Player>();
            containerclip.Loadclips(containermp3path);
        }

        public virtual void Initintroclip()
        {
            introclip = new GameObject("introclip").AddComponent<MP3Player>();
            introclip.Loadclips(intromp3path);
        }

        public void Playcontainerclip(string markname)
        {
            containerclip.Setdata(markname, false);
            containerclip.Play();
        }

        public void Playintroclip(string markname)
        {
            introclip.Setdata(markname, false);
            introclip.Play();
        }

        public void Stopintroclip()
        {
            introclip.Stop();
        }

        public void Muteintroclip()
        {
            introclip.Mute();
        }

        /// <summary>
        /// 离开场景时释放音频的AB包，下个场景重新Init
        /// </summary>
        public void Clear()
        {
            // Releases each package by its last path segment, for example clipswanguobuildingframe
            // for the default frame path.
            MonoSingleton<LoaderCtrl>.Instance.Clear(System.IO.Path.GetFileName(containermp3path));
            MonoSingleton<LoaderCtrl>.Instance.Clear(System.IO.Path.GetFileName(intromp3path));
            containerclip = null;
            introclip = null;
        }
    }
}
