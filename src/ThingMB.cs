/*
 * Base for hittable objects, kept in a static list: added in Awake and removed when disabled or
 * destroyed. DestroyAllThings drops null entries, then destroys each game object while iterating a
 * copy of the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThingMB : MonoBehaviour, IHittable
{
	public static List<ThingMB> things = new List<ThingMB>();

	public string title;

	public string id;

	[HideInInspector]
	public int initialHp;

	public int hp;

	public static void DestroyAllThings()
	{
		things.RemoveAll(item => item == null);

        foreach (ThingMB thing in things.ToArray())
		{
			Destroy(thing.gameObject);
		}
	}
    
    public virtual void Awake()
	{
		if (!things.Contains(this))
		{
			things.Add(this);
		}
	}

	public virtual void OnDestroy()
	{
		if (things.Contains(this))
		{
			things.Remove(this);
		}
	}

	public virtual void OnDisable()
	{
		OnDestroy();
	}

	public virtual void OnHit(Ball ball)
	{
    }

    public virtual void OnNewWave()
    {
    }
}
