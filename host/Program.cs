// The Unity player's part: the table of scenes and prefab names, the frame loop, and input read from a script.
using System;
using System.Collections.Generic;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        List<string> lines = new List<string>();
        for (string line = reader.ReadLine(); line != null; line = reader.ReadLine()) lines.Add(line);
        return new Player(Console.Out).Run(lines);
    }
}
