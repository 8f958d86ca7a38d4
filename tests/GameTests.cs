/*
 * Drives the game scene through timed waits, frame steps and taps, then checks the state the game
 * reaches: preparation rows, player placement, jumping, landing and scoring, row retirement,
 * falling and game over, interstitial cadence and restart. Helpers from Scene, used without a
 * class prefix, open the scene, reach the Playing state, find rows by their z position and stage
 * the next landing plane. Console output goes into writers that Log installs, and it is read back
 * to check sound and ad lines. GameCount is static and outlives scene loads, so tests set it
 * before they count on its value.
 */
using System.Collections.Generic;
using System.IO;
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
        // Step one frame so the opened scene's objects have run before their state is read.
        Engine.Step(1 / 60f);
        GameManager gameManager = Find<GameManager>();
        Assert.Equal(GameState.Prepare, gameManager.GameState);
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.True(gameManager.uiManager.loadingUI.activeSelf);
        // Only one row exists at first, and six exist half a second later.
        Assert.Single(Object.FindObjectsOfType<SpawnerController>());

        Program.Wait(0.5f);
        var rows = Object.FindObjectsOfType<SpawnerController>().Select(r => (r.transform.position, r.planeMoveDirection));
        // Assert.Equal compares the sequences in order, so this depends on rows being found in the
        // order they were made. Left-moving rows sit at x = 20 and right-moving rows at x = -30,
        // and the sides alternate every 3 units of z.
        Assert.Equal(new[] { 3f, 9f, 15f }, rows.Where(r => r.planeMoveDirection == Vector3.left && r.position.x == 20f).Select(r => r.position.z));
        Assert.Equal(new[] { 6f, 12f, 18f }, rows.Where(r => r.planeMoveDirection == Vector3.right && r.position.x == -30f).Select(r => r.position.z));

        Program.Wait(1f);
        Assert.False(gameManager.uiManager.loadingUI.activeSelf);
        foreach (SpawnerController row in Object.FindObjectsOfType<SpawnerController>())
        {
            // Record one plane's x, step half a second, and measure how far it moved.
            PlaneController plane = row.GetComponentsInChildren<PlaneController>()[0];
            float x = plane.transform.position.x;
            Engine.Step(0.5f);
            // Multiplying by the row's direction makes the distance positive on both sides. For
            // example, a left row plane that goes from x 10 to 7.5 gives -2.5 × -1 = 2.5, which is
            // a speed of 4 to 6 units per second.
            Assert.InRange((plane.transform.position.x - x) * row.planeMoveDirection.x, 2f, 3f);
        }

        Program.Wait(14f);
        // Even after a long run, no plane lies beyond either end where rows are placed.
        Assert.All(Object.FindObjectsOfType<PlaneController>(), p => Assert.InRange(p.transform.position.x, -30f, 20f));
    }

    [Fact]
    public void PlayerHangsAboveAndWearsTheChosenCharacter()
    {
        Program.Open();
        // The index is set to 1 before the first frame and reset to 0 after it, yet the player
        // must wear character 1, so the choice is read during that frame.
        CharacterManager.Instance.CurrentCharacterIndex = 1;
        Engine.Step(1 / 60f);
        CharacterManager.Instance.CurrentCharacterIndex = 0;
        PlayerController player = Find<PlayerController>();
        GameObject character = CharacterManager.Instance.characters[1];
        Assert.Equal(15.5f, player.transform.position.y);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.Same(character.GetComponent<MeshFilter>().sharedMesh, player.childPlayer.GetComponent<MeshFilter>().sharedMesh);
        Assert.Same(character.GetComponent<Renderer>().sharedMaterial, player.childPlayer.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void StartGameDropsThePlayerOntoTheFirstPlaneAndTakesTapsFromOnePointThreeSeconds()
    {
        Program.Open();
        Program.Wait(2f);
        PlayerController player = Find<PlayerController>();
        List<(GameState, GameState)> changes = new List<(GameState, GameState)>();
        // The handler receives the new state first and the previous state second. Single proves
        // StartGame raises exactly one change.
        GameManager.GameStateChanged += (now, before) => changes.Add((now, before));
        Find<GameManager>().StartGame();
        Assert.Equal((GameState.Playing, GameState.Prepare), changes.Single());

        // About half a second after the start, the player is no longer kinematic and is partway
        // through its fall from 15.5.
        Program.Wait(0.55f);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        Assert.InRange(player.transform.position.y, 0.5f, 15f);
        // At 1.2 seconds the player already rests at y = 0.5, but a tap still does not count.
        Program.Wait(0.65f);
        Program.Tap();
        Assert.Equal(0, player.count);
        Assert.Equal(0.5f, player.transform.position.y);

        // At 1.35 seconds a tap counts, so input opens somewhere between 1.2 and 1.35 seconds
        // after StartGame.
        Program.Wait(0.15f);
        Program.Tap();
        Assert.Equal(1, player.count);
    }

    [Fact]
    public void TapJumpsOneStepForwardAndAddsARow()
    {
        StartPlaying();
        PlayerController player = Find<PlayerController>();
        StringWriter log = Log();
        Program.Tap();
        Assert.Equal(1, player.count);
        Assert.Contains("Sound jump", log.ToString());
        // The player leaves any parent when it takes off.
        Assert.Null(player.transform.parent);
        Program.Wait(0.5f);
        // One jump covers 3 units of z.
        Assert.Equal(3f, player.transform.position.z);
        // The last initial row, at z 18, moves right, so the row added at 21 moves left.
        Assert.Equal(Vector3.left, Row(21f).planeMoveDirection);
    }

    [Fact]
    public void TapsMidJumpAddNeitherAJumpNorARow()
    {
        StartPlaying();
        Program.Tap();
        Program.Wait(0.2f);
        Program.Tap();
        Assert.Equal(1, Find<PlayerController>().count);
        // Six initial rows plus the one row from the accepted tap.
        Assert.Equal(7, Object.FindObjectsOfType<SpawnerController>().Length);
    }

    [Theory]
    [InlineData(PlaneType.One, 1)]
    [InlineData(PlaneType.Two, 2)]
    [InlineData(PlaneType.Three, 3)]
    public void LandingRidesThePlaneAndScoresByItsType(PlaneType type, int points)
    {
        StartPlaying();
        // Stage a stopped plane of the given type right where the jump lands.
        PlaneController plane = HoldPlane(type);
        Program.Tap();
        Program.Wait(0.5f);
        PlayerController player = Find<PlayerController>();
        Assert.Equal(points, ScoreManager.Instance.Score);
        // On landing the player becomes a child of the plane, so it rides along with it.
        Assert.Same(plane.transform, player.transform.parent);
        Engine.Step(1 / 60f);
        // The plane was placed at y = 0, and it starts sinking once the player is on it.
        Assert.True(plane.transform.position.y < 0f);
        Program.Tap();
        Assert.Equal(2, player.count);
    }

    [Fact]
    public void RowsAlternateSidesAndFromTheThirdTapTheOldestOnThatSideSlidesAwayDroppingItsPlanes()
    {
        StartPlaying();
        // The row at z 3 is the oldest left-side row.
        SpawnerController oldestLeft = Row(3f);
        PlaneController[] planes = null;
        for (int i = 0; i < 3; i++)
        {
            // The planes are taken before each tap, so after the loop they are the row's planes at
            // the third tap.
            planes = oldestLeft.GetComponentsInChildren<PlaneController>();
            HoldPlane(PlaneType.One);
            Program.Tap();
            Program.Wait(0.5f);
        }
        Assert.Equal(new[] { -1f, 1f, -1f }, new[] { 21f, 24f, 27f }.Select(z => Row(z).planeMoveDirection.x));
        // The second tap retired no right row, so retirement begins with the third tap and only on
        // its side.
        Assert.False(Row(6f).stopRandom);
        Assert.True(oldestLeft.stopRandom);
        Assert.All(planes, p => Assert.True(p.stopMoving));

        Program.Wait(1f);
        Assert.True(oldestLeft == null);
        // About a second later the retired row is destroyed, but its planes survive unparented and
        // have slid to z -20 or lower.
        Assert.All(planes, p => Assert.True(p != null && p.transform.parent == null && p.transform.position.z <= -20f));
    }

    [Fact]
    public void AFallEndsTheGameAndStillsThePlanesForTwoSeconds()
    {
        GameManager gameManager = StartPlaying();
        PlayerController player = Find<PlayerController>();
        PlaneController plane = Row(9f).GetComponentsInChildren<PlaneController>()[0];
        // The fall raises the count from 4 to 5. Five games do not show the interstitial, and the
        // count line is logged instead.
        SetGameCount(4);
        // Empty the landing row so the jump lands on nothing.
        HoldPlane(null);
        StringWriter log = Log();
        Program.Tap();
        Program.Wait(0.5f);
        Assert.Equal(GameState.GameOver, gameManager.GameState);
        Assert.Equal(5, GameManager.GameCount);
        Assert.Contains("ShowInterstitial.count=0", log.ToString());
        Assert.Contains("Sound gameOver", log.ToString());
        Assert.True(gameManager.freezeAllMovement);

        float x = plane.transform.position.x;
        // The planes hold still through 1.9 seconds while the player falls at -10 on y.
        Program.Wait(1.9f);
        Assert.Equal(x, plane.transform.position.x);
        Assert.Equal(-10f, player.GetComponent<Rigidbody>().velocity.y);
        Program.Tap();
        // The count stays at 1 from the fatal jump, so taps after game over are ignored.
        Assert.Equal(1, player.count);
        Program.Wait(0.1f);
        // Two seconds after game over, the planes move again.
        Assert.NotEqual(x, plane.transform.position.x);
    }

    [Fact]
    public void EveryFourthGameOverShowsTheInterstitial()
    {
        GameManager gameManager = StartPlaying();
        // This game over raises the count from 7 to 8, a multiple of four, so the interstitial is
        // shown.
        SetGameCount(7);
        StringWriter log = Log();
        gameManager.GameOver();
        Assert.Contains("Interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown", log.ToString());
        Assert.DoesNotContain("ShowInterstitial.count", log.ToString());
    }

    [Fact]
    public void RestartLoadsTheSceneAgainAfterTheDelayKeepingTheGameCount()
    {
        GameManager gameManager = StartPlaying();
        // Score two points first so that the reset to zero is visible.
        HoldPlane(PlaneType.Two);
        Program.Tap();
        Program.Wait(0.5f);
        gameManager.GameOver();
        int games = GameManager.GameCount;
        gameManager.RestartGame(1f);
        Program.Wait(0.95f);
        // At 0.95 seconds of the one-second delay, the old manager still exists.
        Assert.Same(gameManager, Find<GameManager>());
        Program.Wait(0.1f);
        // By 1.05 seconds the scene has reloaded, which destroyed the old manager. A new manager
        // in Prepare takes its place while GameCount is kept.
        Assert.True(gameManager == null);
        Assert.Equal(GameState.Prepare, Find<GameManager>().GameState);
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.Equal(games, GameManager.GameCount);
    }
}
