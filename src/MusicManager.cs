/*
 * The first read of Instance searches the scene and caches the result; while none is found, each
 * read searches again.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    static MusicManager instance;
    public AudioSource music;

    public static MusicManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MusicManager>();
            }
            return instance;
        }
    }
}
