/*
 * Returns Unity's unique identifier for the current device through a static helper.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class DeviceID
{
    //获取设备ID
    [DllImport("__Internal")]
    private static extern string GetIphoneADID();

    public static string GetID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
