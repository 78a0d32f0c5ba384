// The Unity player's part: starts a scene of the app and feeds it the user's input, a line each.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- <scene>   (input lines on standard input)");
            return 1;
        }
        Host.Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // a path that names nothing (or a malformed line): its message, then the next line
            try { Host.Do(line); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
        }
        return 0;
    }
}
