// The host: does the Unity player's part. Reads commands (README.md) from a file or standard input.
using System;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        var host = new Host(Console.Out);
        host.Boot(int.TryParse(Environment.GetEnvironmentVariable("SEED"), out int seed) ? seed : 1);
        using TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        for (string line; (line = input.ReadLine()) != null && host.Execute(line);) { }
        return 0;
    }
}
