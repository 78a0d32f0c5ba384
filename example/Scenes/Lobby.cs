// The lobby scene ("main") and the prefabs it loads: mode buttons, bottom items, introduce panel, technique video.
using System;
using System.Collections.Generic;
using MessagxBoxConfirmConfirm;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Bottom-item sprites per mode; their names are the items in lobbybottomiteminfo.json.</summary>
    public static readonly string[] Arfree = { "cube", "clock", "elephant", "copter", "eagle", "fish", "blackhole" };
    /// <summary>
    /// Arts turns each array into one sprite per name, in array order.
    /// </summary>
    public static readonly string[] Vrfree = { "teldavex", "donateblood", "vrtour" };
    public static readonly string[] Product = { "wanguobuilding", "fuzhoucity", "pribenex" };
    public static readonly string[] Enterprise = { "midfestivalcreate", "midfestivalinput", "customized" };
    public static readonly string[] Technique = { "papercut", "lacquer" };

    /// <summary>
    /// Builds the "main" scene. Wake activates the roots in the order they were made: Main Camera,
    /// Free Content, Canvas, TechniqueshowController, MainbtnsData, BottomitemData, MainController.
    /// MainController therefore wakes after the data objects it is given.
    /// </summary>
    static void Lobby()
    {
        Camera("Main Camera", "MainCamera");
        Root("Free Content");
        GameObject canvas = Root("Canvas", typeof(Canvas));

        // The panel and its buttons are children of the canvas made with Make. They become active
        // together with the canvas when Wake runs.
        GameObject panel = Make("mainbtns panel", canvas, typeof(RectTransform), typeof(MainbtnsPanel));
        Make("smallarrow", panel, typeof(RectTransform), typeof(Image), typeof(Smallarrowbtn));
        ModeButton(panel, "ar free", typeof(Arfreebtn));
        ModeButton(panel, "vr free", typeof(Vrfreebtn));
        ModeButton(panel, "product try", typeof(Producttrybtn));
        ModeButton(panel, "enterprise", typeof(Enterprisebtn));
        ModeButton(panel, "technique show", typeof(Techniqueshowbtn));

        GameObject scroll = Make("bottom scroll", canvas, typeof(RectTransform), typeof(ScrollRect));
        GameObject items = Make("bottom items", scroll, typeof(RectTransform), typeof(GridLayoutGroup), typeof(Bottomitemspanel));

        GameObject intro = Make("introduce panel", canvas, typeof(RectTransform), typeof(LobbyroomIntroducePanel));
        Make("roll", intro, typeof(Image));
        Make("introduce", intro, typeof(Image));
        Make("name", intro, typeof(Text));
        Make("close btn", intro, typeof(Image), typeof(Button));
        Make("into btn", intro, typeof(Image), typeof(Button));
        // Wake activates only roots. The introduce panel therefore stays hidden under an active
        // canvas until code shows it.
        intro.SetActive(false);

        GameObject video = Make("technique video", canvas, typeof(RawImage), typeof(Button), typeof(MediaPlayerCtrl), typeof(MP4Player));
        Make("play icon", video, typeof(Image));
        // Autoplay is turned off before Wake, so it is already false when MediaPlayerCtrl first
        // runs.
        video.GetComponent<MediaPlayerCtrl>().m_bAutoPlay = false;
        // The same MP4Player on the technique video object is handed to TechniqueshowController
        // through its mp4container field.
        Host.Set(Root("TechniqueshowController", typeof(TechniqueshowController)).GetComponent<TechniqueshowController>(), "mp4container", video.GetComponent<MP4Player>());

        MainbtnsData btndata = Root("MainbtnsData", typeof(MainbtnsData)).GetComponent<MainbtnsData>();
        // Each mode gets two sprites, a plain one and a "-lock" one. For "ar free", these are
        // sprites named "ar free" and "ar free-lock".
        btndata.arfree = Art("ar free"); btndata.arfreelock = Art("ar free-lock");
        btndata.vrfree = Art("vr free"); btndata.vrfreelock = Art("vr free-lock");
        btndata.producttry = Art("product try"); btndata.producttrylock = Art("product try-lock");
        btndata.enterprise = Art("enterprise"); btndata.enterpriselock = Art("enterprise-lock");
        btndata.techniqueshow = Art("technique show"); btndata.techniqueshowlock = Art("technique show-lock");

        BottomitemData itemdata = Root("BottomitemData", typeof(BottomitemData)).GetComponent<BottomitemData>();
        // Each call builds a fresh list. For example, Technique gives the sprites "papercut" and
        // "lacquer", in that order.
        Host.Set(itemdata, "arfreeitems", Arts(Arfree));
        Host.Set(itemdata, "vritems", Arts(Vrfree));
        Host.Set(itemdata, "productitems", Arts(Product));
        Host.Set(itemdata, "enterpriseitems", Arts(Enterprise));
        Host.Set(itemdata, "techniqueitems", Arts(Technique));

        MainController main = Root("MainController", typeof(MainController)).GetComponent<MainController>();
        // The field names here, including "bottomitenpaneldata", must match MainController's
        // declared fields letter for letter, or Host.Set finds no field.
        Host.Set(main, "downloadtext", Make("download text", canvas, typeof(Text)).GetComponent<Text>());
        Host.Set(main, "tip", Make("tip", canvas, typeof(Image)).GetComponent<Image>());
        Host.Set(main, "mainbtnspanel", panel.GetComponent<MainbtnsPanel>());
        Host.Set(main, "mainbtnpaneldata", btndata);
        Host.Set(main, "bottomitemspanel", items.GetComponent<Bottomitemspanel>());
        Host.Set(main, "bottomitenpaneldata", itemdata);
        Host.Set(main, "introducePanel", intro.GetComponent<LobbyroomIntroducePanel>());
        Wake();
    }

    /// <summary>
    /// The sprite name also names the object, so input lines reach a mode button by that name.
    /// Every mode button is sized 120 by 60.
    /// </summary>
    static void ModeButton(GameObject panel, string sprite, Type button)
    {
        GameObject go = Make(sprite, panel, typeof(RectTransform), typeof(Image), button);
        go.GetComponent<Image>().sprite = Art(sprite);
        ((RectTransform)go.transform).sizeDelta = new Vector2(120, 60);
    }

    /// <summary>
    /// Array.ConvertAll calls Art once per name and keeps the order. An empty array gives an empty
    /// list.
    /// </summary>
    static List<Sprite> Arts(string[] names)
    {
        return new List<Sprite>(Array.ConvertAll(names, Art));
    }

    /// <summary>
    /// These prefab roots are made with Make, not Root, so they are not in the list Wake activates.
    /// Each load returns a new object.
    /// </summary>
    static void LobbyPrefabs()
    {
        Engine.RegisterPrefab("prefabs/UI/lobby/item/item", delegate
        {
            GameObject item = Make("item", null, typeof(RectTransform), typeof(Bottomitem));
            Make("clear", item, typeof(Image), typeof(Button));
            Make("content", item, typeof(Image), typeof(Button));
            return item;
        });
        Engine.RegisterPrefab("prefabs/UI/loading/loading canvas", delegate
        {
            GameObject go = Make("loading canvas", null, typeof(Canvas));
            Make("progress", go, typeof(Text));
            return go;
        });
        Engine.RegisterPrefab("prefabs/UI/common/messagebox canvas", delegate
        {
            GameObject go = Make("messagebox canvas", null, typeof(Canvas));
            Make("title", go, typeof(Text));
            Make("content", go, typeof(Text));
            return go;
        });
        Engine.RegisterPrefab("prefabs/UI/common/messageboxconfirm canvas", delegate
        {
            GameObject go = Make("messageboxconfirm canvas", null, typeof(Canvas));
            Make("content", go, typeof(Text));
            GameObject buttons = Make("buttons", go, typeof(MBCConfirm));
            // Both buttons hold a child named "text". Paths tell them apart by their parent, "left
            // btn" or "right btn".
            Make("text", Make("left btn", buttons, typeof(Image), typeof(Button)), typeof(Text));
            Make("text", Make("right btn", buttons, typeof(Image), typeof(Button)), typeof(Text));
            return go;
        });
        Engine.RegisterPrefab("prefabs/UI/common/messageboxinputfield canvas", delegate
        {
            GameObject go = Make("messageboxinputfield canvas", null, typeof(Canvas));
            Make("inputfield", go, typeof(InputField));
            // As in the confirm box, each button's label is a child named "text", found through
            // its button.
            Make("text", Make("ok btn", go, typeof(Image), typeof(Button)), typeof(Text));
            Make("text", Make("random btn", go, typeof(Image), typeof(Button)), typeof(Text));
            return go;
        });
    }
}
