using System;
using System.IO;

/// <summary>What a run printed: the app's log goes to standard output.</summary>
static class Output
{
    public static string Of(Action run)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { run(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}
