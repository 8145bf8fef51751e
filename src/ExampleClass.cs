/*
 * A MonoBehaviour whose only member is an empty public constructor.
 */
using System.Net.Mail;
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    public ExampleClass()
    {
    }
}
