/*
 * Spawns limbs. While enabled it exposes itself through the static instance, it seeds the level
 * with 24 limbs in Start, and RespawnLimb places a random prefab with random orientation. Axe
 * calls RespawnLimb through instance whenever a limb dies, so each loss is replaced.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public static LevelController instance = null;
    public GameObject[] limbPrefabs;
    
    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        // Clears only if still the current instance, so a newer controller's reference is not
        // wiped.
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        for(int i = 0; i < 24; i++)
        {
            RespawnLimb();
        }
    }

    void Update()
    {

    }

    public void RespawnLimb()
    {
        // Spawns anywhere within ±30 on x and z, at a fixed height of 5.
        Vector3 worldPosition = new Vector3(Random.Range(-30f, 30f), 5, Random.Range(-30f, 30f));
        Instantiate(limbPrefabs[Random.Range(0, limbPrefabs.Length)], worldPosition, Quaternion.LookRotation(Random.onUnitSphere));
    }
}
