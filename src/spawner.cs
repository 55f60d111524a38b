/*
 * Builds a cross of prefab copies around obs once at start: rightspawnno copies along +x,
 * leftspawnno along -x, upspawnno along +y and downspawnno along -y, each parented to obs. Copy i
 * sits 0.16*(i+1) from obs's position, so copies are 0.16 apart and none lands on obs itself.
 */
using UnityEngine;

public class spawner : MonoBehaviour
{
    public int rightspawnno;
    public int leftspawnno;
    public int upspawnno;
    public int downspawnno;
    private float spawnpos;
    public GameObject prefabs;
    public GameObject obs;
    // Start is called before the first frame update
    void Start()
    {
        spawnpos = 0.16f;
        spawning();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void spawning()
    {
        rightspawn();
        leftspawn();
        upspawn();
        downspawn();
        spawnpos += 0.16f;
    }

    void rightspawn()
    {
        for (int i = 0; i < rightspawnno; i++)
        {
            // Example: with obs at x=1 and three copies, they go to x 1.16, 1.32 and 1.48; the
            // other arms mirror this with subtraction or on y.
            Vector3 spawnpos_right = new Vector3(obs.transform.position.x + spawnpos * (i + 1), obs.transform.position.y, obs.transform.position.z);

            GameObject spawnprefabs_right = Instantiate(prefabs, spawnpos_right, Quaternion.identity);
            // SetParent keeps world position by default, so each copy stays where placed and
            // afterwards moves with obs.
            spawnprefabs_right.transform.SetParent(obs.transform);
        }
    }

    void leftspawn()
    {
        for (int i = 0; i < leftspawnno; i++)
        {
            Vector3 spawnpos_left = new Vector3(obs.transform.position.x - spawnpos * (i + 1), obs.transform.position.y, obs.transform.position.z);

            GameObject spawnprefabs_left = Instantiate(prefabs, spawnpos_left, Quaternion.identity);
            spawnprefabs_left.transform.SetParent(obs.transform);
        }
    }

    void upspawn()
    {
        for (int i = 0; i < upspawnno; i++)
        {
            Vector3 spawnpos_up = new Vector3(obs.transform.position.x, obs.transform.position.y + spawnpos * (i + 1), obs.transform.position.z);

            GameObject spawnprefabs_up = Instantiate(prefabs, spawnpos_up, Quaternion.identity);
            spawnprefabs_up.transform.SetParent(obs.transform);
        }
    }

    void downspawn()
    {
        for (int i = 0; i < downspawnno; i++)
        {
            Vector3 spawnpos_down = new Vector3(obs.transform.position.x, obs.transform.position.y - spawnpos * (i + 1), obs.transform.position.z);

            GameObject spawnprefabs_down = Instantiate(prefabs, spawnpos_down, Quaternion.identity);
            spawnprefabs_down.transform.SetParent(obs.transform);
        }
    }
}
