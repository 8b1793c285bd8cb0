// The console host: it does the engine's part for the game. Each line of standard input is one action of the player.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Host.Do(line));
    }
}
