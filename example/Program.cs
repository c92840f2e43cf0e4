// The start command: builds the scene (001 or 002 picks the game mode), then reads commands until
// quit or the end of input, printing the screen after each.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Scene scene = new Scene(args.Length > 0 && args[0] == "002" ? GameMode.GameMode_002 : GameMode.GameMode_001);
        Console.Write(Scene.Commands + scene.Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(scene.Run(line));
        }
    }
}
