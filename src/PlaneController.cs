/*
 * Moves one plane along its row. Start copies direction and speed from the SpawnerController it is
 * parented to, Update moves it each frame and destroys it once it is past endX, and Bounce dips it
 * briefly. stopMoving or GameManager's freezeAllMovement holds it still.
 */
using UnityEngine;
using System.Collections;

public enum PlaneType
{
    One,
    Two,
    Three
}

public class PlaneController : MonoBehaviour
{
    public PlaneType type;
    [HideInInspector]
    public bool stopMoving = false;

    private GameManager gameManager;
    private Vector3 moveDirection;
    private float speed;
    private float endX;

    void Start()
    {
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        SpawnerController row = transform.parent.GetComponent<SpawnerController>();
        moveDirection = row.planeMoveDirection;
        speed = row.planeSpeed;
        // A plane is done once it passes the spawner of the opposite side.
        endX = moveDirection == Vector3.left ? gameManager.rightSpawnerX : gameManager.leftSpawnerX;
    }

    void Update()
    {
        if (stopMoving || gameManager.freezeAllMovement)
        {
            return;
        }

        transform.position += moveDirection * speed * Time.deltaTime;
        // Positive only past endX in the direction of travel: moving right with endX 5, x 5.2
        // gives (5.2 - 5) × 1 = 0.2.
        if ((transform.position.x - endX) * moveDirection.x > 0)
        {
            Destroy(gameObject);
        }
    }

    public void Bounce()
    {
        StartCoroutine(CRBounce());
    }

    /// <summary>
    /// Dips 0.1 down and back up within 0.1 s.
    /// </summary>
    IEnumerator CRBounce()
    {
        Vector3 start = transform.position;
        for (float t = 0f; t < 0.1f; t += Time.deltaTime)
        {
            float dip = 0.1f - System.Math.Abs(t - 0.05f) * 2f;
            transform.position = new Vector3(transform.position.x, start.y - dip, transform.position.z);
            yield return null;
        }
        // The loop ends with part of the dip left, so the start height is restored here. x and z
        // stay as Update moved them.
        transform.position = new Vector3(transform.position.x, start.y, transform.position.z);
    }
}
