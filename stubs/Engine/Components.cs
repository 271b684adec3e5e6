// Stand-in for the Unity engine's built-in components and immediate GUI: Camera, SpriteRenderer,
// Sprite, ParticleSystem, Animator, AudioSource, Canvas and GUI.Label. Each keeps its state so
// that it can be read back; nothing is drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main
        {
            get { return EngineLoop.live.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy); }
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Keeps the last trigger set and the last state played.</summary>
    public class Animator : Behaviour
    {
        public string trigger { get; private set; }
        public string state { get; private set; }

        public void SetTrigger(string name) { trigger = name; }
        public void Play(string stateName) { state = stateName; }
    }

    /// <summary>
    /// Play prints which source plays, unless it is muted. With playOnAwake set, the source plays
    /// when its object comes to life.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool playOnAwake;

        public void Play()
        {
            if (!mute)
                Console.WriteLine("[sound] " + name);
        }

        public void Stop() { }
    }

    public class Canvas : Behaviour { }

    public static class GUI
    {
        /// <summary>The labels of this frame's OnGUI pass.</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text) { labels.Add(text); }
    }
}
