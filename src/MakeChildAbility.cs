/*
 * Lets the player breed with an ally female at a home trigger, spawns child bots, and keeps child
 * and grown-child state in PlayerPrefs. CheckItem adds a Home object as an activator when a usable
 * ally exists. Act then moves a random ally to the home and runs MakeChildCoroutine, which spawns
 * childsPerBirth children, consumes the female and pays money. Pending children grow up after
 * three feedings through Fed, or all die through AllDie. On any level but 0, AbilityStart rebuilds
 * saved children and grown children from PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MakeChildAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;

    public int childsPerBirth = 1;
    public GameObject effectCamera;
    public StatBar childsTimerBar;

    GetAllysAbility getAllysAbility;
    MoveAbility moveAbility;

    Transform home;
    /// <summary>
    /// Children not yet grown up. MakeChild adds each one here and also registers it as a
    /// deactivator of this ability.
    /// </summary>
    List<ChildAbility> childs;

    public int childsCount;
    /// <summary>
    /// Grown children with the position recorded when each was added; entry i matches the
    /// PlayerPrefs key grownChild_i.
    /// </summary>
    List<GrownChild> grownChilds;

    public class GrownChild
    {
        public ChildAbility child;
        public Vector3 position;

        public GrownChild(ChildAbility _child,Vector3 _position)
        {
            child = _child;
            position = _position;
        }
    }

	public override void AbilityStart()
	{
        base.AbilityStart();

        // On level index 0 this returns before the lists, trigger registration and saved data are
        // set up.
        if (Application.loadedLevel == 0)
            return;

        childs = new List<ChildAbility>();
        grownChilds = new List<GrownChild>();
        triggerCollider.itemCheckers.Add(this);
        getAllysAbility = GetAbility<GetAllysAbility>();
        moveAbility = GetAbility<MoveAbility>();

        //load saved childs
        childsCount = PlayerPrefs.GetInt("childsCount");
        // MakeChild(null) leaves parentFemale unset; each rebuilt child is placed at a randomized
        // XZ offset around its spawn point.
        for (int i = 0; i < childsCount; i++)
        {
            ChildAbility child = MakeChild(null);
            child.animal.transform.position = child.animal.transform.position.RandomizeXZ(1f);
        }
        foreach (var child in childs)
        {
            child.ForceStart();
        }

        //load grown childs
        LoadGrownChilds();

        // Saved children are grown at once on load instead of waiting for feedings.
        if (childs.Count > 0)
            StartGrowUp();
    }

    /// <summary>
    /// Reads grownChildsCount positions from keys grownChild_0, grownChild_1 and so on, spawns a
    /// child at each, records it and calls GrowUp. MakeChild also puts these into childs, so
    /// StartGrowUp, called after this in AbilityStart, grows them again; its Exists check keeps
    /// them from being re-added as allies.
    /// </summary>
    public void LoadGrownChilds()
    {
        var grownChildsCount = PlayerPrefs.GetInt("grownChildsCount");
        for (int i = 0; i < grownChildsCount; i++)
        {
            string position = PlayerPrefs.GetString("grownChild_" + i);
            Vector3 pos = position.Vector3FromString();
            var grownChild = MakeChild(null);
            grownChild.ForceStart();
            grownChild.animal.transform.position = pos;

            grownChilds.Add(new GrownChild(grownChild, pos));

            grownChild.GrowUp();
        }
    }

    /// <summary>
    /// The saved count is read, incremented and written back. Every grownChild_i key is then
    /// rewritten from the list, so the indices stay contiguous from 0.
    /// </summary>
    public void AddGrownChild(ChildAbility grownChild)
    {
        //add and save in playerprefs
        var grownChildsCount = PlayerPrefs.GetInt("grownChildsCount");
        grownChilds.Add(new GrownChild(grownChild, grownChild.animal.transform.position));
        PlayerPrefs.SetInt("grownChildsCount", grownChildsCount + 1);

        //save the position of each grown child: grownChild_0,grownChild_1,etc.
        for (int i = 0; i < grownChilds.Count; i++)
        {
            PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
        }
    }

    /// <summary>
    /// Removes only the first matching entry and saves the list's new count. Keys beyond that count
    /// stay in PlayerPrefs, but LoadGrownChilds stops at the count and never reads them.
    /// </summary>
    public void RemoveGrownChild(ChildAbility grownChild)
    {
        //delete and save in playerprefs
        var grownChildsCount = PlayerPrefs.GetInt("grownChildsCount");
        for (int i = 0; i < grownChilds.Count; i++)
        {
            if (grownChilds[i].child == grownChild)
            {
                grownChilds.RemoveAt(i);
                break;
            }
        }
        PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);

        //save the position of each grown child: grownChild_0,grownChild_1,etc.
        for (int i = 0; i < grownChilds.Count; i++)
        {
            PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
        }
    }

    /// <summary>
    /// Zeroes the saved ally, child and grown-child counts; position keys are left in place but are
    /// not read while the count is zero.
    /// </summary>
    public void Restart()
    {
        PlayerPrefs.SetInt("alliesCount", 0);
        PlayerPrefs.SetInt("childsCount", 0);
        PlayerPrefs.SetInt("grownChildsCount", 0);
    }

    public override void Act()
	{
        base.Act();

        // The first activator is taken as the home. It is set before MakeChild runs, so the
        // spawned children receive it.
        home = (activators[0] as GameObject).transform;
        AllyAbility female = getAllysAbility.allies.RandomItem();
        // If no female is picked, all activators are cleared and no birth starts.
        if (female == null || home == null)
        {
            ClearActivators();
            return;
        }

        female.animal.transform.position = home.position;

        // The ability adds itself as an activator here; the coroutine later removes every
        // activator, including this one.
        AddActivator(this);

        StartCoroutine(MakeChildCoroutine(female));
	}
	
	public override bool CheckItem(GameObject item)
	{
        // A Home item counts only if some ally has an active AllyAbility object and no
        // ChildAbility. Children are therefore not accepted as the female. The method always
        // returns false.
        if (item.CompareTag("Home") && getAllysAbility.allies.Count > 0)
        {
            bool femaleFound = false;
            foreach (var ally in getAllysAbility.allies)
            {
                var allyAbility = ally.GetAbility<AllyAbility>();
                var child = ally.GetAbility<ChildAbility>();
                if (allyAbility == null || !allyAbility.gameObject.activeSelf || child != null)
                    continue;

                femaleFound = true;
                break;
            }

            if (femaleFound)
            {
                //mission
                Mission.Progress(TaskType.MoveFemaleToHome, 1);

                // The Home object becomes an activator; UncheckItem removes it when the object
                // leaves the trigger.
                AddActivator(item);
            }
        }
		return false;
	}

	public override void UncheckItem (GameObject item)
	{
		base.UncheckItem (item);

        if (item.CompareTag("Home"))
            RemoveActivator(item);
	}

    IEnumerator MakeChildCoroutine(AllyAbility female)
    {
        animal.transform.LookAt(female.transform.position.XZ(animal.transform.position));
        moveAbility.AddDeactivator(this);
        button.gameObject.SetActive(false);
        // MoveAbility treats moveDirection as a target point, so this points the female at the
        // player's position.
        female.GetAbility<MoveAbility>().moveDirection = animal.transform.position;
        female.AddDeactivator(this);

        effectCamera.SetActive(true);

        Instantiate(GamePrefabs.Instance.makeChildParticles, female.animal.transform.position, Quaternion.identity);

        // Waits 2 seconds of game time. It then fades to black over 1 second, holds until 4
        // seconds have passed and fades back.
        float time = Time.time + 2f;
        while (time > Time.time)
        {
            yield return 0;
        }

        UIController.Instance.FadeTo(Color.black, 1f);
        yield return new WaitForSeconds(4f);
        UIController.Instance.FadeTo(new Color(0, 0, 0, 0), 1f);

        // childsCount is set to childsPerBirth, replacing any earlier value.
        childsCount = childsPerBirth;
        if (childsPerBirth > 0)
        {
            for (int i = 0; i < childsCount; i++)
            {
                MakeChild(female);
            }
        }

        if (female != null)
        {
            getAllysAbility.allies.Remove(female);
            getAllysAbility.alliesCount--;
            PlayerPrefs.SetInt("alliesCount", getAllysAbility.alliesCount);
        }

        LANRIDOR.GameManager.Instance.AddMoney(100);

        moveAbility.RemoveDeactivator(this);
        // Removing index 0 until the list is empty clears every activator, both the Home object
        // and this ability itself.
        while (activators.Count > 0)
        {
            RemoveActivator(activators[0]);
        }

        effectCamera.SetActive(false);
        // The timer bar shown here is hidden again by AllGrowUp, StartGrowUp or AllDie.
        childsTimerBar.gameObject.SetActive(true);

        //mission
        Mission.Progress(TaskType.MakeAChild, 1);
    }

    /// <summary>
    /// Spawns a childBot near the player, raised 0.1 units. It links the child to home, to this
    /// parent and, when one is given, to the female. It adds the child to childs and registers it
    /// as a deactivator of this ability.
    /// </summary>
    ChildAbility MakeChild(AllyAbility female)
    {
        Vector3 position = animal.transform.position.RandomizeXZ(1f) + 0.1f * Vector3.up;
        GameObject childGo = Instantiate(GamePrefabs.Instance.childBot, position, Quaternion.identity);
        Animal child = childGo.GetComponent<Animal>();
        
        ChildAbility childAbility = child.GetAbility<ChildAbility>();
        childAbility.home = home;
        childs.Add(childAbility);

        if (female != null)
            childAbility.parentFemale = female.animal;

        childAbility.parent = this;
        AddDeactivator(childAbility);

        return childAbility;
    }

    /// <summary>
    /// Each feeding resets every pending child's birth time. feedTimes goes 1, 2, 3, and on the
    /// third feeding the counter returns to 0 and all children grow up.
    /// </summary>
    public void Fed()
    {
        feedTimes++;

        foreach(var child in childs)
        {
            child.childsBirthTime = Time.time;
        }
        if (feedTimes > 2)
        {
            feedTimes = 0;
            AllGrowUp();
        }
    }

    int feedTimes;
    /// <summary>
    /// Each child is grown and saved with its current position through AddGrownChild before the
    /// pending list is cleared.
    /// </summary>
    public void AllGrowUp()
    {
        foreach (var child in childs)
        {
            child.GrowUp();
            AddGrownChild(child);
        }
        childs.Clear();

        //mission
        Mission.Progress(TaskType.GrowAChild, 1);

        childsTimerBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Grows every pending child on load. Children not found in grownChilds are made allies of this
    /// animal and added to its ally list; grown children are kept out of it.
    /// </summary>
    public void StartGrowUp()
    {
        foreach(var child in childs)
        { 
            //make child grow up without face time, since called on map load
            child.GrowUp();

            var ally = child.GetAbility<AllyAbility>();
            if (ally != null)
            {
                ally.ForceStart();
                if (grownChilds.Exists((o)=>o.child == child))
                {

                }
                else
                {
                    ally.SetAlly(animal);
                    getAllysAbility.allies.Add(ally);
                }
            }
        }
        childs.Clear();
        childsTimerBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Expects at least one pending child. The first child's female is taken off the ally list and
    /// destroyed. Each child's map mark and object are then destroyed, and the saved child count is
    /// zeroed under the mission key or the normal key.
    /// </summary>
    public void AllDie()
    {
        //destroy allie female if exists
        getAllysAbility.allies.Remove(childs[0].parentFemale.GetAbility<AllyAbility>());
        if (childs[0] != null)
            Destroy(childs[0].parentFemale.gameObject);

        foreach(var child in childs)
        {
            Destroy(child.animal.mapMark);
            RemoveDeactivator(child);
            Destroy(child.animal.gameObject);
        }

        //clear playerpref
        if (MissionManager.Instance.missionMode)
            PlayerPrefs.SetInt("mission_childsCount", 0);
        else
            PlayerPrefs.SetInt("childsCount", 0);

        childs.Clear();

        //render text after all dead
        LANRIDOR.GameManager.Instance.ShowInfo("All your childs starved to death.");
        MissionManager.Instance.Reset();
        childsTimerBar.gameObject.SetActive(false);
    }
}
