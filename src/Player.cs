/*
 * Single player-controlled animal. Awake claims the static instance and logs a warning if another
 * already exists. Each frame, Update feeds the Horizontal and Vertical input axes to its
 * MoveAbility.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : Animal
{

    private static Player instance;
    MoveAbility moveAbility;
    FlyAbility flyAbility;
    [SerializeField]
    private Vector2 joystick;

    public static Player Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Player>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Debug.Log("There is more than one player in scene!");
        }
        else
        {
            instance = this;
        }

        // Runs after instance is set, so Player.Instance already returns this object while
        // base.Awake initializes abilities.
        base.Awake();
    }

    void Start()
    {
        this.moveAbility = GetAbility<MoveAbility>();
        this.flyAbility = GetAbility<FlyAbility>();
    }

    protected override void Update()
    {
        base.Update();

        joystick = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));

        // moveAbility is fetched in Start, so a MoveAbility must be among the abilities.
        moveAbility.moveDirection = joystick;
    }
}
