// Stand-in for the Unity engine (UnityEngine): StandIn is the host's handle on the stand-in engine and has no counterpart in Unity.
// The host (a test or a program) turns play mode on, runs frames, feeds mouse and touch input, registers scene builders and resets.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static bool inFrame;
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        public static void Play() { Application.isPlaying = true; }

        // One frame: Start (once, before the first Update), Update, LateUpdate of the live MonoBehaviours present when the
        // frame began, then the Destroys asked for during the frame; the frame's input is cleared at the end.
        public static void Frame(float deltaSeconds = 1f / 60)
        {
            Time.deltaTime = deltaSeconds;
            Time.time += deltaSeconds;
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all) all.AddRange(go.GetComponents<MonoBehaviour>());
            inFrame = true;
            try
            {
                foreach (MonoBehaviour b in all) StartIfDue(b);
                foreach (MonoBehaviour b in all) if (StartIfDue(b) || (b.started && b.live)) b.Send(Behaviour.Message.Update);
                foreach (MonoBehaviour b in all) if (b.started && b.live) b.Send(Behaviour.Message.LateUpdate);
            }
            finally
            {
                DestroyPending();
                Input.EndFrame();
            }
        }

        // The Destroys asked for during a frame, or during a message sent outside one, wait until it ends, as in Unity.
        internal static void DestroyPending()
        {
            inFrame = false;
            Object[] doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in doomed) Object.DestroyImmediate(o);
        }

        // Runs Start if the behaviour is live and not started yet; true if it did and the behaviour is still live.
        static bool StartIfDue(MonoBehaviour b)
        {
            if (b.started || !b.live) return false;
            b.started = true;
            b.Send(Behaviour.Message.Start);
            return b.live;
        }

        public static void Frames(int count, float deltaSeconds = 1f / 60)
        {
            for (int i = 0; i < count; i++) Frame(deltaSeconds);
        }

        // Mouse button 0 in screen pixels, (0,0) at the bottom left, for the next frame; held from MouseDown until MouseUp.
        public static void MouseDown(Vector2 screenPos) { Input.mousePosition = screenPos; Input.down = Input.held = true; }
        public static void MouseMove(Vector2 screenPos) { Input.mousePosition = screenPos; }
        public static void MouseUp(Vector2 screenPos) { Input.mousePosition = screenPos; Input.up = true; Input.held = false; }

        // A touch for the next frame.
        public static void Touch(Vector2 screenPos, TouchPhase phase) { Input.touchList.Add(new Touch { position = screenPos, phase = phase }); }

        public static void RegisterScene(string name, Action build) { SceneManager.builders[name] = build; }

        // Sends OnApplicationPause(paused) to every awoken MonoBehaviour on an active object.
        public static void Pause(bool paused)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    if (b && b.awoken && go.activeInHierarchy) b.Send(Behaviour.Message.OnApplicationPause, paused);
        }

        // For tests: destroys every object at once, without messages, and puts the whole stand-in back to its start state.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            GameObject.all.Clear();
            pendingDestroy.Clear();
            inFrame = false;
            PlayerPrefs.prefs.Clear();
            PlayerPrefs.saved.Clear();
            Resources.cache.Clear();
            Input.EndFrame();
            Input.held = false;
            Input.mousePosition = Vector3.zero;
            Time.deltaTime = Time.time = 0;
            SceneManager.builders.Clear();
            SceneManager.active = "";
            Application.Reset();
            Random.rng = new System.Random();
            Screen.width = 1280;
            Screen.height = 720;
        }
    }
}
