/*
 * Test helpers to clear blocks, unlock ten more caves, or erase all PlayerPrefs.
 */
using UnityEngine;

public class TestingScript : MonoBehaviour
{
    public static bool testing = false;


    public void DestroyAllBlocks()
    {
        BlockMB.DestroyAllBlocks();
    }

    public void Open10Cages()
    {
        // Raises the cave limit by 10 per call.
        LevelManager.CaveMax += 10;
    }

    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
