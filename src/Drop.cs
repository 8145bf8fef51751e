/*
 * A dropped item that waits for its arc to finish, then flies to DropCatcher and destroys itself
 * on arrival. While outOfSpace, it stays where it is. Each TryToPutOresFromPlayground event
 * schedules a retry into the backpack after 0.5 seconds. Each next-wave event costs it one of five
 * hp, fading it first and finally replacing it with vfx. Every listener added in Awake is removed
 * in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drop : MonoBehaviour
{
    public bool outOfSpace;
    public DropD dropD;
    public GameObject vfx;
    Vector3 startPos;
    public SpriteRenderer sprite;

    public MoveArc moveArc;
    Vector3 newPos;

    public bool isOnTheGround;
    int hp = 5;
    public float Zoffset = -0.22f;
    int cantFitlItemsNumber;
    bool puttedToBackpack;


    public float waitTime = 0.2f;
    public static float explodeSpeed = 20f;

    public static float catchSpeed = 20f;



    void Awake()
    {
        SlotMB.TryToPutOresFromPlayground.AddListener(TryToPutItDelay);
        EventManager.OnRestart.AddListener(OnRestart);
        EventManager.OnNextWave.AddListener(Damaging);

        // Seeding with the instance id makes each drop's random offset different but repeatable.
        // It also reseeds the shared Random state.
        Random.InitState(GetInstanceID());
        startPos = transform.position + 0.3f * Random.onUnitSphere;
        startPos.z = Zoffset;
    }

    void OnDestroy()
    {
        SlotMB.TryToPutOresFromPlayground.RemoveListener(TryToPutItDelay);
        EventManager.OnRestart.RemoveListener(OnRestart);
        EventManager.OnNextWave.RemoveListener(Damaging);
    }

    public void UpdateVisual()
    {
        sprite.sprite = dropD.sprite;
    }

    void Update()
    {
        // isOnTheGround makes this fire once, scheduling the flight waitTime seconds after the arc
        // stops.
        if (!isOnTheGround && !moveArc.running && !outOfSpace)
        {
            isOnTheGround = true;

            Invoke(nameof(MoveToCatcher), waitTime);
        }

        OnCatch();
    }

    public void MoveToCatcher()
    {
        moveArc.speed = Random.Range(0.7f, 1f);

        moveArc.Move(DropCatcher.instance.transform.position, Random.Range(-2f, 2f), true);
        GetComponent<AudioSource>().Play();
        GetComponent<ThingMovingDown>().enabled = false;
    }

    public void OnCatch()
    {
        // Out-of-space drops other than gold skip the arrival check. Gold is always caught.
        if (outOfSpace && dropD.title.GetHashCode() != "Gold".GetHashCode())
        {

        }
        else
        {
            // A squared distance below 0.3 means roughly 0.55 units from the catcher.
            if (Vector3.SqrMagnitude(DropCatcher.instance.transform.position - transform.position) < 0.3f)
            {
                if (dropD.title.GetHashCode() == "Gold".GetHashCode())
                {
                    DropCatcher.instance.PlaySfx(true);
                }
                else
                {
                    DropCatcher.instance.PlaySfx(false);
                }
                Destroy(gameObject);
            }
        }
    }

    void OnRestart()
    {
        
    }

    void TryToPutItDelay()
    {
        if (outOfSpace && !puttedToBackpack)
        {
            // Cancelling first collapses several events within 0.5 seconds into a single attempt.
            CancelInvoke(nameof(TryToPutIt));
            Invoke(nameof(TryToPutIt), 0.5f);
        }
    }

    void TryToPutIt()
    {
        ItemMB item = Backpack.instance.FindUnfilledItem(dropD);

        // && binds before ||, so the item goes in when a matching stack has room or any empty slot
        // exists.
        if (item != null && item.count < item.dropD.MaxStack || Backpack.instance.FindEmptySlot() != null)
        {
            Backpack.instance.AddItem(dropD, 1, out cantFitlItemsNumber);
            puttedToBackpack = true;
            outOfSpace = false;
        }
    }

    void Damaging()
    {
        // hp starts at 5, so the drop is destroyed on the fifth wave. Earlier waves only fade
        // out-of-space drops to half alpha.
        hp--;
        if (hp <= 0)
        {
            Instantiate(vfx, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
        else if (outOfSpace)
        {
            sprite.color = new Color(1f, 1f, 1f, 0.5f);
        }
    }
}
