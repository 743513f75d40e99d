/*
 * A singleton that, in Start, adds one AudioSource per configured sound, copies its settings and
 * plays it if playOnAwake is set; playSound then looks a sound up by name.
 */
using UnityEngine;

public class soundManager : MonoBehaviour
{
    public static soundManager Instance;
    public sound[] sounds;

    private void Awake()
    {
        if(Instance == null)
            Instance = this;
        else
            Destroy(this);
    }

    private void Start()
    {
        foreach (sound s in sounds)
        {
            s.audioSource = gameObject.AddComponent<AudioSource>();

            s.audioSource.name = s.name;
            s.audioSource.clip = s.clip;
            s.audioSource.volume = s.volumen;
            s.audioSource.pitch = s.pitch;
            s.audioSource.playOnAwake = s.playOnAwake;
            s.audioSource.loop = s.loop;
            s.audioSource.mute = s.mute;

            if(s.playOnAwake == true)
            {
                s.audioSource.Play();
            }
        }
    }

    public void playSound(string name)
    {
        // Array.Find returns the first match, so duplicate names resolve to the earliest entry; if
        // nothing matches it returns null and an error is logged.
        sound s = System.Array.Find(sounds, s => s.name == name);

        if(s != null)
        {
            // PlayOneShot lets repeated calls overlap instead of restarting the source.
            s.audioSource.PlayOneShot(s.clip);
        }
        else
        {
            Debug.LogError("No existe el sonido");
        }
    }
}
