// Stand-in for Unity's coroutine types: YieldInstruction, WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame,
// Coroutine (run by Engine each frame) and AsyncOperation (always complete: nothing loads in the background).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public int priority;
        /// <summary>
        /// Setting this to false changes nothing in this stub, where isDone and progress stay at
        /// true and 1; in Unity, false holds a scene load at progress 0.9 with isDone false until
        /// it is set back to true.
        /// </summary>
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Other }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal float until;
        internal int frame;
        internal Coroutine waitOn;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (done) return;
            if (!more) { Finish(); return; }
            object y = routine.Current;
            frame = Time.frameCount; waitOn = null; wait = Wait.Frame;
            if (y is WaitForSeconds w) { wait = Wait.Seconds; until = Time.time + w.seconds; }
            else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
            else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
            else if (y is IEnumerator e) y = owner.StartCoroutine(e);
            if (y is Coroutine c && !c.done) { wait = Wait.Other; waitOn = c; c.waiters.Add(this); }
        }

        internal void Finish()
        {
            done = true;
            Engine.coroutines.Remove(this);
            foreach (var w in waiters) if (!w.done && w.waitOn == this) w.Advance();
        }
    }
}
