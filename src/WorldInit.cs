/*
 * Sets up the scene at start, then removes itself. It first spawns the persistent prefabs once per
 * run, then this scene's prefabs, then one prefab picked from the random list. A static list
 * remembers which persistent prefabs were already spawned. Because of it, loading another scene
 * with the same setup does not create duplicates.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Инициализация старта игры 
/// </summary>
public class WorldInit : MonoBehaviour
{

    /// <summary>
    /// Созданные объекты 
    /// </summary>
    public static List<GameObject> instantiatedObjects;

    /// <summary>
    /// Префабы для загрузки
    /// </summary>
    public GameObject[] prefabs;
    /// <summary>
    /// Загружаемые объекты с dontDestroyOnLoad 
    /// </summary>
    public GameObject[] dontDestroyOnLoadPrefabs;

    /// <summary>
    /// Префабы для случайного спавна
    /// </summary>
    public GameObject[] randomSpawn;


    // Use this for initialization
    void Awake()
    {
        //Если список созданных объектов не создан, то создадим
        if (instantiatedObjects == null) instantiatedObjects = new List<GameObject>();

        //Создание объектов с dontDestroyOnLoad
        for (int i = 0; i < dontDestroyOnLoadPrefabs.Length; i++)
        {
            //Не создавать объект, если список созданных объектов уже содержит этот префаб
            if (!instantiatedObjects.Contains(dontDestroyOnLoadPrefabs[i]))
            {
                GameObject go = Instantiate(dontDestroyOnLoadPrefabs[i]);
                DontDestroyOnLoad(go);
                // The prefab is recorded, not its instance, so the Contains check above matches
                // the same prefab on later scene loads.
                instantiatedObjects.Add(dontDestroyOnLoadPrefabs[i]);
            }
        }

        //Создание префабов
        for (int i = 0; i < prefabs.Length; i++)
        {
            // Null entries in the array are skipped.
            if (prefabs[i] != null)
            {
                Instantiate(prefabs[i]);
            }
        }

        //Случайный спавн
        if(randomSpawn != null && randomSpawn.Length > 0)
        {
            // RandomItem chooses one entry. If that entry is null, nothing is spawned.
            GameObject prefab = randomSpawn.RandomItem();
            if(prefab != null)
            {
                Instantiate(prefab);
            }
        }

        // Only this component is destroyed, not its GameObject, so the setup runs once for each
        // WorldInit.
        Destroy(this);
    }

    /// <summary>
    /// Содержит ли масси указанное значение
    /// </summary>
    bool Contains(int[] array, int number)
    {
        // Linear scan that returns true on the first equal element and false for an empty array.
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == number)
            {
                return true;
            }
        }
        return false;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
