// Stand-in for MarkerMagic II (DLL\MarkerMagicII.exe): it listens on the pipe that the client
// hands files to, and prints each path it is handed, one a line.
using System;
using System.IO;
using System.IO.Pipes;

internal class Program
{
    private static void Main()
    {
        while (true)
        {
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("MarkerMagicII.dorlatix-ralnono", PipeDirection.In))
            {
                pipe.WaitForConnection();
                using (StreamReader reader = new StreamReader(pipe))
                {
                    string path;
                    while ((path = reader.ReadLine()) != null)
                    {
                        Console.WriteLine(path);
                    }
                }
            }
        }
    }
}
