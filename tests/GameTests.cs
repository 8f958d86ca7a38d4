using System.Linq;
using SgLib;
using UnityEngine;
using Xunit;
using static Scene;
using Object = UnityEngine.Object;

public class GameTests
{
    [Fact]
    public void PrepareAddsThreeLeftThenThreeRightRowsThatSpawnMovingPlanes()
    {
        Program.Open();
        Engine.Step(1 / 60f);
        GameManager gameManager = Find<GameManager>();
        Assert.Equal(GameState.Prepare, gameManager.GameState);
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.True(gameManager.uiManager.loadingUI.activeSelf);
        Assert.Single(Object.FindObjectsOfType<SpawnerController>());

        Program.Wait(0.5f);
        var rows = Object.FindObjectsOfType<SpawnerController>().Select(r => (r.transform.position, r.planeMoveDirection));
        Assert.Equal(new[] { 3f, 9f, 15f }, rows.Where(r => r.planeMoveDirection == Vector3.left && r.position.x == 20f).Select(r => r.position.z));
        Assert.Equal(new[] { 6f, 12f, 18f }, rows.Where(r => r.planeMoveDirection == Vector3.right && r.position.x == -30f).Select(r => r.position.z));

        Program.Wait(1f);
        Assert.False(gameManager.uiManager.loadingUI.activeSelf);
        foreach (SpawnerController row in Object.FindObjectsOfType<SpawnerController>())
        {
            PlaneController plane = row.GetComponentsInChildren<PlaneController>()[0];
            float x = plane.transform.position.x;
            Engine.Step(0.5f);
            Assert.InRange((plane.transform.position.x - x) * row.planeMoveDirection.x, 2f, 3f);
        }
    }
}
