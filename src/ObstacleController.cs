/*
 * Spawns obstacles on two lanes using self-rescheduling timers. ObstacleBorn starts one timer per
 * lane, after 1 and 2 seconds. Each lane's callback instantiates a prefab, parents it under
 * ObstaclObj and schedules itself again after a random delay. Nothing in this class stops that
 * loop. Each lane spawns three obstacles of prefab 0 before the random choice applies, and a
 * relive keeps the counts already reached.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    public static ObstacleController instance;
    /// <summary>
    /// Needs at least three entries, because GetObstacleIndex can return 0, 1 or 2.
    /// </summary>
    public GameObject [] prefab;
    public Transform ObstaclObj;
    public int X;
    public int Y;
    public int Z;
    public float M;
    /// <summary>
    /// Scales the spawn delay: the next obstacle on a lane comes between N and 1.25 N seconds
    /// later. For example, N = 2 gives 2 to 2.5 seconds.
    /// </summary>
    public float N;
    int CntR1, CntR2;
    // Start is called before the first frame update
    void Start()
    {
    }
    void Awake()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void ObstacleBorn(bool Relive)
    {
        // A relive keeps the counters, so the three prefab-0 openers per lane are not repeated
        // after resurrection.
        if(Relive==false)
        {
            CntR1 = 0;
            CntR2 = 0;
        }
        Timer R1Timer = Timer.createTimer("R1Born");
        R1Timer.startTiming(1,
                 new CompleteEvent(R1Born),
                 null,
                 true, false, true);
        Timer R2Timer = Timer.createTimer("R2Born");
        R2Timer.startTiming(2,
                 new CompleteEvent(R2Born),
                 null,
                 true, false, true);
    }

    void R1Born()
    {
        int selectIndex = GetObstacleIndex();
        if(CntR1<3)
        {
            selectIndex = 0;
            CntR1++;
        }
        GameObject Obstacle;
        // In a mode above zero, obstacles drop from the top at x -1.65, rotated 90 degrees. In
        // mode 0 they enter from the right at y 4.75.
        if (GameGlobal.GetInstance().GameMode > 0)
        {
            Obstacle = Instantiate(prefab[selectIndex], 
                                   new Vector3(-1.65f, 12.7f, 0),
                                   transform.rotation);
           Obstacle.transform.Rotate(new Vector3(0, 0, 90));
        }
        else
        {
            Obstacle = Instantiate(prefab[selectIndex],
                                          new Vector3(10, 4.75f, 0),
                                          transform.rotation);
        }
        Obstacle.transform.SetParent(ObstaclObj);
        Timer R1Timer = Timer.createTimer("R1Born");
        R1Timer.startTiming(GetObstacleBornTime(),
                 new CompleteEvent(R1Born),
                 null,
                 true, false, true);
    }
    void R2Born()
    {
        int selectIndex = GetObstacleIndex();
        if (CntR2 < 3)
        {
            selectIndex = 0;
            CntR2++;
        }
        GameObject Obstacle;
        if (GameGlobal.GetInstance().GameMode > 0)
        {

            Obstacle = Instantiate(prefab[selectIndex],
                                             new Vector3(1.65f, 12.7f, 0),
                                             transform.rotation);
            // Negating gravityScale makes this lane's obstacle fall the opposite way to lane 1's.
            // The extra 180-degree turn about x flips the sprite to match.
            Obstacle.GetComponent<Rigidbody2D>().gravityScale = -
            Obstacle.GetComponent<Rigidbody2D>().gravityScale;
            Obstacle.transform.Rotate(new Vector3(180, 0, -90));
        }
        else
        {
            Obstacle = Instantiate(prefab[selectIndex],
                                          new Vector3(10, -2.4f, 0),
                                          transform.rotation);
        }
        Obstacle.transform.SetParent(ObstaclObj);
        Timer R2Timer = Timer.createTimer("R2Born");
        R2Timer.startTiming(GetObstacleBornTime(),
                  new CompleteEvent(R2Born),
                  null,
                  true, false, true);
    }


    int GetObstacleIndex()
    {
        int ret = 0;
        int v = Random.Range(0, 100);
        // v runs from 0 to 99. With X = 50 and Y = 30, v 0 to 50 gives 0 (51 values), 51 to 80
        // gives 1, and 81 to 99 gives 2. So X is inclusive and index 2 takes whatever remains.
        if (v <= X)
        {
            ret = 0;
        }
        else if (v <= (X + Y))
        {
            ret = 1;
        }
        else
        {
            ret = 2;
        }
        return ret;
    }
    float GetObstacleBornTime()
    {
        return Random.Range(1.0f * N, 1.25f * N);
    }
}
