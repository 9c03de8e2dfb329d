/*
 * Moves one spawned obstacle, scores once when it passes the role, and ends the run on contact. It
 * stays put until it touches an object tagged ground. After that it shifts by speed each frame:
 * left in mode 0, down in other modes. Touching a Player-tagged collider sets GameOver, opens the
 * resurrection popup and plays death animations on both roles. After GameOver the obstacle holds
 * its last position.
 */
using UnityEngine;

public class ObstacleMove : MonoBehaviour
{
    public float speed;
    bool move;
    Vector3 deadPos;
    Vector3 RolePos;
    float X_size;
    bool addedScore;
    GameObject Role;

    // Start is called before the first frame update
    void Start()
    {
        move = false;
        addedScore = false;
        // Requires an object named Role with at least two children. The first child's position at
        // spawn time is cached as the reference for scoring and for choosing the death type.
        Role = GameObject.Find("Role");
        RolePos = Role.transform.GetChild(0).transform.position;
        // Width in world units is the sprite width times the x scale. The vertical mode also uses
        // this value along y, because there the obstacle is rotated by 90 degrees.
        X_size = gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x * gameObject.transform.localScale.x;       
    }

    // Update is called once per frame
    void Update()
    {
        if (!move) return;
        if (GameGlobal.GetInstance().GameOver)
        {
            gameObject.transform.position = deadPos;
            // Pinning to deadPos freezes the obstacle. Only one whose last y was exactly 0 is
            // destroyed here.
            if (gameObject.transform.position.y == 0) 
                Destroy(gameObject);
            return;
        }
        else
        {
            Vector3 OriPos = gameObject.transform.position;
            if (GameGlobal.GetInstance().GameMode > 0)
            {
                gameObject.transform.position = new Vector3(OriPos.x, OriPos.y - speed, 0);
            }
            else
            {
                // speed is in units per frame, since no Time.deltaTime is applied.
                gameObject.transform.position = new Vector3(OriPos.x - speed, OriPos.y, 0);
            }
        }
        if(GameGlobal.GetInstance().GameMode==0)
        {
            // Example: with X_size 2 at x -1.7, the right edge is -0.7. With the role at x 0 that
            // is below -0.4, so one point is added, and addedScore blocks repeats.
            if (gameObject.transform.position.x + X_size / 2 < RolePos.x - 0.4f && !addedScore)
            {
                addedScore = true;
                GameUIController.instance.UpdateScore();
            }
        }
        else
        {
            if (gameObject.transform.position.y + X_size / 2 < RolePos.y - 0.4f && !addedScore)
            {
                addedScore = true;
                GameUIController.instance.UpdateScore();
            }
        }
        deadPos = gameObject.transform.position;
        // Either bound removes the obstacle in both modes, once it is past x -10 or below y -12.
        if (gameObject.transform.position.x < -10 || gameObject.transform.position.y<-12)
        {
            Destroy(gameObject);
        }
    }

    void RoleDead()
    {
        // The death type is 1 when the obstacle's leading edge is already behind the role's x (or
        // y in other modes), otherwise 0. Both roles get the same type.
        if (GameGlobal.GetInstance().GameMode == 0)
        {
            if (gameObject.transform.position.x - X_size / 2 < RolePos.x)
            {
                Role.transform.GetChild(0).GetComponent<PlayerController>().PlayerDeath(1);
                Role.transform.GetChild(1).GetComponent<PlayerController>().PlayerDeath(1);
            }
            else
            {

                Role.transform.GetChild(0).GetComponent<PlayerController>().PlayerDeath(0);
                Role.transform.GetChild(1).GetComponent<PlayerController>().PlayerDeath(0);
            }
        }
        else
        {
            if (gameObject.transform.position.y - X_size / 2 < RolePos.y)
            {
                Role.transform.GetChild(0).GetComponent<PlayerController>().PlayerDeath(1);
                Role.transform.GetChild(1).GetComponent<PlayerController>().PlayerDeath(1);
            }
            else
            {

                Role.transform.GetChild(0).GetComponent<PlayerController>().PlayerDeath(0);
                Role.transform.GetChild(1).GetComponent<PlayerController>().PlayerDeath(0);
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Once the game is over, further hits are ignored, so the popup and death handling run
        // once per run.
        if (GameGlobal.GetInstance().GameOver) return;
        if (coll.collider.tag == "Player")
        {
            GameGlobal.GetInstance().GameOver = true;
            GameUIController.instance.ResurrectionWinPop();
            RoleDead();
            MusicBackground.Instance.StopMusic();
            MusicBackground.Instance.PlaySound(0);
        }else if (coll.collider.tag == "ground")
        {
            // Movement starts only after landing on ground. Before that, a freshly spawned
            // obstacle falls under its own Rigidbody2D.
            move = true;
        }
    }
}
