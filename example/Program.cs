// The example: a console program in Unity's place. It loads scene 0 (Splash) and reads commands,
// one a line, from the file given or from standard input; see the README.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(Path.GetFullPath(args[0])) : Console.In;
            // The program's folder is its data folder: database.json, images/ and playerprefs.json.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            SceneBuilder.Register();
            Commands.Run("load 0");
            string line;
            while ((line = input.ReadLine()) != null) Commands.Run(line);
        }
    }
}
