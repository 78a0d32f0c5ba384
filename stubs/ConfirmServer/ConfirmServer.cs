// Stand-in for the app's purchase/activation server, which can't be had here: it always refuses.
public static class ConfirmServer
{
    public static bool IsConfirmed(string packagename, string deviceid)
    {
        return false;
    }
}
