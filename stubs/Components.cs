// Stand-in for the Unity engine: sound, particles and animation. The speaker is a printed line:
// Play and PlayOneShot print "sound: CLIP" unless the source is muted. Not Unity's code.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying, isPaused;

        public void Play() { isPlaying = true; isPaused = false; Speak(clip); }
        public void PlayOneShot(AudioClip oneShot) { Speak(oneShot); }
        public void Pause() { if (isPlaying) isPaused = true; isPlaying = false; }
        public void Stop() { isPlaying = isPaused = false; }

        void Speak(AudioClip c)
        {
            if (!mute) Console.WriteLine("sound: " + (c != null ? c.name : "(no clip)"));
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Emit(int count) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state = "";
        public void Play(string stateName) { state = stateName; }
    }
}
