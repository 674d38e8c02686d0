/*
 * Plays a looping background clip through an AudioSource added in Start, and plays one-shot
 * effects by spawning a temporary GameObject with its own AudioSource.
 */
using UnityEngine;
using System;

[Serializable]
public partial class SoundsManager : MonoBehaviour
{
    AudioSource _source;
    public AudioClip soundClip;
    public AudioClip clickSound;

    public virtual void Start()
    {
        this._source = this.gameObject.AddComponent<AudioSource>();
        this._source.loop = true;
        this._source.clip = this.soundClip;
        this._source.volume = 0.3f;
        this._source.Play();
    }

    public virtual void PlaySound(AudioClip Sfx, Vector2 Location)
    {
        GameObject tempGO = new GameObject("TempAudio");
        // The Vector2 converts implicitly to a Vector3 with z set to zero.
        tempGO.transform.position = Location;
        AudioSource aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = Sfx;
        aSource.volume = 0.2f;
        aSource.Play();
        // Destruction is delayed by the clip's length in seconds, so the object lives until
        // playback ends.
        UnityEngine.Object.Destroy(tempGO, Sfx.length);
    }

    public virtual void ClickSound()
    {
        GameObject tempGO = new GameObject("TempAudio");
        AudioSource aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = this.clickSound;
        aSource.volume = 0.2f;
        aSource.Play();
        UnityEngine.Object.Destroy(tempGO, this.clickSound.length);
    }

    public virtual void Main() { }
}
