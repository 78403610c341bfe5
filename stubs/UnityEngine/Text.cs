// Stand-in for UnityEngine's text assets, fonts, TextMesh, SystemLanguage and AudioSource/AudioClip.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = Hugarian
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public class Font : Object
    {
        /// <summary>
        /// This does nothing; Unity adds the characters to the font's texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters)
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
    }

    /// <summary>A named blank clip with a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    /// <summary>No sound is made: a played clip counts as playing for its length in game time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        private double _playStart = -1;

        public bool isPlaying
        {
            get
            {
                if (_playStart < 0 || clip == null)
                {
                    return false;
                }
                return loop || Time._time < _playStart + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
            }
        }

        public void Play()
        {
            _playStart = Time._time;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            // This replaces the source's clip and restarts it; Unity's PlayOneShot leaves the clip
            // and any sound already playing alone.
            clip = oneShot;
            Play();
        }

        public void Stop()
        {
            _playStart = -1;
        }
    }
}
