using UnityEngine;

public class Destructable : MonoBehaviour
{
    [SerializeField]
    private GameObject Explosion;
    [SerializeField]
    private int HitPoints = 1;
    private int startHP = -1;
    
    bool isQuitting;
    
    void Awake()
    {
        startHP = HitPoints;
    }
    
    /// <summary>
    /// Hits are ignored while a delayed destroy is pending, so the removal is never scheduled
    /// twice.
    /// </summary>
    public void Hit(int damage = 1)
    {
        if (IsInvoking("DelayedDestroy")) return;
        HitPoints -= damage;
        
        if (HitPoints <= 0)
        {
            // Objects that started with exactly 3 hit points get the blow at once and are removed
            // half a second later, with no second blow. Others are destroyed immediately.
            if (startHP == 3)
            {
                PoolManager.instance.ReuseBlow(Explosion, transform.position - DT.destrut, Quaternion.identity);
                Invoke("DelayedDestroy", 0.5F);
            }
            else
                DelayedDestroy();
        }
    }   
    
    void DelayedDestroy()
    {
        Destroy(gameObject);
    }
    
    void OnDestroy()
    {
        // Skipped on quit, so no effect is pooled while the scene tears down.
        if (isQuitting || startHP == 3) return;
        PoolManager.instance.ReuseBlow(Explosion, transform.position - DT.destrut, Quaternion.identity);
    }
    
    void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
