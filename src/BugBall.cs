/*
 * A ball that bounces freely until it hits a block, then switches to following a path through that
 * block and further blocks picked at random. Each block it reaches gets damage over time, and the
 * ball kills itself endTime seconds after the path ends. Awake wires the two movers' events,
 * OnDisable resets the ball to bouncing so a reused ball starts fresh, and OnEnable aims it along
 * the turret's direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BugBall : Ball
{
    PositionsMovement posMover;
    BounceMovement bounceMover;

    public GameObject dpsVfx;

    public float endTime = 0.4f;
    public override void Awake()
    {
        base.Awake();
        posMover = GetComponent<PositionsMovement>();
        bounceMover = GetComponent<BounceMovement>();

        // Handlers are added once in Awake rather than in OnEnable, so enabling the ball again
        // does not stack duplicate subscriptions.
        bounceMover.onHit += OnBounceHit;
        posMover.onReachFinalPoint += OnPositionsEnd;
        posMover.onReach += OnBlockReach;

        // The ball starts in bounce mode, and only OnBounceHit turns the path mover on.
        bounceMover.enabled = true;
        posMover.enabled = false;
    }

    public virtual void OnBounceHit(RaycastHit2D hit)
    {
        // Only hits whose parent object carries a BlockMB switch modes; any other hit leaves the
        // ball bouncing.
        if (hit.transform.parent.GetComponent<BlockMB>())
        {
            bounceMover.enabled = false;
            // The list is cleared first so points from an earlier path don't remain; the hit block
            // becomes the first point.
            posMover.positions.Clear();
            posMover.positions.Add(hit.transform.position);
            // Adds one block position per index returned, so a BounceCount of 3 gives a four-point
            // path including the hit block.
            foreach (var i in Allalio.GetUniqueRandomNumbers(0, BlockMB.blocks.Count, BounceCount()))
            {
                posMover.positions.Add(BlockMB.blocks[i].transform.position);
            }
            posMover.enabled = true;
        }
    }


    void OnPositionsEnd()
    {
        StartCoroutine(HideWithDelay(endTime));
    }

    public virtual int BounceCount()
    {
        return AbilitiesHolder.Instance.GetValue(AbilityType.swarmBall);
    }

    public virtual void OnBlockReach(Collider2D collider)
    {
        // A null collider skips the damage.
        if (collider)
        {
            DamagePerSecond(collider.transform.parent.gameObject, dpsVfx);
        }
    }
    void DamagePerSecond(GameObject objectToDamage, GameObject dpsVfx)
    {
        // Each reach adds a new BlockMBDPS component, so reaching the same block twice adds a
        // second one.
        objectToDamage.AddComponent<BlockMBDPS>();

        if (dpsVfx)
        {
            GameObject vfx = Instantiate(dpsVfx);
            vfx.transform.SetParent(objectToDamage.transform);
            // Vector3.back puts the effect one unit along negative z relative to the block.
            vfx.transform.localPosition = Vector3.back;
        }
    }

    public IEnumerator HideWithDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Kill();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        bounceMover.enabled = true;
        posMover.enabled = false;
    }
    public override void OnEnable()
    {
        base.OnEnable();
        bounceMover.SetDirection(Turret.Instance.direction);
    }
}
