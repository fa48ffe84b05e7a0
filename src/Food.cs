/*
 * Tracks how much of an edible object has been eaten. Check gets or adds a Food on any object and
 * copies an Animal's size. Eat advances progress by damage over size, and at full progress feeds
 * the eater and then removes or resets the item.
 */
using UnityEngine;
using System.Collections.Generic;

public class Food : MonoBehaviour {

    public bool infinite;
    public float size, progress;
    public bool isSpecial;
    public List<Collider> colliders;

    public static Food Check(GameObject target)
    {
        if (target == null) return null;
        Food f = target.GetComponent<Food>();

        if (f == null)
        {
            f = target.AddComponent<Food>();
            Animal a = target.GetComponent<Animal>();
            if (a != null)
            {
                f.size = a.size;
                if (a.GetAbility<BossAbility>() != null) f.isSpecial = true;
            }
        }

        return f;
    }

    void Awake()
    {
        if (size == 0)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                size += r.bounds.size.magnitude;
            }
        }

        colliders = new List<Collider>(GetComponentsInChildren<Collider>());
        for (int i = 0; i < colliders.Count; i++)
        {
            // Steps i back after a removal so the next collider, now at index i, is not skipped;
            // SetTrigger later toggles only these solid colliders.
            if (colliders[i].isTrigger) colliders.RemoveAt(i--);
        }
    }

    public float Eat(EatAbility target, float damage)
    {
        float p1 = (progress < 1) ? progress : 1;

        if (progress < 1)
        {
            // Example: size 4, progress 0.5 and damage 1 give progress 0.75 and a return of 0.25.
            progress += damage / size;
            if (progress >= 1)
            {
                target.Ate(size);

                if (!infinite)
                {
                    // Vector3.down * -999999 places the object at y = 999999, out of play, before
                    // the delayed destroy.
                    transform.position = Vector3.down * -999999;
                    Destroy(gameObject, 1);
                }
                else
                {
                    progress = 0;
                    // The reset would make this bite's gain negative; it completed the item.
                    return 1 - p1;
                }
            }
        }

        float p2 = (progress < 1) ? progress : 1;
        return p2 - p1;
    }

    public void SetTrigger(bool isTrigger)
    {
        foreach(Collider c in colliders)
        {
            c.isTrigger = isTrigger;
        }
    }
}
