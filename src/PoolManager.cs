/*
 * Keeps pools of effect objects. Awake loads twelve effect prefabs from Resources, Start builds a
 * fixed-size pool for each, and ReuseBlow moves the next pooled copy to a spot and restarts it.
 * Pools are keyed by the prefab's instance ID, so a caller must pass the same prefab object that
 * was pooled. Before Start has run no pool exists, and ReuseBlow does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    GameObject Splash_water_prefab;
    GameObject Explosion_shell_prefab;
    GameObject Explosion_torpedo_prefab;
    GameObject Explosion_missile_prefab;
    GameObject Explosion_ice_prefab;
    GameObject Hit_prefab;
    GameObject Ice_hit_prefab;

    GameObject Ground_rock_hit_prefab;
    GameObject Splash_mine_prefab;
    GameObject Explosion_smoke_prefab;
    GameObject Explosion_wood_prefab;
    GameObject Explosion_smoke_alt_prefab;
    private static PoolManager _instance;
    /// <summary>
    /// Maps a prefab's instance ID to the queue of copies made from it; the copies are children of
    /// this object.
    /// </summary>
    Dictionary<int, Queue<GameObject>> poolDictionary_blows = new Dictionary<int, Queue<GameObject>>();

    private void Awake()
    {
        // Resources.Load returns null for a missing path, and the as cast yields null for a
        // non-GameObject; either would make CreateBlowsPool in Start fail on GetInstanceID.
        Splash_water_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_Splash") as GameObject;
        Explosion_shell_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_Explosion") as GameObject;
        Explosion_torpedo_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_Explosion_Torpedo") as GameObject;
        Hit_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_Hit") as GameObject;
        Ground_rock_hit_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM2_GroundRockHit") as GameObject;
        Splash_mine_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_Splash for Bomb") as GameObject;
        Explosion_smoke_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_SmokeExplosion") as GameObject;
        Explosion_wood_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM2_GroundWoodHit") as GameObject;
        Explosion_smoke_alt_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM_SmokeExplosionAlt") as GameObject;
        Ice_hit_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM2_iceHit") as GameObject;
        Explosion_missile_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM2_Missile") as GameObject;
        Explosion_ice_prefab = Resources.Load("Prefabs/ExplosionsGen/CFXM2_IceBall") as GameObject;

    }

    private void Start()
    {
        // Pool sizes cap how many copies of one effect can play at once; for example, the 41st
        // shell explosion in a row restarts the first copy wherever it is.
        CreateBlowsPool(Explosion_shell_prefab, 40);
        CreateBlowsPool(Explosion_torpedo_prefab, 20);
        CreateBlowsPool(Hit_prefab, 25);
        CreateBlowsPool(Splash_water_prefab, 25);
        CreateBlowsPool(Ground_rock_hit_prefab, 25);
        CreateBlowsPool(Splash_mine_prefab, 25);
        CreateBlowsPool(Explosion_smoke_prefab, 5);
        CreateBlowsPool(Explosion_smoke_alt_prefab, 5);
        CreateBlowsPool(Explosion_wood_prefab, 20);
        CreateBlowsPool(Ice_hit_prefab, 10);
        CreateBlowsPool(Explosion_ice_prefab, 10);
        CreateBlowsPool(Explosion_missile_prefab, 15);
    }

    public static PoolManager instance
    {
        get
        {
            // Found lazily and cached; if no PoolManager is in the scene this stays null and each
            // get searches again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PoolManager>();
            }
            return _instance;
        }
    }

    public void CreateBlowsPool(GameObject prefab, int poolSize)
    {
        // Keying by instance ID means two different prefab assets never share a pool, while
        // repeated calls with the same prefab hit the same key.
        int poolKey = prefab.GetInstanceID();

        // A second call for a prefab already pooled is ignored, so its pool size cannot be grown
        // this way.
        if (!poolDictionary_blows.ContainsKey(poolKey))
        {
            poolDictionary_blows.Add(poolKey, new Queue<GameObject>());

            for (int i = 0; i < poolSize; i++)
            {
                GameObject newObject = Instantiate(prefab) as GameObject;
                // The root copy must carry CFX_AutoDestructShuriken, since it is set with no null
                // check. Direct children are set only when they have one, and deeper descendants
                // are not visited.
                newObject.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
                for (int j = 0; j < newObject.transform.childCount; j++)
                {
                    var child = newObject.transform.GetChild(j).GetComponent<CFX_AutoDestructShuriken>();
                    if (child != null)
                    {
                        child.OnlyDeactivate = true;
                    }
                }
                // Parenting under this object and deactivating keeps idle copies grouped and
                // hidden until ReuseBlow turns them on.
                newObject.transform.parent = gameObject.transform;
                newObject.SetActive(false);
                poolDictionary_blows[poolKey].Enqueue(newObject);
            }
        }
    }

    /// <summary>
    /// Round-robin reuse: the front object is taken and put straight back at the rear, so the queue
    /// never empties and an effect still visible is restarted at the new spot. Unknown prefabs are
    /// silently ignored.
    /// </summary>
    public void ReuseBlow(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();
        GameObject objectToReuse = null;

        if (poolDictionary_blows.ContainsKey(poolKey))
        {
            objectToReuse = poolDictionary_blows[poolKey].Dequeue();
            poolDictionary_blows[poolKey].Enqueue(objectToReuse);
            objectToReuse.SetActive(false);
            objectToReuse.SetActive(true);
            objectToReuse.transform.position = position;
            objectToReuse.transform.rotation = rotation;
        }
    }

    public void ReuseBlow(ExplosionsAndEffects effect, Vector3 position, Quaternion rotation)
    {
        // Only six enum values map to a pool; any other value leaves the key at -1, which is then
        // looked up like any prefab ID. The torpedo, missile, ice, ice hit, wood and alternate
        // smoke pools are reachable only through the GameObject overload.
        int poolKey = -1;
        GameObject objectToReuse = null;

        switch (effect)
        {
            case ExplosionsAndEffects.ExplosionShellEffect:
                poolKey = Explosion_shell_prefab.GetInstanceID();
                break;
            case ExplosionsAndEffects.GroundRockHitEffect:
                poolKey = Ground_rock_hit_prefab.GetInstanceID();
                break;
            case ExplosionsAndEffects.HitEffect:
                poolKey = Hit_prefab.GetInstanceID();
                break;
            case ExplosionsAndEffects.SplashWaterEffect:
                poolKey = Splash_water_prefab.GetInstanceID();
                break;
            case ExplosionsAndEffects.SplashMineEffect:
                poolKey = Splash_mine_prefab.GetInstanceID();
                break;
            case ExplosionsAndEffects.ExplosionSmoke:
                poolKey = Explosion_smoke_prefab.GetInstanceID();
                break;
        }

        if (poolDictionary_blows.ContainsKey(poolKey))
        {
            objectToReuse = poolDictionary_blows[poolKey].Dequeue();
            poolDictionary_blows[poolKey].Enqueue(objectToReuse);
            // Same round-robin step as the GameObject overload.
            objectToReuse.SetActive(false);
            objectToReuse.SetActive(true);
            objectToReuse.transform.position = position;
            objectToReuse.transform.rotation = rotation;
        }
    }
}
