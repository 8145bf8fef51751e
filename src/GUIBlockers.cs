/*
 * Makes the attached Image fully transparent, resetting its color on Awake and on every enable.
 */
using UnityEngine;
using UnityEngine.UI; 

public class GUIBlockers : MonoBehaviour
{

    void Awake()
    {
        Init();
    }

    void OnEnable()
    {
        Init();
    }
    void Update()
    {
    }
    
    void Init()
    {
        GetComponent<Image>().color = new Color(0f,0f,0f,0f);
    }
}
