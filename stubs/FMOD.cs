// Stand-in for the FMOD audio engine and its Unity integration (an audio engine that can't be had
// here): it plays nothing, keeps each instance's state and prints a line for each call that
// reaches an instance, so the ambience can be followed from the console.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FMODUnity
{
    public struct EventReference
    {
        /// <summary>
        /// The event's path, such as event:/Ambience.
        /// </summary>
        public string Path;

        public bool IsNull => string.IsNullOrEmpty(Path);
    }

    public static class RuntimeManager
    {
        public static FMOD.Studio.EventInstance CreateInstance(EventReference eventReference)
        {
            return new FMOD.Studio.EventInstance(eventReference.Path);
        }
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT
    }

    public struct EventInstance
    {
        private class State
        {
            public string path;
            public bool playing;
            public bool released;
            public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        }

        private readonly State state;

        internal EventInstance(string path)
        {
            state = new State { path = path };
        }

        public bool isValid() => state != null && !state.released;

        public void start()
        {
            state.playing = true;
            Print("start");
        }

        public void stop(STOP_MODE mode)
        {
            state.playing = false;
            Print($"stop {mode}");
        }

        public void release()
        {
            state.released = true;
            Print("release");
        }

        public void setParameterByName(string name, float value)
        {
            state.parameters[name] = value;
            Print(string.Format(CultureInfo.InvariantCulture, "{0} = {1}", name, value));
        }

        private void Print(string call)
        {
            Console.WriteLine($"FMOD {state.path}: {call}");
        }
    }
}
