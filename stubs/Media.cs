// Stand-in for the Unity engine (not Unity's code): renderers and materials as named
// placeholders, canvas groups, and audio with no sound device: Play and PlayOneShot print
// "[audio] <source object> plays <clip name>".
using System;

namespace UnityEngine
{
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, spatialBlend = 1f;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        internal override void OnAwake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Console.WriteLine("[audio] " + name + " plays " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Console.WriteLine("[audio] " + name + " plays " + oneShot.name);
        }

        /// <summary>A clip plays until stopped: there is no sound device to end it.</summary>
        public void Stop() => isPlaying = false;
    }
}
