using UnityEngine;

/// <summary>
/// Lerps the local position to one of the stored positions; any other than 0 returns to 0 after
/// returnDelay seconds.
/// </summary>
public class LerpPosition : MonoBehaviour
{
    public Vector3[] positions;
    public float speed = 5f;
    public float returnDelay = 2f;
    int index;

    void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, positions[index], speed * Time.deltaTime);
    }

    public void RunTo(int index)
    {
        this.index = index;
        CancelInvoke("ReturnBack");
        Invoke("ReturnBack", returnDelay);
    }

    void ReturnBack()
    {
        index = 0;
    }
}
