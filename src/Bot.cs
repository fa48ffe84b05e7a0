/*
 * AI animal that adds a colored map mark for allies and bosses on Awake, then registers itself in
 * BotManager and starts inactive until BotManager activates it near the player. Update counts a
 * timer that periodically picks a random BotManager waypoint as the target, and after eight
 * seconds moves the bot to layer 15. Move steps toward that target. OnDestroy unregisters the bot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bot : Animal
{
    MoveAbility moveAbility;
    public float updateTargetTime = 20;
    private Vector3 moveDirection;
    float rotateSpeed = 90;
    float turningSpeed = 5;
    public bool mustLookOnTarget;
    Health health;
    public float timer;

    public Transform pointsContainer;
    public Transform container;
    public Transform[] points;
    public List<Transform> wayPoints;

    protected override void Awake()
    {
        base.Awake();
        CreateMark();
        if (BotManager.Instance != null)
        {
            BotManager.Instance.bots.Add(this);
            // Stays off until BotManager.CheckBot finds it within range of the player.
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        this.moveAbility = GetAbility<MoveAbility>();
        this.health = GetAbility<Health>();
    }

    void CreateMark()
    {
        if (GetAbility<AllyAbility>())
        {
            GameObject m = GamePrefabs.Instance.mapMark;
            mapMark = Instantiate(m, transform.position, m.transform.rotation);
            mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;
            Renderer r = mapMark.GetComponentInChildren<Renderer>();
            // Renderer.material gives this renderer its own material copy, so recoloring affects
            // only this mark.
            Material material = r.material;

            if (GetAbility<ChildAbility>())
            {
                material.color = Color.green;
            }
            else
            {
                material.color = Color.yellow;
            }
        }
        else if (GetAbility<BossAbility>())
        {
            GameObject m = GamePrefabs.Instance.mapMark;
            mapMark = Instantiate(m, transform.position, m.transform.rotation);
            mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;
            Renderer r = mapMark.GetComponentInChildren<Renderer>();
            Material material = r.material;
            material.color = Color.red;
        }
    }

    protected override void Update()
    {
        base.Update();

        this.timer += Time.deltaTime;

        // Retargets only when mustLookOnTarget is set. With the default 20 seconds and health
        // above zero, the target changes and the timer restarts; a bot with no health keeps
        // counting.
        if (this.mustLookOnTarget && this.timer >= this.updateTargetTime)
        {
            if (health.Value > 0)
            {
                moveDirection = BotManager.Instance.wayPoints.RandomItem().position;
                timer = 0;
            }
        }

        // Only retargeting resets the timer, so a bot that never retargets stays on layer 15 once
        // eight seconds pass.
        if (timer > 8)
        {
            if (this.gameObject.layer != 15)
            {
                this.gameObject.layer = 15;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BotManager.Instance != null && BotManager.Instance.bots != null)
        {
            BotManager.Instance.bots.Remove(this);
        }
    }

    protected virtual void Move()
    {
        float speedMulti = 1;
        if (transform.forward.y > 0)
        {
            // Example: a 45° tilt of transform.up gives speedMulti 0.5, halving the 10 units per
            // second speed.
            float angle = Vector3.Angle(Vector3.up, transform.up);
            speedMulti = 1 - (angle / 90);
        }

        Vector3 targetDir = moveDirection - transform.position;
        Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, rotateSpeed, 0.0f);
        transform.rotation = Quaternion.LookRotation(newDir);
        transform.position = Vector3.MoveTowards(transform.position, moveDirection, 10f * speedMulti * Time.deltaTime);
    }
}
