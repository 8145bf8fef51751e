/*
 * Controls a single highlight object for tutorial steps. Awake collects the spot's background
 * images, publishes the instance and hides the spot. After that, SetPos moves and shows it,
 * SetParent reparents it while keeping its world position, and SetBGColor tints the first
 * background image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSpot : MonoBehaviour
{
    public static TutorialSpot instance;
    public GameObject spot;
    public Image animatedSpot;
    
    List<Image> bg = new List<Image>();
    private void Awake()
    {
        // Collects images from the spot assigned in the inspector, including inactive ones, before
        // the reassignment below. animatedSpot is left out.
        bg.AddRange(spot.GetComponentsInChildren<Image>(true));
        bg.Remove(animatedSpot);
        instance = this;
        spot = transform.GetChild(0).gameObject;
        spot.SetActive(false);
    }

    public void SetPos(Vector3 newPos)
    {
        spot.transform.position = newPos;
        SetActive(true);
    }

    public void SetActive(bool value)
    {
        spot.SetActive(value);
    }

    public void SetParent(Transform parent,int index)
    {
        
        spot.transform.SetParent(parent,true);
        spot.transform.SetSiblingIndex(index);
    }
    public void SetParent(Transform parent)
    {
        SetParent(parent,0);
    }

    public void SetBGColor(float alpha)
    {
        // Only the alpha varies. The color goes through the image's material, so every image
        // sharing that material changes too. bg needs at least one entry.
        bg[0].material.SetColor("_Color",new Color(0,0,0,alpha));
    }
}
