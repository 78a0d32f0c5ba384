/*
 * Inspector-held state for the main button bar: the current slide status, starting at Show, plus a
 * normal and a lock sprite for each of five modes.
 */
using UnityEngine;
public class MainbtnsData : MonoSingleton<MainbtnsData> {

    public MainBTNStatus curMainbtnstatus = MainBTNStatus.Show;

    public Sprite arfree;
    public Sprite arfreelock;
    public Sprite vrfree;
    public Sprite vrfreelock;
    public Sprite producttry;
    public Sprite producttrylock;
    public Sprite enterprise;
    public Sprite enterpriselock;
    public Sprite techniqueshow;
    public Sprite techniqueshowlock;
}
