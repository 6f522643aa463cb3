/*
 * Fades a looping ambient AudioSource in to myVolume times the database SFX volume, and fades it
 * out while the ground manager's musicFade flag is set and linkedToMusicFade is true. Start finds
 * both objects by name before Update reads them.
 */
using System;
using UnityEngine;

[Serializable]
public class AmbientSound : MonoBehaviour
{
    public Database DB;
    public MotherBrain_Ground motherBrain;
    public AudioSource myAudio;
    public float myVolume;
    public bool linkedToMusicFade;

    public AmbientSound()
    {
        myVolume = 0.5f;
        linkedToMusicFade = true;
    }

    public virtual void Start()
    {
        DB = ((Database)(GameObject.Find("**DATABASE").GetComponent(typeof(Database))));
        motherBrain = ((MotherBrain_Ground)(GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground))));
        // With SFX volume at zero the source is never started here. Otherwise it starts silent and
        // Update fades it in.
        if (DB.SFXVolume != 0)
        {
            myAudio.volume = 0;
            myAudio.Play();
        }
    }

    public virtual void Update()
    {
        if (motherBrain.musicFade && linkedToMusicFade)
        {
            myAudio.volume -= Time.deltaTime * myVolume * DB.SFXVolume;
        }
        else if (DB.SFXVolume != 0)
        {
            // Volume rises at the target level per second and is clamped to it. For example,
            // myVolume 0.5 and SFXVolume 1 give a target of 0.5, reached after one second.
            if (!(myAudio.volume >= myVolume * DB.SFXVolume))
            {
                myAudio.volume += Time.deltaTime * myVolume * DB.SFXVolume;
                if (!(myAudio.volume <= myVolume * DB.SFXVolume))
                {
                    myAudio.volume = myVolume * DB.SFXVolume;
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
