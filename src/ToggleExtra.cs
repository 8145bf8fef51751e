/*
 * Lets other code switch on or off the Toggle on the same object through Activate, fetching that
 * Toggle lazily.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleExtra : MonoBehaviour
{
    
    private Toggle toggle;
    /// <summary>
    /// Looks up the Toggle on first use, so Activate works even when it is called before any other
    /// initialization.
    /// </summary>
    private Toggle Toggle
    {
        get
        {
            if (toggle == null)
            {
                toggle = GetComponent<Toggle>();
            }
            return toggle;
        }
        set
        {
            toggle = value;
        }
    }

    public void Activate(bool value)
    {
        Toggle.isOn = value;
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
