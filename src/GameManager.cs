/*
 * Runs one round of a lane-hopping game. Start sets the Prepare state and lays out rows of
 * spawners, alternating between left-moving and right-moving rows. Update then adds one row ahead
 * for each new touch, and once playerController.count reaches 3 it also sends the oldest remaining
 * row on that side sliding back until it passes disappearZ. A row that has left is either kept in
 * a static free list for reuse or destroyed. The player's death event starts the game-over
 * coroutine, which counts games, paces interstitial ads and briefly freezes movement after a fall.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SgLib;
using UnityEngine.SceneManagement;

public enum GameState
{
    Prepare,
    Playing,
    GameOver
}

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check; handlers receive the
    /// new state first and the previous state second.
    /// </summary>
    public static event System.Action<GameState, GameState> GameStateChanged = (a, b) => { };

    // property ---------------------------------------------------

    private GameState _gameState;
    public GameState GameState
    {
        get
        {
            return _gameState;
        }
        private set
        {
            // Assigning the current state again fires no event.
            if (value != _gameState)
            {
                GameState previous = _gameState;
                _gameState = value;
                GameStateChanged(_gameState, previous);
            }
        }
    }

    /// <summary>
    /// Static, so the count survives the scene reload done by RestartGame and the ad cycle carries
    /// over between games.
    /// </summary>
    private static int _gameCount = 0;
    public static int GameCount
    {
        get
        {
            return _gameCount;
        }
        private set
        {
            _gameCount = value;
        }
    }

    /// <summary>
    /// Caps on the static free lists; Start sets both to 0 when reuseObjects is false.
    /// </summary>
    public static int maxFreeSpawners = 10;
    public static int maxFreePlanes = 20;

    //--------------------------------------------------------------
    [Header("Object References")]
    public PlayerController playerController;
    public GameObject spawnerPrefab;
    public UIManager uiManager;
    public GameObject gold;

    public GameObject firstPlane;
    public GameObject[] planes;

    [Range(0, 1)]
    public float goldFrequency = 0f;

    [Header("Plane Generation Config")]
    public static List<GameObject> freePlanes;
    /// <summary>
    /// Static lists outlive scene reloads, so Start clears them rather than creating new ones each
    /// time.
    /// </summary>
    public static List<GameObject> freeSpawners;

    private bool reuseObjects;

    [HideInInspector]
    public bool freezeAllMovement = false;

    /// <summary>
    /// Rows per side in creation order; leftCount and rightCount index the oldest row on each side
    /// that has not yet been sent back.
    /// </summary>
    private List<GameObject> leftSpawnerList = new List<GameObject>();
    private List<GameObject> rightSpawnerList = new List<GameObject>();
    private bool playerHasFallen = false;

    [Header("Gameplay Config")]

    public float jumpDistance = 3f;
    public float maxSpeedOfPlane = 6f;
    public float minSpeedOfPlane = 4f;
    public float maxPlaneSpawningInterval = 1.3f;
    public float minPlaneSpawningInterval = 0.95f;
    public int initialRows = 3;
    public float leftSpawnerX = 20f;
    public float rightSpawnerX = -30f;
    public int disappearZ = -20;

    /// <summary>
    /// Z positions for the next row on each side. Each step is 2 × jumpDistance, so the sides
    /// interleave: with jumpDistance 3, left rows sit at z 3, 9, 15 and right rows at 6, 12, 18.
    /// </summary>
    private Vector3 nextLeftPosition;
    private Vector3 nextRightPosition;

    private Vector3 planePosition;
    private float planeSpeed;

    [Header("Ads Setting")]
    public int interstialAdsCallCount = 4;

    private int leftCount = 0;
    private int rightCount = 0;
    /// <summary>
    /// Set on the first frame of a touch and cleared on release, so holding a touch adds only one
    /// row.
    /// </summary>
    private bool rowAddedForTouch = false;

    private void OnEnable()
    {
        PlayerController.PlayerDied += PlayerController_PlayerDie;
    }

    private void OnDisable()
    {
        PlayerController.PlayerDied -= PlayerController_PlayerDie;
    }

    void Start()
    {
        GameState = GameState.Prepare;
        ScoreManager.Instance.Reset();

        // With reuse off, both caps become 0, so MoveRowBack destroys every row instead of keeping
        // it.
        if (reuseObjects == false)
        {
            maxFreePlanes = maxFreeSpawners = 0;
        }

        if (freeSpawners == null)
            freeSpawners = new List<GameObject>(maxFreeSpawners);
        else
            freeSpawners.Clear();

        if (freePlanes == null)
            freePlanes = new List<GameObject>(maxFreePlanes);
        else
            freePlanes.Clear();

        // prepare game logic
        StartCoroutine(CRPrepareGame(initialRows));


    }

    /// <summary>
    /// Only a Fall death sets playerHasFallen, which makes CRGameOver freeze movement for two
    /// seconds.
    /// </summary>
    private void PlayerController_PlayerDie(PlayerController.DeathType deathType)
    {
        if (deathType == PlayerController.DeathType.Fall)
        {
            playerHasFallen = true;
        }

        GameOver();
    }

    public void StartGame()
    {
        GameState = GameState.Playing;
    }

    public void GameOver()
    {
        StartCoroutine(CRGameOver());
    }

    public void RestartGame(float delay = 0f)
    {
        StartCoroutine(CRRestartGame(delay));
    }

    IEnumerator CRRestartGame(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        // Reloading the active scene resets every instance field, but static members such as
        // GameCount and the free lists persist.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void Update()
    {
        if (playerController != null && GameState != GameState.GameOver)
        {
            if (playerController.isTouched && rowAddedForTouch == false)
            {
                rowAddedForTouch = true;

                // An odd count adds a left-moving row and an even count adds a right-moving row.
                if (playerController.count % 2 != 0)
                {
                    CreateSpawner(Vector3.left);
                }
                else
                {
                    CreateSpawner(Vector3.right);
                }

                // From count 3 on, the oldest remaining row on the same side stops spawning, its
                // planes stop moving and it slides away.
                if (playerController.count >= 3)
                {
                    if (playerController.count % 2 != 0)
                    {
                        GameObject row = leftSpawnerList[leftCount];
                        if (row != null)
                        {
                            row.GetComponent<SpawnerController>().stopRandom = true;
                            Transform[] children = row.GetComponentsInChildren<Transform>();
                            foreach (Transform childTransform in children)
                            {
                                // GetComponentsInChildren also returns the row's own transform, so
                                // only transforms tagged "Plane" are stopped.
                                if (childTransform != null && childTransform.tag == "Plane")
                                {
                                    childTransform.GetComponent<PlaneController>().stopMoving = true;
                                }
                            }
                            StartCoroutine(MoveRowBack(row));

                            // The index advances only when a row was found, so the next touch on
                            // this side targets the following row.
                            leftCount++;
                        }
                    }
                    else
                    {
                        GameObject row = rightSpawnerList[rightCount];
                        if (row != null)
                        {
                            row.GetComponent<SpawnerController>().stopRandom = true;
                            Transform[] children = row.GetComponentsInChildren<Transform>();
                            foreach (Transform childTransform in children)
                            {
                                if (childTransform != null && childTransform.tag == "Plane")
                                {
                                    childTransform.GetComponent<PlaneController>().stopMoving = true;
                                }
                            }
                            StartCoroutine(MoveRowBack(row));

                            rightCount++;
                        }
                    }
                }
            }

            if (playerController.isTouched == false)
            {
                rowAddedForTouch = false;
            }
        }
    }

    /// <summary>
    /// Builds initialSpawners rows per side, one per frame, with left rows first. The loading UI
    /// stays up until one second after the last row.
    /// </summary>
    IEnumerator CRPrepareGame(int initialSpawners)
    {
        uiManager.ShowLoadingUI();

        //create initial spawners offset to number of initial rows
        nextLeftPosition = new Vector3(leftSpawnerX, firstPlane.transform.position.y, jumpDistance);
        for (int i = 0; i < initialSpawners; i++)
        {
            CreateSpawner(Vector3.left);
            yield return null;
        }

        // Right rows start at twice jumpDistance, so they fall between the left rows.
        nextRightPosition = new Vector3(rightSpawnerX, firstPlane.transform.position.y, jumpDistance * 2);
        for (int i = 0; i < initialSpawners; i++)
        {
            CreateSpawner(Vector3.right);
            yield return null;
        }

        yield return new WaitForSeconds(1f);
        uiManager.HideLoadingUI();
    }

    IEnumerator CRGameOver()
    {
        // GameCount is incremented only after this check. With a count of 4, the index on the 4th
        // game over is 3, which equals 4 − 1, so the ad shows on the 4th, 8th and 12th game over.
        int adCycleIndex = GameCount % interstialAdsCallCount;
        if (adCycleIndex == interstialAdsCallCount - 1)
        {
            MonoSingleton<GoogleAdMobManager>.instance.ShowInterstitial();
        }
        else
        {
            Debug.Log("ShowInterstitial.count=" + adCycleIndex);
        }

        SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver, true, 1f);
        // Switching the state here fires GameStateChanged before GameCount is incremented.
        GameState = GameState.GameOver;
        GameCount++;

        if (playerHasFallen)
        {
            // Movement is frozen for 2 seconds only after a fall.
            freezeAllMovement = true;
            yield return new WaitForSeconds(2f);
            freezeAllMovement = false;
        }
    }

    void CreateSpawner(Vector3 direction)
    {
        GameObject spawner;
        bool getStarted = false;

        // Takes the most recently freed spawner (last in, first out). Only a reused spawner has
        // GetStarted called on it.
        if (freeSpawners.Count > 0)
        {
            int lastIdx = freeSpawners.Count - 1;
            spawner = freeSpawners[lastIdx];
            getStarted = true;
            freeSpawners.RemoveAt(lastIdx);
        }
        else
        {
            spawner = Instantiate(spawnerPrefab, Vector3.zero, Quaternion.identity);
        }

        SpawnerController spawnerController = spawner.GetComponent<SpawnerController>();

        // Any direction other than Vector3.left is handled as right.
        if (direction == Vector3.left)
        {
            spawner.transform.position = nextLeftPosition;
            leftSpawnerList.Add(spawner);
            spawnerController.planeMoveDirection = Vector3.left;
            nextLeftPosition += new Vector3(0, 0, jumpDistance * 2);
        }
        else
        {
            spawner.transform.position = nextRightPosition;
            rightSpawnerList.Add(spawner);
            spawnerController.planeMoveDirection = Vector3.right;
            nextRightPosition += new Vector3(0, 0, jumpDistance * 2);
        }

        if (getStarted)
        {
            spawnerController.GetStarted();
        }
    }

    /// <summary>
    /// Moves the row toward −z at 20 units per second, once per frame, until its z reaches
    /// disappearZ (−20 by default).
    /// </summary>
    IEnumerator MoveRowBack(GameObject rowSpawner)
    {
        if (rowSpawner == null)
        {
            yield break;
        }

        while (true)
        {
            rowSpawner.transform.position += Vector3.back * 20f * Time.deltaTime;
            if (rowSpawner.transform.position.z <= disappearZ)
            {
                // Detaching leaves the row's planes in the scene, so they are neither pooled nor
                // destroyed along with the row.
                rowSpawner.transform.DetachChildren();
                // The row is kept only if it is not already listed and there is room; with a cap
                // of 0, every row is destroyed.
                if (!freeSpawners.Contains(rowSpawner) && freeSpawners.Count < maxFreeSpawners)
                {
                    freeSpawners.Add(rowSpawner);
                }
                else
                {
                    Destroy(rowSpawner);
                }

                yield break;
            }
            yield return null;
        }
    }
}
