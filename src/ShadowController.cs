/*
 * Points the first child camera's output at the "shadowplane" RenderTexture resource and shows
 * that texture on the first child mesh's material. The texture is released when the object is
 * destroyed. Camera and renderer are looked up lazily and cached.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour
{

    RenderTexture t;
    Camera _camera;
    private Camera camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = GetComponentInChildren<Camera>();
            }
            return _camera;
        }
    }

    MeshRenderer _plane;
    private MeshRenderer plane
    {
        get
        {
            if (_plane == null)
            {
                _plane = GetComponentInChildren<MeshRenderer>();
            }
            return _plane;
        }
    }
    private void Start()
    {
        t = Resources.Load<RenderTexture>("shadowplane");
        camera.targetTexture = t;
        // Reading .material gives this renderer its own material instance, so other users of the
        // shared material are not affected.
        plane.material.mainTexture = t;
    }

    private void OnDestroy()
    {
        if (t == null)
            return;
        t.Release();
    }
}
