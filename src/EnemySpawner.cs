/*
 * Spawns enemies from this object's position through PlayerManager.poolGame, optionally with a
 * spawn effect, and can move each enemy along a random iTween path that ends at ExitPoint.
 * Spawning starts in Start when usePoolManager is off, or in OnSpawned when the spawner is pooled,
 * which also resets the spawn count. The spawn coroutine waits, spawns, counts, then restarts
 * itself until spawnOnce or spawnLimit stops it. While the enemy moves, iTween calls
 * rotateTowardsTarget on every update to face the player when lookAtPlayer is set.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {

    public GameObject enemy;
    public GameObject spawnEffect;
    public iTween.LoopType loop;

    public Vector3 shootEffectOffset;

    public bool spawnOnce = false;
    public int spawnLimit = 0;
    /// <summary>
    /// Counts completed spawn passes; it is reset only in OnSpawned.
    /// </summary>
    private int _spawnLimitCount = 0;
    public bool spawnStayInPlace;

    public float spawnDelay = 0;
    public bool spawnDelayRandom = false;

    public float MoveSpeed = 5f;
    public int maxPositonGenerated = 2;
    public float maxXRange = 0.45f;
    public float maxYRange = 1.45f;
    public bool moveSpawndedRandomly = false;
    public Vector3 ExitPoint;
    public bool lookAtPlayer = false;

    public bool usePoolManager = true;

    private Transform enemySpawned;

    private GameObject _player;

    void Start ()
    {
        if (!usePoolManager)
        {
            _player = GameObject.FindGameObjectWithTag("Player");
            StartCoroutine("spawn");
        }
    }

    private void OnSpawned()
    {
        if (usePoolManager)
        {
            _spawnLimitCount = 0;
            _player = GameObject.FindGameObjectWithTag("Player");
            StartCoroutine("spawn");
        }
    }

    IEnumerator spawn()
    {
        // With spawnDelayRandom set, the wait is a random float between 0 and spawnDelay, so a
        // spawnDelay of 3 gives any wait up to 3 seconds.
        yield return new WaitForSeconds(spawnDelayRandom? Random.Range(0,spawnDelay) : spawnDelay);
        

        if (spawnEffect)
        {
            PlayerManager.poolGame.Spawn(spawnEffect.transform, transform.position + (transform.forward + shootEffectOffset), transform.rotation,
                spawnStayInPlace ? transform : null);
        }

        if (enemy)
        {
            // When spawnStayInPlace is set, the enemy is parented to the spawner so it follows the
            // spawner.
            enemySpawned = PlayerManager.poolGame.Spawn(enemy.name, transform.position, enemy.transform.rotation, spawnStayInPlace ? transform : null);

            enemySpawned.transform.GetChild(0).localEulerAngles = new Vector3(0, 0);
            enemySpawned.transform.localEulerAngles = new Vector3(0, 0);
            if (moveSpawndedRandomly)
            {
                // The path is built from the spawner position, then maxPositonGenerated random
                // points with x in ±maxXRange, y from -0.5 to maxYRange and z 0, then ExitPoint.
                ArrayList path = new ArrayList();
                path.Add(transform.position);

                for (int i = 0; i < maxPositonGenerated; i++)
                {
                    path.Add(new Vector3(Random.Range(-maxXRange, maxXRange), Random.Range(-0.5f, maxYRange), 0));
                }
                path.Add(ExitPoint);

                object[] updateParams = new object[2];
                updateParams[0] = enemySpawned.gameObject;
                updateParams[1] = lookAtPlayer;
                
                // The duration scales with the number of random points, so 5 × 2 gives 10 seconds;
                // orienttopath is off when lookAtPlayer is set, so the path rotation does not
                // override rotateTowardsTarget.
                iTween.MoveTo(enemySpawned.gameObject,
                    iTween.Hash("path", addPath(path), "time", MoveSpeed * maxPositonGenerated,
                        "easetype", iTween.EaseType.linear, "looptype", loop, "orienttopath", !lookAtPlayer,
                        "lookTime", 0.2, "onupdatetarget", this.gameObject, "onupdate", "rotateTowardsTarget", "onupdateparams", updateParams));
            }
            
        }

        _spawnLimitCount++;

        if (!spawnOnce)
        {
            // A spawnLimit of zero or less means no limit; a spawnLimit of 3 stops the loop after
            // three passes.
            if (_spawnLimitCount < spawnLimit || spawnLimit <= 0)
            {
               StartCoroutine("spawn");
            }
        }
        
    }

    public void rotateTowardsTarget(object[] updateParams)
    {
        if ((bool) updateParams[1])
        {
            GameObject go = (GameObject) updateParams[0];
            if (!go.activeSelf)
            {
                return;
            }
            go.transform.eulerAngles = getZRotationToObject(go, PlayerManager.instance.transform.position, 0, 0);    
        }
    }

    private static Vector3 getZRotationToObject(GameObject go, Vector3 target, float min, float max)
    {
        float angle = 0;
        float degAngle = 0;

        if (target.x >= go.transform.position.x)
        {
            angle = Mathf.Atan2(target.y - go.transform.position.y,
                target.x - go.transform.position.x);
            // Converts radians to degrees.
            degAngle = 57.295776f*angle;

            return new Vector3(0, 0, degAngle+90);
        }
        else
        {
            // For a target on the left, the vector is reversed before the angle is found, so a
            // target straight left gives 0 degrees and a z rotation of -90, while a target
            // straight right gives 0 and +90.
            angle = Mathf.Atan2(go.transform.position.y - target.y,
               go.transform.position.x - target.x);
            degAngle = 57.295776f * angle;
        }
        
        
        return new Vector3(0, 0, degAngle-90);
        
    }


    private Vector3[] addPath(ArrayList values)
    {
        Vector3[] array = new Vector3[values.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (Vector3)values[i];
        }
        // Clears the caller's list after copying it into the array.
        values.Clear();
        values = new ArrayList();
        return array;
    }

}
