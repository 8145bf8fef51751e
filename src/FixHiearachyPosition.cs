using UnityEngine;

public class FixHiearachyPosition : MonoBehaviour
{
    public Vector3 pos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Snaps to the parent origin, then records that world point so Update holds it there while the
    /// parent moves.
    /// </summary>
    void OnEnable()
    {

        transform.localPosition = Vector3.zero;
        pos = transform.position;
    }

    void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = pos;
    }
}
