/*
 * A serializable class with no members.
 */
using System;

[Serializable]
public class DataBlock
{
}
