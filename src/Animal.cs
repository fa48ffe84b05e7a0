/*
 * Base component for the player and bots. On Awake it gathers every Ability in its children, wires
 * them to this animal, runs their two start phases, caches the animator, audio source and
 * rigidbody, and sums renderer bounds into size. GetAbility looks abilities up by type, and Update
 * keeps an optional map mark on the animal's position and yaw.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Animal : MonoBehaviour
{
    public Side side;
    [HideInInspector]
    public List<Ability> abilities;
    protected Dictionary<Type, Ability> abilitiesDictionary;
    public Animator animator;
    public AudioSource audioSource;
    public Rigidbody rb;
    public GameObject mapMark;
    public float size;

    public enum Side
    {
        Ally,
        Neutral,
        Enemie,
    }

    protected virtual void Awake()
    {
        InitializeAbilities();
        animator = GetComponentInChildren<Animator>();
        audioSource = GetComponentInChildren<AudioSource>();
        rb = GetComponentInChildren<Rigidbody>();
        // Must follow the GetComponentInChildren calls, because CalculateSize reads the animator's
        // scale.
        CalculateSize();
    }

    protected virtual void CalculateSize()
    {
        size = 0;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            // Example: two renderers whose bounds are 1×2×2 add 3 each; with an animator scale of
            // 0.5, size becomes 3.
            size += r.bounds.size.magnitude;
        }
        size *= animator.transform.localScale.x;
    }

    protected void InitializeAbilities()
    {
        abilities = new List<Ability>(GetComponentsInChildren<Ability>());

        foreach (Ability a in abilities)
        {
            a.animal = this;
        }

        abilitiesDictionary = new Dictionary<Type, Ability>();
        foreach (Ability a in abilities)
        {
            // Only the first ability of each exact type is registered.
            if (!abilitiesDictionary.ContainsKey(a.GetType()))
            {
                abilitiesDictionary.Add(a.GetType(), a);
            }
        }

        // All AbilityAwake calls finish before any AbilityStart, so starts may rely on every
        // ability being awake.
        foreach (Ability a in abilities)
        {
            a.AbilityAwake();
        }

        foreach (Ability a in abilities)
        {
            a.AbilityStart();
        }
    }

    public T GetAbility<T>() where T : Ability
    {
        Ability a;
        if (abilitiesDictionary.TryGetValue(typeof(T), out a))
        {
            return a as T;
        }
        else
        {
            // Falls back to the first ability assignable to T, such as a subclass, and caches it
            // under T; a miss is not cached, so later calls rescan the list.
            foreach (Ability candidate in abilities)
            {
                try
                {
                    T typed = candidate as T;
                    if (typed != null)
                    {
                        abilitiesDictionary.Add(typeof(T), typed);
                        return typed;
                    }
                }
                catch (Exception) { }
            }
        }
        return null;
    }

    protected virtual void Update()
    {
        if (mapMark != null)
        {
            mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
            mapMark.transform.eulerAngles = transform.eulerAngles.Y();
        }
    }

    protected virtual void OnDestroy()
    {
        Destroy(mapMark);
    }
}
