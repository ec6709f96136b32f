using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// движок один на процесс: тесты идут по очереди
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// сцены примера, проигранные кадр за кадром
static class Play
{
    public static LevelScene Level(int n)
    {
        Unload();
        LevelsManager.CurrentLevel = n;     // как при выборе уровня
        LevelScene scene = Scenes.Level(n);
        Host.Frame();
        return scene;
    }

    public static void Unload()
    {
        Scenes.LoadResources();
        Application.LoadLevel("Test");
        Host.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    public static List<T> Find<T>() where T : Component
    {
        return Host.sceneObjects.SelectMany(go => go.components).OfType<T>().ToList();
    }

    public static AudioSource Sound(Component owner, string clip)
    {
        return owner.gameObject.components.OfType<AudioSource>().First(a => a.clip != null && a.clip.name == clip);
    }

    // палец касается экрана в точке from и сдвигается на dx пикселей
    public static void Drag(float x, float y, float dx)
    {
        foreach (Touch touch in new[] {
            new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(x, y) },
            new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(x + dx, y) },
            new Touch { fingerId = 1, phase = TouchPhase.Ended, position = new Vector2(x + dx, y) } })
        {
            Host.SetInput(new[] { touch });
            Host.Frame();
        }
    }
}
