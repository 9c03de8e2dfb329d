/*
 * Moves one role's jump and entry motion by hand rather than through physics. SetRoleType records
 * the rest position and starts a run-in, during which Update moves the role toward that spot and
 * jumps are refused. BtnJump allows up to two jumps, each setting a starting speed. FixedUpdate
 * then applies gravity each physics step until the role returns to rest, where the jump state
 * resets. In mode 0 jumps go along y; in other modes they go along x, with role 1 mirrored.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private bool CanClick = true;
    /// <summary>
    /// Each instance overwrites this in Awake, so with two roles it holds whichever woke last.
    /// </summary>
    public static PlayerController instance;
    public float jumpV1;
    public float jumpV2;
    private Animator anim;
    int RoleType;
    bool RunInto;
    int jumpCount;
    Vector3 RoleStayPos;
    float Vy;
    public float Gravity;
    /// <summary>
    /// dertaY is the current offset from RoleStayPos, and dertaV is the per-step velocity. gravity
    /// is the signed per-step change to dertaV. Landing zeroes the first two but leaves gravity.
    /// </summary>
    float dertaY;
    float dertaV;
    float gravity;
    // Start is called before the first frame update
    void Start()
    {
        jumpCount = 0;
        anim = GetComponent<Animator>();
    }
    void Awake()
    {
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        // Key A calls the same jump path as the pointer control.
        if (Input.GetKeyDown(KeyCode.A))
        {
            BtnJump();
        }
        if (GameGlobal.GetInstance().GameMode>0)
        {
            if (RunInto)
            {
                // Run-in in the sideways mode uses a fifth of Gravity, sign-flipped for role 1.
                // Role 1 therefore accelerates toward +x and the other role toward -x. dertaY
                // keeps growing and is added to x every frame, until the role reaches or passes
                // RoleStayPos and snaps there.
                float g = Gravity * 0.2f;
                if (RoleType == 1) g = -Gravity * 0.2f;
                dertaV -= g;
                dertaY += dertaV;
                gameObject.transform.position = new Vector3(
                    gameObject.transform.position.x + dertaY, gameObject.transform.position.y, 0);

                if (RoleType == 1)
                {
                    if (gameObject.transform.position.x >=
                    RoleStayPos.x)
                    {
                        RunInto = false;
                        dertaV = 0;
                        dertaY = 0;
                        gameObject.transform.position =
                        RoleStayPos;
                    }
                }
                else
                {
                    if (gameObject.transform.position.x <=
                    RoleStayPos.x)
                    {
                        RunInto = false;
                        dertaV = 0;
                        dertaY = 0;
                        gameObject.transform.position =
                        RoleStayPos;
                    }
                }
            }
        }
        else
        {
            if(RunInto)
            {
                // Mode 0 run-in moves a constant 0.08 units per frame to the right. A role that
                // starts at or right of RoleStayPos snaps there on the first frame.
                gameObject.transform.position = new Vector3(
                    gameObject.transform.position.x+0.08f, gameObject.transform.position.y, 0);
                if (gameObject.transform.position.x >=
                RoleStayPos.x)
                {
                    RunInto = false;
                    dertaV = 0;
                    dertaY = 0;
                    gameObject.transform.position =
                    RoleStayPos;
                }
            }
        }
    }
    private void FixedUpdate()
    {
        // Runs only between a jump and its landing, and never during a run-in. This is where the
        // speed and gravity set by BtnJump take effect, at the fixed time step.
        if (jumpCount <= 0 || RunInto) return;
        // Example in mode 0 with jumpV1 0.3 and Gravity 0.02: offsets go 0.28, 0.54, 0.78 and so
        // on. The role peaks at 2.1 after 15 steps, and the offset returns to 0 on step 29, which
        // triggers landing.
        dertaV -= gravity;
        dertaY += dertaV;
        if (GameGlobal.GetInstance().GameMode>0)
        {
            gameObject.transform.position = new Vector3(
                RoleStayPos.x+dertaY, RoleStayPos.y, 0);
            if (RoleType == 1)
            {
                // Role 1 jumps toward -x with dertaV negative, so CanClick drops once dertaV turns
                // positive. Other roles drop it once dertaV turns negative. A second jump is
                // possible only while the first is still rising.
                if (dertaV > 0) CanClick = false;
                if (gameObject.transform.position.x >= 
                RoleStayPos.x)
                {
                    CanClick = true;
                    jumpCount = 0;
                    dertaV = 0;
                    dertaY = 0;
                    gameObject.transform.position = 
                    RoleStayPos;
                    // Sound code 2 maps to no clip in MusicBackground.PlaySound, so landing is
                    // silent.
                    MusicBackground.Instance.PlaySound(2);
                }
            }
            else
            {
                if (dertaV < 0) CanClick = false;
                if (gameObject.transform.position.x <=
                RoleStayPos.x)
                {
                    CanClick = true;
                    jumpCount = 0;
                    dertaV = 0;
                    dertaY = 0;
                    gameObject.transform.position =
                    RoleStayPos;
                    MusicBackground.Instance.PlaySound(2);
                }
            }
        }
        else
        {
            if (dertaV < 0) CanClick = false;
            gameObject.transform.position = new Vector3(
                RoleStayPos.x, RoleStayPos.y+dertaY, 0);
            if (gameObject.transform.position.y <=
            RoleStayPos.y)
            {
                CanClick = true;
                jumpCount = 0;
                dertaV = 0;
                dertaY = 0;
                gameObject.transform.position =
                RoleStayPos;
                MusicBackground.Instance.PlaySound(2);
            }
        }
    }
    public void SetRoleType(int type, Vector3 pos)
    {
        RoleType = type;
        RoleStayPos = pos;
        RunInto = true;
        // Only role 1 in the sideways mode gets inverted gravity here, with dertaV cleared. Every
        // other case keeps the previous gravity and dertaV until BtnJump sets them.
        if(GameGlobal.GetInstance().GameMode > 0 && RoleType==1)
        {
            dertaV = 0;
            gravity = -Gravity;
        }
    }
    public void BtnJump()
    {
        // A jump is refused after game over, after two jumps, during a run-in, and once the
        // current jump has started falling.
        if (GameGlobal.GetInstance().GameOver || jumpCount > 1 || RunInto) return;
        if (!CanClick) return;
        if (jumpCount == 0)
        {
            anim.SetTrigger("jump");
            jumpCount = 1;
            Vy = jumpV1;
        }
        else if (jumpCount == 1)
        {
            anim.SetTrigger("jump2");
            jumpCount = 2;
            Vy = jumpV2;
        }
        MusicBackground.Instance.PlaySound(1);
        dertaV = Vy;
        gravity = Gravity;
        // Role 1 in the sideways mode mirrors both signs, so it leaves toward -x and gravity pulls
        // it back toward +x.
        if (GameGlobal.GetInstance().GameMode > 0 && RoleType == 1)
        {
            dertaV = -Vy;
            gravity = -Gravity;
        }
    }

    public void PlayerDeath(int deathType)
    {
        // deathType above 0 plays death2, the case where ObstacleMove found the obstacle already
        // behind the role. Otherwise death plays.
        if (deathType > 0) anim.SetTrigger("death2");
        else anim.SetTrigger("death");
        MusicBackground.Instance.PlaySound(0);
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        
    }


    /// <summary>
    /// Returns true while the role is still running in. PointerListener uses this to ignore taps.
    /// </summary>
    public bool GetPlayerState()
    {
        return RunInto;
    }
}
