using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    static List<string> Items()
    {
        List<string> names = new List<string>();
        foreach (Transform t in Host.Get("Canvas/bottom scroll/bottom items").transform)
            if (t.gameObject.activeSelf) names.Add(t.name);
        return names;
    }

    static string Sprite(string button)
    {
        return Host.Get("Canvas/mainbtns panel/" + button).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void ModeButtonsFillTheBottomPanelAndLockTheirSprite()
    {
        Host.Start("main");
        Assert.NotNull(Facade.Instance.RetrieveMediator(MainbtnsPanelMediator.NAME));
        Assert.NotNull(Facade.Instance.RetrieveMediator(BottomitemspanelMediator.NAME));
        Assert.NotNull(Facade.Instance.RetrieveProxy(MainbtnsDataProxy.NAME));
        Assert.NotNull(Facade.Instance.RetrieveProxy(BottomitemDataProxy.NAME));

        Host.Do("click Canvas/mainbtns panel/ar free");
        Assert.Equal(Scenes.Arfree, Items());
        Assert.Equal("ar free-lock", Sprite("ar free"));
        Assert.Equal(ENV.FreeAR, Global.Instance.curEnv);

        Host.Do("click Canvas/mainbtns panel/technique show");
        Assert.Equal(Scenes.Technique, Items());
        Assert.Equal("ar free", Sprite("ar free"));
        Assert.Equal("technique show-lock", Sprite("technique show"));
    }
}
