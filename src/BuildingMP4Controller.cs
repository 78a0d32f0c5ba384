/*
 * Plays two videos for one building: a looping movie from its child named "movie", and an effect
 * video whose player lives in TeldavexController's curInfo.effectmp4. Both players are found
 * through lazy getters, and the public methods return quietly when a getter yields null. The
 * effect player is shared by every controller that reads that slot. Playeffect moves it under this
 * building's "effect point" before playing.
 */
using UnityEngine;

public class BuildingMP4Controller : MonoBehaviour
{
    private const string rootfolder = "teldavex";

    /// <summary>
    /// On the iPhone player or the OS X editor the file is "fonteffect.mp4"; every other platform
    /// loads the same name with ".m".
    /// </summary>
    private string effectmp4path
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor ? rootfolder + "/videos/fonteffect.mp4" : rootfolder + "/videos/fonteffect.m";
        }
    }

    private string moviemp4path
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor ? rootfolder + "/videos/movie.mp4" : rootfolder + "/videos/movie.m";
        }
    }

    private Transform _effectpoint;
    private Transform effectpoint
    {
        get
        {
            if (_effectpoint == null)
            {
                // The found child is cached; if there is none, the field stays null and the search
                // repeats on each access.
                _effectpoint = this.transform.FindChild("effect point");
            }
            return _effectpoint;
        }
    }

    private MP4Player _effect;
    private MP4Player effect
    {
        get
        {
            // The shared slot is read on every access instead of trusting _effect, so a player
            // created or cleared elsewhere is picked up.
            _effect = MonoSingleton<TeldavexController>.Instance.curInfo.effectmp4;
            if (_effect == null)
            {
                // The quad's renderer starts disabled, and the MediaPlayerCtrl targets the quad's
                // own object, with no autoplay and no loop.
                GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
                MeshRenderer mr = go.GetComponent<MeshRenderer>();
                mr.material = Resources.Load<Material>("Alphavideo");
                mr.enabled = false;
                MediaPlayerCtrl mediactrl = go.AddComponent<MediaPlayerCtrl>();
                mediactrl.m_bAutoPlay = false;
                mediactrl.m_bLoop = false;
                mediactrl.m_TargetMaterial = new GameObject[1];
                mediactrl.m_TargetMaterial[0] = go;

                // The player is stored in the shared Info before Init, so later getters on any
                // building reuse it and Init runs once per created player.
                MonoSingleton<TeldavexController>.Instance.curInfo.effectmp4 = go.AddComponent<MP4Player>();
                _effect = MonoSingleton<TeldavexController>.Instance.curInfo.effectmp4;
                _effect.OnEnd = null;
                _effect.Init(effectmp4path);
            }
            return _effect;
        }
    }

    private MP4Player _movie;
    private MP4Player movie
    {
        get
        {
            if (_movie == null)
            {
                Transform movietransform = this.transform.FindChild("movie");
                if (movietransform != null)
                {
                    _movie = movietransform.GetComponent<MP4Player>();
                    // Looping is set before Init; Init runs once, because later calls find _movie
                    // already cached.
                    _movie.beloop = true;
                    _movie.Init(moviemp4path);
                }
            }
            return _movie;
        }
    }

    public void Playmovie()
    {
        if (movie == null)
        {
            return;
        }
        movie.Play();
    }

    public void Stopmovie()
    {
        if (movie == null)
        {
            return;
        }
        movie.Stop();
    }

    public void Playeffect()
    {
        // Both getters run here, so the effect player may be created even when the effect point is
        // missing.
        if (effect == null || effectpoint == null)
        {
            return;
        }
        // SetParent keeps the world pose, so the local position, rotation and scale are reset
        // afterwards to sit exactly on the point at unit scale.
        effect.transform.SetParent(effectpoint, true);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        effect.transform.localScale = new Vector3(1f, 1f, 1f);
        effect.Play();
    }
}
