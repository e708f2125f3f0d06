/*
 * Scrolls randomly chosen background prefabs to the left, oldest first in a queue. It speeds up
 * during the first fifth of the level's starting time and slows down in the last tenth. When a
 * tile passes x = -26.63, the front tile of the queue is destroyed and a new one is spawned at the
 * "Bckground1" position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundScript : MonoBehaviour
{
    GameObject spawn;
    public List<GameObject> backgroundImg;
    Queue<GameObject> backgroundSpawned = new Queue<GameObject>();
    public Camera cam;
    float speed;
    float timeLeft;
    float timeDelay;
    public float acceleration = 10f;
    public float decceleration = 50f;

    void Start()
    {
        speed = 1;
        // The level length is read once here, so the ramp thresholds below are fractions of this
        // starting value and not of the live countdown.
        timeLeft = GameObject.Find("GameManager").GetComponent<GameManager>().TimeLeft;
        spawn = GameObject.Find("Bckground1");
        backgroundSpawned = new Queue<GameObject>();
        int cur = Random.Range(0, backgroundImg.Count);
        int next = Random.Range(0, backgroundImg.Count);
        // Two tiles start out, one at the origin and one at the spawn point, and their prefab
        // indices may be the same.
        backgroundSpawned.Enqueue(Instantiate(backgroundImg[cur], new Vector2(0, 0), Quaternion.identity));
        backgroundSpawned.Enqueue(Instantiate(backgroundImg[next], spawn.transform.position, Quaternion.identity));
    }

    void SpawnBck()
    {
        backgroundSpawned.Enqueue(Instantiate(backgroundImg[Random.Range(0, backgroundImg.Count)], spawn.transform.position, Quaternion.identity));
    }
    void Update()
    {
        timeDelay += Time.deltaTime;

        // Clamping happens before this frame's change, so for one frame speed can sit slightly
        // above 30 or below 0.
        if (speed >= 30)
        {
            speed = 30;
        }
        if (speed <= 0)
        {
            speed = 0;
        }
        // With TimeLeft = 10, speed rises while timeDelay is at most 2 s and falls once timeDelay
        // reaches 9 s.
        if (timeDelay <= timeLeft / 5)
        {
            speed = speed + Time.deltaTime * acceleration;
        }
        if (timeDelay >= timeLeft / 10 * 9)
        {
            speed = speed - Time.deltaTime * decceleration;
        }
        if (backgroundSpawned.Count == 0)
        {
            return;
        }
        bool to_spawn = false;
        foreach (GameObject obj in backgroundSpawned)
        {
            obj.transform.Translate(Vector2.left * Time.deltaTime * speed);
            // The loop stops at the first tile past the limit, so tiles after it in the queue are
            // not moved this frame.
            if (obj.transform.position.x <= -26.63)
            {
                to_spawn = true;
                break;
            }
        }
        if (to_spawn)
        {
            // The queue is changed only after the loop, because modifying a Queue while it is
            // being enumerated throws. Dequeue takes the front, which is the oldest tile.
            GameObject x = backgroundSpawned.Dequeue();
            Destroy(x);
            SpawnBck();
        }
        
    }
}
