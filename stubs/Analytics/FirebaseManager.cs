// Stand-in for FirebaseManager (Firebase Analytics): records the events it is given in memory and logs them.
using System.Collections.Generic;
using UnityEngine;

public static class FirebaseManager
{
    public static readonly List<string> Events = new List<string>();

    public static void IAP(string productId) { Record("IAP " + productId); }
    public static void ItemsPurchased(string item) { Record("ItemsPurchased " + item); }
    public static void ItemsPurchased(string item, string currency) { Record("ItemsPurchased " + item + " " + currency); }

    static void Record(string e)
    {
        Events.Add(e);
        Debug.Log("Firebase event: " + e);
    }
}
