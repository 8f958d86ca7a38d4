/*
 * Holds the helpers the game and service tests share: they find objects, capture console output,
 * reach the Playing state, set the static game count, look up rows by z and stage the next landing
 * plane.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    public static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    public static StringWriter Log()
    {
        StringWriter log = new StringWriter();
        // Console output is replaced globally, so the returned writer holds only what is written
        // after this call.
        Console.SetOut(log);
        return log;
    }

    public static GameManager StartPlaying()
    {
        Program.Open();
        Program.Wait(2f);
        GameManager gameManager = Find<GameManager>();
        gameManager.StartGame();
        // The total of 1.4 seconds after StartGame is past the point where taps start to count.
        Program.Wait(1.4f);
        return gameManager;
    }

    /// <summary>
    /// GameCount is static, so it is set with a null target.
    /// </summary>
    public static void SetGameCount(int count) => typeof(GameManager).GetProperty("GameCount").SetValue(null, count);

    /// <summary>
    /// Rows are matched by exact float z, and First throws if no row sits there.
    /// </summary>
    public static SpawnerController Row(float z) => Object.FindObjectsOfType<SpawnerController>().First(r => r.transform.position.z == z);

    /// <summary>
    /// Empties the row of the player's next landing spot and, given a type, holds a plane of it there.
    /// </summary>
    public static PlaneController HoldPlane(PlaneType? type)
    {
        GameManager gameManager = Find<GameManager>();
        Vector3 player = Find<PlayerController>().transform.position;
        // The landing row lies one jumpDistance ahead of the player in z.
        SpawnerController row = Row(player.z + gameManager.jumpDistance);
        foreach (PlaneController other in row.GetComponentsInChildren<PlaneController>())
            Object.Destroy(other.gameObject);
        if (type == null)
            return null;
        // Placed at the player's x so the jump lands on it, and made to stop moving so it stays
        // there.
        GameObject plane = Object.Instantiate(gameManager.planes[(int)type], new Vector3(player.x, 0, row.transform.position.z), Quaternion.identity);
        plane.transform.SetParent(row.transform);
        plane.GetComponent<PlaneController>().stopMoving = true;
        return plane.GetComponent<PlaneController>();
    }
}
