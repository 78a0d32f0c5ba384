// Stand-in for the MiniJSON parser (MiniJSON): only imported by the scripts, nothing in it is called.
namespace MiniJSON
{
    static class Json
    {
    }
}
