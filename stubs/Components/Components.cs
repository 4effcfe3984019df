// Stand-in for Unity's Animator, Rigidbody2D, ParticleSystem and audio: they keep what they are told, nothing moves or sounds.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the state last asked for with Play.
        [System.NonSerialized] public string CurrentState;

        [SerializeField] private float m_Speed = 1f;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    // No simulation: forces and torques are taken and forgotten.
    public class Rigidbody2D : Component
    {
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
    }

    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        // Stand-in only: the name of the clip last played (Play or PlayOneShot).
        [NonSerialized] public string LastPlayedClip;

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        private bool playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (m_Clip == null) return;
            playing = true;
            LastPlayedClip = m_Clip.name;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            LastPlayedClip = clip.name;
        }
    }
}
