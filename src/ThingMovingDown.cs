/*
 * Steps an object by one direction vector per wave. On each next-wave event, if the level stage is
 * start or caveEnded and the component is enabled and active, Move starts a coroutine. That
 * coroutine moves the object toward its current position plus direction at moveDownSpeed times
 * speed units per second.
 */
using System.Collections;
using UnityEngine;

public class ThingMovingDown : MonoBehaviour
{
    public static float moveDownSpeed = 4f;

    Vector3 endPos;

    Transform cachedTransform;
    [Header("SortZ")]
    public float zDelta = 1f;

    public Vector3 direction = Vector3.down;
    public float speed = 1f;
    static bool stop
    {
        get
        {
            return HPBar.Instance.HP < 0;
        }
    }

    public void Awake()
    {
        cachedTransform = transform;
        // The listener is added only if the stage allows moving at Awake; Move checks the stage
        // again on every event.
        if (moveOnNewWave)
        {
            EventManager.OnNextWave.AddListener(Move);
        }
    }

    void OnDestroy()
    {
        // Removing the listener on destroy keeps the event from calling into a destroyed object.
        EventManager.OnNextWave.RemoveListener(Move);
    }
    public IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    public void Move()
    {
        if (enabled && gameObject.activeInHierarchy && moveOnNewWave)
        {
            StartCoroutine(Moving());
        }
    }
    public static bool moveOnNewWave
    {
        get
        {
            return LevelManager.LevelStage == LevelStage.start || LevelManager.LevelStage == LevelStage.caveEnded;
        }
    }

    IEnumerator Moving()
    {
        // The target comes from the position when the coroutine starts: from y 5 with the defaults
        // it ends at y 4, about 0.25 s at 4 units per second.
        endPos = cachedTransform.position + direction;

        // Moves until within 0.05 units, then sets the target exactly, so the steps stay on the grid.
        while (Vector3.Magnitude(endPos - cachedTransform.position) > 0.05f)
        {
            cachedTransform.position = Vector3.MoveTowards(cachedTransform.position, endPos, moveDownSpeed * Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
        cachedTransform.position = endPos;
        yield return null;
    }

}
