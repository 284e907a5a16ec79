/*
 * Plays sounds from a single place. Start registers the component as the static Instance, indexes
 * clips by name and collects the AudioSources on this object. Source 0 carries music and the
 * remaining sources play effects. A four-state mute cycle decides whether music, effects, both or
 * neither are on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioClip[] Sounds;
    private Dictionary<string, AudioClip> SoundDic = new Dictionary<string, AudioClip>();
    private AudioSource[] Sources;

    private int MuteState;

    // Use this for initialization
    void Start()
    {
        Instance = this;

        for (int a = 0; a < Sounds.Length; a++)
        {
            // Clips are keyed by asset name, so a duplicate name makes Add throw during Start.
            SoundDic.Add(Sounds[a].name, Sounds[a]);
        }

        Sources = GetComponents<AudioSource>();

        MuteState = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlaySound(string soundName)
    {
        // Effects play only in states 0 and 1. The first idle source from index 1 upward takes the
        // clip, and if every one is busy the sound is dropped. A name missing from SoundDic makes
        // the lookup throw.
        if (MuteState == 0 || MuteState == 1)
        {
            for (int a = 1; a < Sources.Length; a++)
            {
                if (!Sources[a].isPlaying)
                {
                    Sources[a].clip = SoundDic[soundName];
                    Sources[a].Play();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cycles through 0, 1, 2, 3 and back to 0. States 1 and 3 pause music and states 0 and 2
    /// resume it, so 0 is all on, 1 is music off, 2 is effects off and 3 is all off.
    /// </summary>
    public int SettingPressed()
    {
        MuteState++;
        if (MuteState == 4)
        {
            MuteState = 0;
        }

        if (MuteState == 1 || MuteState == 3)
        {
            if (Sources[0].isPlaying)
            {
                Sources[0].Pause();
            }
        }

        if (MuteState == 0 || MuteState == 2)
        {
            if (!Sources[0].isPlaying)
            {
                Sources[0].Play();
            }
        }

        return MuteState;
    }
}
