using UnityEngine;
using System.Collections;

/// <summary>
/// One row: spawns a random plane of GameManager.planes as its child, waits a random interval, and
/// repeats until stopRandom is set. Every plane of the row moves at the row's planeSpeed.
/// </summary>
public class SpawnerController : MonoBehaviour
{
    [HideInInspector]
    public bool stopRandom = false;
    [HideInInspector]
    public Vector3 planeMoveDirection;
    [HideInInspector]
    public float planeSpeed;

    private GameManager gameManager;

    void Start()
    {
        GetStarted();
    }

    public void GetStarted()
    {
        gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
        stopRandom = false;
        planeSpeed = Random.Range(gameManager.minSpeedOfPlane, gameManager.maxSpeedOfPlane);
        StartCoroutine(CRSpawnPlanes());
    }

    IEnumerator CRSpawnPlanes()
    {
        while (!stopRandom)
        {
            GameObject prefab = gameManager.planes[Random.Range(0, gameManager.planes.Length)];
            GameObject plane = Instantiate(prefab, transform.position, Quaternion.identity);
            plane.transform.SetParent(transform);
            yield return new WaitForSeconds(Random.Range(gameManager.minPlaneSpawningInterval, gameManager.maxPlaneSpawningInterval));
        }
    }
}
