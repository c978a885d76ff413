using System;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- ACCOUNT.json, then one command a line on standard
/// input: open STATE|PATH, click PATH, touch began|ended, step [N], show [PATH], quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: example ACCOUNT.json");
            return 2;
        }
        GameHost host = new GameHost(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(host.Run(line));
        // The game ends as on quitting Unity: the scene's objects are destroyed.
        Engine.Reset();
        return 0;
    }
}
