/*
 * Serializable settings for one named clip, with volume and pitch limited by Range in the
 * inspector and a slot for an AudioSource.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

[System.Serializable]
public class sound

{

    public string name;


    public AudioClip clip;


    [Range(0f, 1f)]
    public float volumen;

    [Range(-3f, 3f)]
    public float pitch;

    public bool playOnAwake;
    public bool loop;

    public bool mute;

    public AudioSource audioSource;

}
