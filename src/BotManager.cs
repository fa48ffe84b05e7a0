/*
 * Keeps the bot population near maxBots and keeps each bot active only within maxBotDistance of
 * the player. Start spawns one bot per waypoint plus allysCount allies. Every frame, Update checks
 * one batch of botCheckStep bots in turn and spawns more to refill the list; the bots add
 * themselves to that list from Bot.Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour
{
    private static BotManager instance;
    public float maxBotDistance = 30;
    public int maxBots = 200;
    public int currentStep;
    public int allysCount = 5;
    public int botCheckStep = 10;

    public Transform wayPointsContainer;
    [HideInInspector]
    public Transform[] wayPoints;

    public Transform allysPointsContainer;
    [HideInInspector]
    public Transform[] allysPoints;

    public List<Bot> bots;
    float sqrMaxBotDistance;

    Transform player, botContainer;

    public static BotManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BotManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        wayPoints = wayPointsContainer.Childs();
        allysPoints = allysPointsContainer.Childs();
    }

    void Start()
    {
        botContainer = new GameObject("BotsContainer").transform;
        player = Player.Instance.transform;
        // Squared so CheckBot can compare sqrMagnitude without a square root; must be set before
        // Initialize calls CheckBot.
        this.sqrMaxBotDistance = maxBotDistance * maxBotDistance;
        this.Initialize();
    }

    void Update()
    {
        int step = currentStep * botCheckStep;

        for (int i = step; i < step + botCheckStep && i < bots.Count; i++)
        {
            this.CheckBot(bots[i]);
        }

        this.currentStep++;

        // Example with 25 bots and a step of 10: successive frames check 0–9, then 10–19, then
        // 20–24, and since 30 > 25 the next frame wraps back to batch 0.
        if (this.currentStep * botCheckStep > bots.Count)
        {
            this.currentStep = 0;
        }

        this.InstantiateBots();
    }

    void Initialize()
    {
        foreach (Transform t in wayPoints)
        {
            GameObject go = Instantiate(GamePrefabs.Instance.bots.RandomItem(), t.position, t.rotation, botContainer);
            this.CheckBot(go);
        }

        for (int i = 0; i < allysCount; i++)
        {
            Transform t = allysPoints.RandomItem();
            GameObject go = Instantiate(GamePrefabs.Instance.allys.RandomItem(), t.position, t.rotation, botContainer);
            this.CheckBot(go);
        }
    }

    void InstantiateBots()
    {
        // Each spawn grows bots.Count through Bot.Awake, so the bound shrinks as i rises: with 190
        // of 200 bots, five are spawned this frame.
        for (int i = 0; i < maxBots - bots.Count; i++)
        {
            GameObject go = Instantiate(GamePrefabs.Instance.bots.RandomItem(), wayPoints.RandomItem().position, Quaternion.identity, botContainer);
            this.CheckBot(go);
        }
    }

    private void CheckBot(Bot bot)
    {
        this.CheckBot(bot.gameObject);
    }

    private void CheckBot(GameObject bot)
    {
        float distance = (player.position - bot.transform.position).sqrMagnitude;
        if (distance > sqrMaxBotDistance)
        {
            bot.SetActive(false);
        }
        else
        {
            bot.SetActive(true);
        }
    }
}
