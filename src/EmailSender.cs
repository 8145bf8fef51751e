/*
 * A MonoBehaviour whose constructor, Start and Update all have empty bodies.
 */
using UnityEngine;

public class EmailSender: MonoBehaviour
{
    public EmailSender()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
