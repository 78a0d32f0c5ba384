/*
 * Plain record tying a passphrase to the local paths of its downloaded text and recording files.
 */
using UnityEngine;

namespace Ralsario.MidFestival
{
    public  class  Localpath
    {
        public     string    pwdword;                       // 口令
        public     string    characterfullname;             // 文稿路径
        public     string    recordfullname;                // 录音路径
    }
}
