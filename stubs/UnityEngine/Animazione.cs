// Stand-in for Unity's Animator (UnityEngine AnimationModule): a holder of the parameters that the game sets
// and of the playback speed. There is no state machine and nothing is animated, so a trigger stays set until
// ResetTrigger; GetBool reads bools and triggers, as Unity's does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> booleani = new Dictionary<string, bool>();
        [NonSerialized] readonly HashSet<string> trigger = new HashSet<string>();
        [NonSerialized] readonly Dictionary<string, int> interi = new Dictionary<string, int>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) { booleani[name] = value; }
        public bool GetBool(string name) { return booleani.TryGetValue(name, out bool v) ? v : trigger.Contains(name); }
        public void SetInteger(string name, int value) { interi[name] = value; }
        public int GetInteger(string name) { return interi.TryGetValue(name, out int v) ? v : 0; }
        public void SetTrigger(string name) { trigger.Add(name); }
        public void ResetTrigger(string name) { trigger.Remove(name); }
    }
}
