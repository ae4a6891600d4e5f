/*
 * Wraps an array of audio clips with lookups by name and a way to play one through the AudioSource
 * on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SongList : MonoBehaviour
{
    public AudioClip[] Songs;

    public List<AudioClip> GetList()
    {
        List<AudioClip> list = new List<AudioClip>();
        list.AddRange(Songs);
        return list;
    }

    public List<string> GetSongNames()
    {
        List<string> list = new List<string>();

        foreach (AudioClip clip in Songs)
        {
            list.Add(clip.name);
            Debug.Log(clip.name);
        }
        return list;

    }

    /// <summary>
    /// Linear search that returns the first clip with exactly this name, or null when none matches.
    /// </summary>
    public AudioClip GetSongByName(string str)
    {
        foreach (AudioClip clip in Songs)
        {
            if (clip.name == str)
                return clip;
        }
        return null;
    }

    public void SetCurrentSong(int index)
    {
        gameObject.GetComponent<AudioSource>().clip = Songs[index];
        gameObject.GetComponent<AudioSource>().Play();
    }



    public SongList()
   {
   }
}
