/*
 * Stores the chosen skin in save data and pushes each change to every Skin object found, including
 * inactive ones. Objects that were disabled during a change catch up when they are next enabled.
 * Subclasses override ChangeSkin to apply the visuals.
 */
using UnityEngine;

public class Skin : MonoBehaviour
{
    public static SkinType SkinType
    {
        get
        {
            return (SkinType)SaveLoad.LoadingData.chosenSkin;
        }
        set
        {
            SaveLoad.LoadingData.chosenSkin = (int)value;

            // FindObjectsOfTypeAll also returns inactive objects, so hidden skins update too.
            Skin[] skins = Resources.FindObjectsOfTypeAll<Skin>();

            foreach (var skin in skins)
            {
                skin.currentSkin = value;
                skin.ChangeSkin();
            }
        }
    }

    public static int SkinsCount
    {
        get
        {
            return System.Enum.GetNames(typeof(SkinType)).Length;
        }
    }

    SkinType currentSkin;

    public virtual void ChangeSkin()
    {
        // The base only records the applied skin, which OnEnable compares against.
        currentSkin = SkinType;
    }

    private void OnEnable()
    {
        if(currentSkin != SkinType)
        {
            ChangeSkin();
        }
    }

    static void SetSkin(SkinType skin)
    {
        SkinType = skin;
    }
}
