/*
 * Controls the jumping player. Start hides the player 15 units up with physics frozen and copies
 * the selected character's mesh and material onto the child. When the game enters Playing, the
 * player is dropped and taps unlock after a delay. Each tap fires the jump animation and slides
 * the player forward by jumpDistance over the clip's length. The clip's end event, OnAnimationEnd,
 * then lands the player on a plane and scores, or kills it.
 */
using System;
using UnityEngine;
using SgLib;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    public UIManager UIManager;

    /// <summary>
    /// Static, so subscribers hear deaths from any PlayerController.
    /// </summary>
    public static event Action<DeathType> PlayerDied;
    [HideInInspector]
    public int count;
    [HideInInspector]
    public bool isTouched = false;
    /// <summary>
    /// Added to 0.3 s after the drop, so with defaults taps open 0.5 + 0.3 + 0.5 = 1.3 s after
    /// Playing begins.
    /// </summary>
    [HideInInspector]
    public float waitTimeToEnableTouch = 0.5f;
    private bool touchDisable = true;

    private Rigidbody rigidBody;
    private Animator animator;

    public GameManager gameManager;
    public ParticleSystem particle;
    public GameObject childPlayer;

    public AnimationClip playerJump;

    public enum DeathType
    {
        Fall,
        OutOfView
    }

    void OnEnable()
    {
        GameManager.GameStateChanged += OnGameStateChanged;
    }

    void OnDisable()
    {
        GameManager.GameStateChanged -= OnGameStateChanged;
    }

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        
        // Kinematic keeps the player hanging at the raised spot until AppearAndEnableTouch
        // releases it.
        rigidBody.isKinematic = true;
        transform.position += new Vector3(0, 15, 0);

        var currentCharacter = CharacterManager.Instance.characters[CharacterManager.Instance.CurrentCharacterIndex];
        var currentMesh = currentCharacter.GetComponent<MeshFilter>().sharedMesh;
        var currentMaterial = currentCharacter.GetComponent<Renderer>().sharedMaterial;
        childPlayer.GetComponent<MeshFilter>().mesh = currentMesh;
        childPlayer.GetComponent<MeshRenderer>().material = currentMaterial;
    }

    // Update is called once per frame
    void Update()
    {
        // isTouched is cleared only by OnAnimationEnd, so a second tap during a jump is ignored.
        if (Input.GetMouseButtonDown(0) && !isTouched && !touchDisable && gameManager.GameState == GameState.Playing)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.jump);
            count++;
            // Gravity stays off while MovePlayer drives the position.
            rigidBody.isKinematic = true;
            animator.SetTrigger(playerJump.name);
            StartCoroutine(MovePlayer());
            // Detaching stops the plane it stood on from carrying it mid-jump; landing reparents
            // it.
            transform.SetParent(null);
            isTouched = true;
        }
        if (gameManager.GameState == GameState.GameOver)
        {
            // During GameOver, once the player is below y = -3, its velocity is reset every frame
            // to 10 straight down.
            if (transform.position.y <= -3)
            {
                rigidBody.velocity = Vector3.down * 10;
            }
        }
    }

    void OnGameStateChanged(GameState newState, GameState oldState)
    {
        if (newState == GameState.Playing)
        {
            StartCoroutine(AppearAndEnableTouch());
        }
    }

    private IEnumerator AppearAndEnableTouch()
    {
        yield return new WaitForSeconds(0.5f);
        rigidBody.isKinematic = false;
        // Throws the player down fast rather than letting gravity ease it in.
        rigidBody.velocity = Vector3.down * 20;

        yield return new WaitForSeconds(0.3f + waitTimeToEnableTouch);
        touchDisable = false;
    }

    IEnumerator MovePlayer()
    {
        Vector3 startPos = transform.position;
        // Only z changes, so the jump's height comes from the animation, not from this lerp.
        Vector3 endPos = transform.position + new Vector3(0, 0, gameManager.jumpDistance);
        float t = 0f;

        // With a 0.5 s clip and jumpDistance 2, t = 0.25 gives fraction 0.5, which is 1 unit
        // forward. A last frame that overshoots gives a fraction above 1, which Vector3.Lerp
        // clamps to endPos.
        while (t < playerJump.length)
        {
            t += Time.deltaTime;
            float fraction = t / playerJump.length;
            transform.position = Vector3.Lerp(startPos, endPos, fraction);
            yield return null;
        }
    }

    public void OnAnimationEnd()
    {
        // The jump is over: the next tap may jump, and GameManager may add a row for it.
        isTouched = false;
        RaycastHit hit;
        // The ray starts 0.5 above the player and is 5 long, so it finds ground up to 4.5 below
        // the player.
        if (Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector3.down, out hit, 5f))
        {
            // A hit with any other tag neither scores nor kills, and the player stays kinematic.
            if (hit.collider.tag == "Plane")
            {
                // Parenting makes the player ride the plane's movement until the next jump
                // detaches it.
                transform.SetParent(hit.collider.transform);
                PlaneController plane = hit.collider.gameObject.GetComponent<PlaneController>();
                plane.Bounce();

                // PlaneType.One scores 1, Two scores 2, and every other type scores 3.
                if (plane.type == PlaneType.One)
                {
                    ScoreManager.Instance.AddScore(1);
                }
                else if (plane.type == PlaneType.Two)
                {
                    ScoreManager.Instance.AddScore(2);
                }                
                else
                {
                    ScoreManager.Instance.AddScore(3);
                }
            }
        }
        else
        {
            // Turning physics back on lets the player fall under gravity while the death is
            // reported.
            rigidBody.isKinematic = false;
            Die(DeathType.Fall);
        }
    }

    public void Die(DeathType type)
    {
        PlayerDied.Invoke(type);
    }
}
