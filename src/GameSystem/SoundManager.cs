/*
 * Plays sound effects and looping background music through two AudioSources on this object, and
 * saves their mute states in PlayerPrefs under "se" and "bgm". PlaySound is the single entry
 * point. Names starting with "C_" are commands that toggle a mute or disable and enable both
 * sources, and any other name plays a random clip from the named group. Awake builds the
 * name-to-clips dictionary and restores the saved mute flags before anything can play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSystem
{
    /// <summary>
    /// One named group of interchangeable clips, from which PlaySound picks one at random.
    /// </summary>
    [System.Serializable]
    public class Sounds
    {
        public string name;
        public AudioClip[] sound;
    }
    public class SoundManager : MonoBehaviour
    {
        private const string COMMAND = "C_";
        private const string COMMANDSECHANGEMUTE = "sechangemute";
        private const string COMMANDBGMCHANGEMUTE = "bgmchangemute";
        private const string COMMANDSOUNDDISABLE = "disable";
        private const string COMMANDSOUNDENABLE = "enable";
        private const string YESCLICKSOUND = "s_yesclick";
        private const float enableSoundDelay = 0.2f;

        public Sounds[] sounds;

        private Dictionary<string, AudioClip[]> soundsDict;
        private AudioSource seSource;
        private AudioSource bgmSource;

        private AudioClip[] currentSounds;
        private AudioClip bgm;

        public bool IsSE { get { return !seSource.mute; } }
        public bool IsBGM { get { return !bgmSource.mute; } }
        /// <summary>
        /// Setting a clip stores it and restarts the music source with it. Setting null only stops
        /// playback and keeps the previous clip in the field.
        /// </summary>
        public AudioClip BGM 
        { 
            get
            {
                return this.bgm;
            }
            set
            {
                if (value == null)
                {
                    bgmSource.Stop();
                    return;
                }

                this.bgm = value;
                bgmSource.clip = bgm;
                bgmSource.Play();
            }
        }

        private void Awake()
        {
            InitializeVariable();
            GetExternalVariable();
        }
        private void InitializeVariable()
        {
            // The first AudioSource component is used for effects and the second for music, so the
            // object needs at least two. Repeated group names make Dictionary.Add throw.
            AudioSource[] audioSource = GetComponents<AudioSource>();

            seSource = audioSource[0];
            bgmSource = audioSource[1];
            soundsDict = new Dictionary<string, AudioClip[]>();
            foreach(Sounds i in sounds)
            {
                soundsDict.Add(i.name, i.sound);
            }
            bgmSource.loop = true;
        }
        private void GetExternalVariable()
        {
            // On first run both settings are saved as 1 (sound on). A stored value below 1 means
            // muted.
            if(PlayerPrefs.HasKey("se") == false)
            {
                PlayerPrefs.SetInt("se", 1);
                PlayerPrefs.SetInt("bgm", 1);
                PlayerPrefs.Save();
            }
            seSource.mute = PlayerPrefs.GetInt("se") < 1;
            bgmSource.mute = PlayerPrefs.GetInt("bgm") < 1;
        }
        internal void PlaySound(string sound)
        {
            // The name must be at least two characters long, or Substring throws. Effects play
            // only while the effects source is enabled, and the name must be a key in sounds.
            // Random.Range with int bounds excludes the maximum, so a group of three clips yields
            // index 0, 1 or 2.
            if(sound.Substring(0, 2) == COMMAND)
            {
                RunCommand(sound);
            }
            else if (seSource.enabled == true)
            {
                soundsDict.TryGetValue(sound, out currentSounds);
                PlaySE(currentSounds[Random.Range(0, currentSounds.Length)]);
            }
        }
        private void RunCommand(string command)
        {
            // The click is played first. An unknown command then throws before PlayerPrefs.Save is
            // reached.
            PlaySound(YESCLICKSOUND);
            switch (command)
            {
                case (COMMAND + COMMANDSECHANGEMUTE):
                    {
                        seSource.mute = !seSource.mute;
                        PlayerPrefs.SetInt("se", (seSource.mute) ? 0 : 1);
                        break;
                    }
                case (COMMAND + COMMANDBGMCHANGEMUTE):
                    {
                        bgmSource.mute = !bgmSource.mute;
                        PlayerPrefs.SetInt("bgm", (bgmSource.mute == false) ? 1 : 0);
                        break;
                    }
                case (COMMAND + COMMANDSOUNDDISABLE):
                    {
                        DisableAudioSource();
                        break;
                    }
                case (COMMAND + COMMANDSOUNDENABLE):
                    {
                        // Re-enabling waits 0.2 seconds through Invoke, while disabling takes
                        // effect at once.
                        Invoke("EnableAudioSource", enableSoundDelay);
                        break;
                    }
                default:
                    {
                        throw (new System.Exception("알 수 없는 명령입니다. code = " + command));
                    }
            }
            PlayerPrefs.Save();
        }
        private void PlaySE(AudioClip sound)
        {
            seSource.PlayOneShot(sound);
        }
        private void PlayBGM()
        {
            bgmSource.Play();
        }

        private void EnableAudioSource()
        {
            seSource.enabled = true;
            bgmSource.enabled = true;
        }

        private void DisableAudioSource()
        {
            seSource.enabled = false;
            bgmSource.enabled = false;
        }
    }
}
