/*
 * Groups string names as static fields in nested classes, with one nested class per feature and,
 * inside each, a ModelKeys or UIKeys group. Callers write a path such as
 * AssetKeys.Freetrial.UIKeys.freetrial instead of the literal string. Each field is public static
 * but not readonly or const, so any code can reassign it at runtime, and every later reader then
 * sees the new value.
 */
using UnityEngine;
/// <summary>
/// Asset keys.
/// </summary>
public class AssetKeys
{    
    #region CommonKeys
    /// <summary>
    /// 共通keys.
    /// </summary>
    internal class CommonKeys
    {
        #region KeysHelper
        internal class ModelKeys {
            public static string lostcamera = "lostcamera";
        }
        #endregion
        #region UIKeys
        internal class UIKeys
        {
            public static string container = "container canvas";
            public static string introduce = "introduce canvas";
        }
        #endregion        
    }
    #endregion    

#region WanguobuildingKeys
    /// <summary>
    /// Wanguobuilding keys.
    /// </summary>
    internal class WanguobuildingKeys{
        #region ModelKeys
        /// <summary>
        /// Holds no keys; the same goes for the UIKeys group below.
        /// </summary>
        internal class ModelKeys
        {

        }
        #endregion
        #region UIKeys
        internal class UIKeys
        {

        } 
        #endregion       
    }
#endregion    

#region Freetrial
    //免费体验的keys.
    internal class Freetrial
    {
        #region UIKeys
        internal class UIKeys
        {
            public static string freetrial = "freetrial canvas";
            public static string freetrialeffectcanvas = "freetrial effect canvas";
        }
        #endregion        
    }
#endregion    

#region Midautumn
    //中秋的keys.
    internal class Midautumn
    {
        #region UIKeys
        internal class UIKeys
        {
            public static string createpwdmaincanvas = "createpwd main canvas";
            public static string waitforuploadcanvas = "waitforupload canvas";
            public static string inputpwdmaincanvas = "inputpwd main canvas";
        }
        #endregion
        #region ModelKeys
        internal class ModelKeys{
            public static string textcontainer = "text container";
        }
        #endregion
    }
    #endregion
#region Donateblood
    internal class Donateblood{
        #region ModelKeys
        internal class ModelKeys
        {
            public static string performvideocontainer = "performvideo container";
            public static string loopvideocontainer = "loopvideo container";
        }
        #endregion

    }
#endregion

#region Teldavex
    internal class Teldavex
    {
        #region ModelKeys
        internal class ModelKeys
        {
            public static string gongyishevideocontainer = "gongyishecontainer";
        }
        #endregion

    }
#endregion
}
