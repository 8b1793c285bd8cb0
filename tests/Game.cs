using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the console host, as a player types it.
static class Game
{
    public static string Play(params string[] lines)
    {
        Host.Start();
        return Then(lines);
    }

    public static string Then(params string[] lines) { return string.Concat(lines.Select(Host.Do)); }

    // A part of the scene, active or not.
    public static T Part<T>(string name) where T : class
    {
        return Engine.objects.First(go => go.name == name).GetComponent<T>();
    }

    public static GameObject Plane { get { return GameObject.FindGameObjectWithTag("Player"); } }
}
