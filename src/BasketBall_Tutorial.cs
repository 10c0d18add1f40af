/*
 * Tracks the tutorial ball's state and damps its speed on collisions. A player claims the ball
 * through Set_LiftActionPlayer or Set_ActionPlayer, and a delayed Invoke_ClearActionPlayer drops
 * that claim and turns physics back on. A shot is recorded by Set_ShootPosInfo, which stores the
 * shooter and a 2 or 3 point value. Proccess_ShootSuccess then uses that data and resets it, so it
 * does nothing for the shooter unless Set_ShootPosInfo ran first.
 */
using UnityEngine;
using static StateDictionary;

public class BasketBall_Tutorial : MonoBehaviour 
{
    public BallState state;
    
    /// <summary>
    /// Distance from the ball's center to its surface in world units, set in Start as x scale times
    /// sphere radius; e.g. scale 0.5 and radius 0.5 give 0.25. The cast requires the attached
    /// collider to be a SphereCollider.
    /// </summary>
    public float centerOffset;

    public _PlayerInfo_Tutorial actionPlayer;
    public bool enableBlockBall;

    /// <summary>
    /// True while a lifted ball was slow enough to be held kinematically; Invoke_ClearActionPlayer
    /// resets it.
    /// </summary>
    private bool isGoHand;

    _PlayerInfo_Tutorial shooter;
    public bool isSpecialShoot;
    /// <summary>
    /// 2 or 3 after Set_ShootPosInfo, and back to 0 after a processed success.
    /// </summary>
    int goalScore;
    string specialText = string.Empty;

    void Awake ()
    {
    }

    void Start ()
    {
        centerOffset = transform.localScale.x * ((SphereCollider)GetComponent<Collider>()).radius;
    } 

    public void Set_LiftActionPlayer(_PlayerInfo_Tutorial player)
    {
        actionPlayer = player;
        // Only a ball at 2 units/s or slower is made kinematic so physics stops moving it; a
        // faster ball keeps flying but still records the player.
        if (GetComponent<Rigidbody>().velocity.magnitude <= 2.0f)
        {
            isGoHand = true;
            GetComponent<Rigidbody>().isKinematic = true;
        }
        // The claim lasts 0.7 s.
        Invoke("Invoke_ClearActionPlayer", 0.7f);
    }

    public void Set_ActionPlayer(_PlayerInfo_Tutorial player)
    {
        actionPlayer = player;
        Invoke("Invoke_ClearActionPlayer", 0.5f); 
    }

    public void Invoke_ClearActionPlayer()
    {
        actionPlayer = null;
        isGoHand = false;
        GetComponent<Rigidbody>().isKinematic = false;
        // CancelInvoke without arguments cancels every pending Invoke on this component, so an
        // overlapping claim's scheduled clear does not fire later.
        CancelInvoke();
    }

    void FixedUpdate()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // Speed is read once, so every branch below compares the speed from before this handler
        // scales it.
        float power = GetComponent<Rigidbody>().velocity.magnitude;

        if (collision.collider.CompareTag("Goal"))
        {
            if (state == BallState.SHOOTING_BALL)
            {
                Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingBounce);
            }
            // A harder goal hit is damped more: speed 20 halves to 10, speed 10 becomes 7, and
            // below 7 it is unchanged.
            if (power >= 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.5f;
            }
            else if (power >= 7.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.7f;
            }
        }

        // A goal contact during a shot also reaches this branch, so it frees the ball and clears
        // enableBlockBall as well.
        if (state == BallState.SHOOTING_BALL)
        {
            state = BallState.FREE;
            // Floor and wall both scale by 0.7 below 15 and by 0.3 at 15 or more; e.g. speed 20
            // becomes 6.
            if (collision.collider.CompareTag("Floor") && power < 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.7f;
            }
            else if (collision.collider.CompareTag("Floor") && power >= 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.3f;
            }
            else if (collision.collider.CompareTag("Wall") && power < 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.7f;
            }
            else if (collision.collider.CompareTag("Wall") && power >= 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.3f;
            }
           
            // Records whether a shot's first contact was a player; any other first contact resets
            // it.
            if(collision.collider.CompareTag("Player"))
            {
                
                enableBlockBall = true;
            }
            else
            {
                enableBlockBall = false;
            }

            // Returning here skips the wall and floor handling below, so a shot's first bounce is
            // damped only once.
            return;
        }
        else if (collision.collider.CompareTag("Wall"))
        {
            // A wall frees only a pass or bounce pass; other states are kept.
            if (state == BallState.PASS || state == BallState.BOUNDPASS)
            {
                state = BallState.FREE;
            }
        }
        else if (collision.collider.CompareTag("Floor"))
        {
            if (power < 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.7f;
            }
            else if (power >= 15.0f)
            {
                GetComponent<Rigidbody>().velocity *= 0.3f;
            }

            // A floor contact frees the ball unless its state is BELONG_TO_NORTH, BELONG_TO_SOUTH
            // or OUT_OF_PLAY.
            if (state != BallState.BELONG_TO_NORTH && state != BallState.BELONG_TO_SOUTH && state != BallState.OUT_OF_PLAY)
            {
                state = BallState.FREE;
            }
        }
    }
    
    public void Set_ShootPosInfo(Vector3 shootPos, Vector3 goalPos, _PlayerInfo_Tutorial shooter, string specialText)
    {
        // Heights are zeroed so only the horizontal distance counts; e.g. 6 units gives 2 points
        // and 7 units gives 3.
        shootPos.y = 0.0f;
        goalPos.y = 0.0f;
        float distance = Vector3.Distance(shootPos, goalPos);
        
        if(distance <= 6.75f)
        {
            goalScore = 2;
        }
        else
        {
            goalScore = 3;
        }
        
        this.shooter = shooter;
        this.specialText = specialText;
    }

    public void Proccess_ShootSuccess()
    {
        // With no special text the label becomes e.g. "3 Points"; this happens even when shooter
        // is null, and that text is then kept.
        if(string.IsNullOrEmpty(specialText))
        {
            specialText = goalScore.ToString() + " Points";
        }

        if(shooter == null)
        {
            return;
        }
        // Clears the shooter's curUserInput and counts the shot on its tutorial manager.
        shooter.curUserInput = false;
        shooter._Tutorial_Mgr.cnt_Shot_Pratice++;
        // The sound plays only if no collision has freed the ball yet.
        if(state == BallState.SHOOTING_BALL)
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingOk);
        }

        if(isSpecialShoot)
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer2);

        }
        else
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer1);
        }

        // After this reset a second call returns early unless Set_ShootPosInfo runs again, and
        // Get_ShootScore reads 0.
        shooter = null;
        specialText = string.Empty;
        goalScore = 0;
        isSpecialShoot = false;
    }

    public int Get_ShootScore()
    {
        return goalScore;
    }
}
