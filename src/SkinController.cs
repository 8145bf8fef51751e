/*
 * Marks skins as owned and applies the chosen one through Skin.SkinType, announcing purchases to
 * listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class SkinController : MonoBehaviour
{
    public static UnityEvent OnSkinPurchased = new UnityEvent();

    public void BuySkin(int skinIndex)
    {
        // Ownership is recorded before the skin is applied and the event fires.
        SaveLoad.LoadingData.skins[skinIndex] = true;
        SetSkin(skinIndex);
        OnSkinPurchased.Invoke();
    }

    public void SetSkin(int skinIndex)
    {
        Skin.SkinType = (SkinType)skinIndex;
    }

    /// <summary>
    /// Clears ownership only; the chosen skin is left as it is.
    /// </summary>
    public void SellAllSkins()
    {
        for (int i = 0; i < SaveLoad.LoadingData.skins.Count; i++)
        {
            SaveLoad.LoadingData.skins[i] = false;
        }
    }
}
