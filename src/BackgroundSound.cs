/*
 * Holds an AudioSource and a static instance field; Start and Update have empty bodies.
 */
using UnityEngine;

public class BackgroundSound : MonoBehaviour
{
    public static BackgroundSound instance;
    public AudioSource audioSource;

    private void Start()
    {

    }

    private void Update()
    {
    }
}
