/*
 * Keeps shared game flags, counts and object links on one component, and Awake publishes it
 * through the static Instance.
 */
using UnityEngine;

public class gamemanager : MonoBehaviour
{
    public static gamemanager Instance;

    public bool move;
    public bool destroyplayer;
    public int collected;
    public GameObject obj;
    public GameObject obj1;
    public GameObject obj2;
    public GameObject[] players;
    public GameObject effects;

    private void Awake()
    {
        Instance = this;
    }
}
