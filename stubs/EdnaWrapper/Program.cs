// Stand-in for EdnaWrapper.exe, the game's own starter, which this project does not have.
// It starts no game. It reports what the game would get: its arguments and the preferences file
// that the launcher has just written into the working folder.
using System;
using System.IO;

namespace EdnaWrapper
{
    static class Program
    {
        static void Main(string[] args)
        {
            string report = "arguments: " + string.Join(" ", args) + Environment.NewLine
                + File.ReadAllText("ednaPreferen.ces");
            Console.WriteLine(report);
            File.WriteAllText("EdnaWrapper.log", report);
        }
    }
}
