// Stand-in for the iOS photo album plug-in (IOSAlbumCamera), for running the scripts without iOS: it only logs.
using UnityEngine;

public static class IOSAlbumCamera
{
    public static void iosSaveImageToPhotosAlbum(string readAddr)
    {
        Debug.Log("IOSAlbumCamera: save " + readAddr + " to the photo album");
    }
}
