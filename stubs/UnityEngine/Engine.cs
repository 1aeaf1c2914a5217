// A stand-in for the Unity engine, not Unity; it draws nothing. It runs the scripts' frames as Unity does:
// Start, Update, coroutines, 2D triggers, then destroyed objects leave and a requested scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool inFrame;
        private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // A GameObject kept as a template: out of the live scene, only cloned by Instantiate
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        // One frame, run by the host with its length and the keys pressed in it
        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            Input.pressed = keys;
            inFrame = true;
            try
            {
                Run(deltaTime);
            }
            finally
            {
                inFrame = false;
            }
            LoadRequested();
        }

        private static void Run(float deltaTime)
        {
            // A routine started in this frame resumes from the next one
            List<Routine> resuming = routines.ToList();
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                Send(behaviour, "Update");
            }

            foreach (Routine routine in resuming)
            {
                if (routine.owner.gameObject.destroyed || (routine.wait -= deltaTime) <= 0 && !routine.Step())
                {
                    routines.Remove(routine);
                }
            }

            // Boxes that start to overlap enter each other; a pair that stops, or whose other side is gone, exits
            List<BoxCollider2D> boxes = objects.Where(o => o.activeInHierarchy && !o.destroyed).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        touching.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(contacts))
            {
                // Any two overlapping boxes trigger here; Unity also needs a Rigidbody2D and a
                // trigger collider on the pair.
                SendAll(a, "OnTriggerEnter2D", b);
                SendAll(b, "OnTriggerEnter2D", a);
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in contacts.Except(touching))
            {
                if (boxes.Contains(a))
                {
                    SendAll(a, "OnTriggerExit2D", b);
                }
                if (boxes.Contains(b))
                {
                    SendAll(b, "OnTriggerExit2D", a);
                }
            }
            contacts = touching;

            objects.RemoveAll(o => o.destroyed);
        }

        // A scene asked for replaces the current one: all its objects go, and the host's builder makes the new one
        internal static void LoadRequested()
        {
            string scene = SceneManager.requested;
            if (scene == null)
            {
                return;
            }
            SceneManager.requested = null;
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            SceneManager.activeScene = scene;
            SceneManager.builders[scene]();
        }

        private static void SendAll(BoxCollider2D target, string message, BoxCollider2D other)
        {
            target.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, other));
        }

        // Messages are found by name, private ones too
        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;

            // Runs to the next yield: a WaitForSeconds waits that long, anything else one frame
            public bool Step()
            {
                bool more = body.MoveNext();
                wait = body.Current is WaitForSeconds delay ? delay.seconds : 0;
                return more;
            }
        }
    }

    public enum KeyCode
    {
        W, A, S, D, Escape
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static KeyCode[] pressed = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// Only sets a flag the host polls; Unity closes the player, and ignores Quit in the
        /// editor.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
