// Stand-in for MarkerMagic II's loader, MarkerMagicIILoader.exe: it starts the program it is given.
using System.Diagnostics;

internal class Program
{
    private static void Main(string[] args)
    {
        Process.Start(args[0]);
    }
}
