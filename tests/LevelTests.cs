// One short test a job, each on a fresh level of the example, played through the engine stand-in.
using UnityEngine;
using Xunit;

// The stand-in's scene, time and input are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new LevelTests for each test, so each test starts from a fresh Level whose
/// constructor has reset the static scene.
/// </summary>
public class LevelTests
{
    readonly Level level = new Level();

    Vector3 Position => level.player.transform.position;
    Rigidbody2D Body => level.player.GetComponent<Rigidbody2D>();
    int State => level.player.GetComponent<Animator>().GetInteger("State");
    TimerScript Timer => level.timerScript;

    /// <summary>
    /// One frame holding F; FStartsTheRound shows that before it, D leaves the player at x 0.
    /// </summary>
    void Begin() => level.Play(1, KeyCode.F);

    // From the start: walks into the first door and goes through it.
    void ThroughDoor()
    {
        Begin();
        // 60 frames at speedX 5 and 0.02 s a frame cover about 6 units, from x 0 to the door at x
        // 6; the tests read the player's place only after the empty frame that follows Space.
        level.Play(60, KeyCode.D);
        level.Play(1, KeyCode.Space);
        level.Play(1);
    }

    // Walks the way until time stops (a candy) or the frames run out.
    void WalkUntilTimeStops(KeyCode key)
    {
        // The 300-frame cap ends the loop when nothing stops time; once timeScale is 0, the stub
        // engine also skips FixedUpdate and physics.
        for (int i = 0; i < 300 && Time.timeScale > 0f; i++)
        {
            level.Play(1, key);
        }
    }

    #region Jobs

    [Fact]
    public void FStartsTheRound()
    {
        level.Play(10, KeyCode.D);
        Assert.Equal(0f, Position.x);
        Assert.True(Timer.touchText.gameObject.activeSelf);

        Begin();
        level.Play(10, KeyCode.D);
        Assert.False(Timer.touchText.gameObject.activeSelf);
        Assert.True(level.playerMovement.canIMove);
        Assert.True(Position.x > 0f);
    }

    [Fact]
    public void WalkingMovesTurnsAndSounds()
    {
        Begin();
        level.Play(2, KeyCode.D);
        Assert.Equal(level.playerMovement.speedX, Body.velocity.x);
        Assert.Equal(1, State);
        Assert.True(level.playerMovement.walk.isPlaying);

        level.Play(1);
        Assert.False(level.playerMovement.walk.isPlaying);
        level.Play(2, KeyCode.A);
        Assert.True(level.player.transform.localScale.x < 0f);
    }

    [Fact]
    public void JumpingLiftsLandsAndJumpsAgain()
    {
        Begin();
        level.Play(1, KeyCode.W);
        Assert.Equal(3, State);
        level.Play(5);
        Assert.True(Position.y > 1f);

        // In the air W gives no lift and D starts no walk sound.
        float rising = Body.velocity.y;
        level.Play(1, KeyCode.W);
        Assert.True(Body.velocity.y < rising);
        level.Play(1, KeyCode.D);
        Assert.False(level.playerMovement.walk.isPlaying);

        // 100 frames are enough to come down; the stub snaps a landing body to the ground's top,
        // so y is exactly 1 again.
        level.Play(100);
        Assert.Equal(1f, Position.y);
        level.Play(1, KeyCode.W);
        Assert.Equal(3, State);
        Assert.True(Body.velocity.y > 0f);
    }

    [Fact]
    public void CameraFollowsSmoothlyAbove()
    {
        Begin();
        level.Play(30, KeyCode.D);
        Vector3 view = level.mainCamera.transform.position;
        // After 30 frames the camera lags: it has moved past 0.1 but stays at least 1 behind the
        // player.
        Assert.InRange(view.x, 0.1f, Position.x - 1f);

        level.Play(200);
        view = level.mainCamera.transform.position;
        // After 200 idle frames, 4 s against a smoothTime of 0.3, x matches to 2 decimal places.
        Assert.Equal(Position.x, view.x, 2);
        Assert.True(view.y > Position.y);

        level.Play(1, KeyCode.W);
        level.Play(20);
        Assert.InRange(level.mainCamera.transform.position.y, view.y + 0.1f, Position.y - 0.5f);
    }

    [Fact]
    public void DoorsTakeThePlayerToTheOtherDoor()
    {
        Begin();
        // Space pressed away from a door opens none later.
        level.Play(1, KeyCode.Space);
        level.Play(60, KeyCode.D);
        Assert.True(level.hints[0].activeSelf);

        level.Play(1, KeyCode.Space);
        level.Play(1);
        // Vector3 is a struct without its own Equals, so this compares x, y and z exactly: the
        // player stands at the second door's position.
        Assert.Equal(level.doors[1].transform.position, Position);

        // 30 frames of D carry the player about 3 units right of the door at x 20, beyond the 1
        // that two 1-wide boxes need to overlap, so Space there moves nothing.
        level.Play(30, KeyCode.D);
        level.Play(2);
        Assert.False(level.hints[1].activeSelf);
        Vector3 away = Position;
        level.Play(1, KeyCode.Space);
        level.Play(1);
        Assert.Equal(away, Position);
    }

    [Fact]
    public void VaseGlowsWhileThePlayerIsNear()
    {
        Begin();
        level.Play(30, KeyCode.D);
        // By the stub's Overlap, the 2-wide vase at x 3 and the 1-wide player meet while |x - 3| <
        // 1.5: at about x 3 after 30 frames they do, and at about x 6 after 60 they don't.
        Assert.True(level.glow.activeSelf);
        level.Play(30, KeyCode.D);
        Assert.False(level.glow.activeSelf);
    }

    [Fact]
    public void PlatformTurnsWithTheKeys()
    {
        level.Play(1, KeyCode.A);
        Assert.Equal(90f, level.platform.rotationalOffset);
        level.Play(1, KeyCode.D);
        Assert.Equal(-90f, level.platform.rotationalOffset);
        // In both runs the offset turns to 180 on the 14th frame of S in a row.
        level.Play(14, KeyCode.S);
        Assert.Equal(180f, level.platform.rotationalOffset);

        // Once S is let go, it has to be held 0.25 s again.
        level.Play(1, KeyCode.W);
        Assert.Equal(0f, level.platform.rotationalOffset);
        level.Play(13, KeyCode.S);
        Assert.Equal(0f, level.platform.rotationalOffset);
        level.Play(1, KeyCode.S);
        Assert.Equal(180f, level.platform.rotationalOffset);
    }

    [Fact]
    public void CandyCopySpawnsAtAMarker()
    {
        // As a prefab would be, the template is hidden.
        level.candy.SetActive(false);
        level.Play(1);
        GameObject copy = level.candyCopy;
        Assert.NotNull(copy);
        Assert.Contains(level.markers, m => m.transform.position.Equals(copy.transform.position));
        Assert.All(level.markers, m => Assert.False(m.activeSelf));
        Assert.False(level.candy.activeSelf);
    }

    [Fact]
    public void TouchingTheCandyCopyWins()
    {
        ThroughDoor();
        // The candy copy and the player are both 1 wide, so they overlap once their centres are
        // less than 1 apart; the player, coming from the left, stops between candyX - 1 and
        // candyX.
        WalkUntilTimeStops(KeyCode.D);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.playerMovement.WinPanel.activeSelf);
        Assert.True(level.playerMovement.win.isPlaying);
        float candyX = level.candyCopy.transform.position.x;
        Assert.InRange(Position.x, candyX - 1f, candyX);
    }

    [Fact]
    public void TablePickupNeedsGrabIt()
    {
        ThroughDoor();
        level.Play(30, KeyCode.D);
        level.Play(2);
        level.Play(1, KeyCode.Space);
        Assert.True(level.table.activeSelf);

        level.playerMovement.grabIt = true;
        level.Play(1);
        // Without the empty frame, Space would still be held from the last press and GetKeyDown
        // would not fire again.
        level.Play(1, KeyCode.Space);
        Assert.False(level.table.activeSelf);
    }

    [Fact]
    public void TimerCountsDownAndPointsGrow()
    {
        Begin();
        // Begin is one frame, and the 30 s timer already shows 29.
        Assert.Equal("29", Timer.timerText.text);
        level.Play(50);
        Assert.Equal("28", Timer.timerText.text);
        // 125 points a second: 51 frames of 0.02 s give 127.5, shown whole.
        Assert.Equal("127", Timer.pointText.text);
    }

    [Fact]
    public void RunningOutOfTimeLoses()
    {
        Begin();
        // 1600 frames are 32 s, more than the 30 s on the clock.
        level.Play(1600);
        Assert.Equal("00", Timer.timerText.text);
        Assert.True(Timer.losePanel.activeSelf);
        Assert.True(Timer.lose.isPlaying);
        Assert.False(level.playerMovement.canIMove);

        string points = Timer.pointText.text;
        level.Play(10, KeyCode.D);
        Assert.Equal(points, Timer.pointText.text);
        // The player never walked: Begin only pressed F, and D after the loss moves nothing.
        Assert.Equal(0f, Position.x);
    }

    [Fact]
    public void ResetTimerStartsANewRound()
    {
        Begin();
        level.Play(10, KeyCode.D);
        level.Play(1600);
        level.menuManager.PauseFunction();
        Timer.ResetTimer();
        Assert.False(Timer.losePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The test expects the player back at the timer object's position, which is (0, 1, 0) as
        // Level builds it.
        Assert.Equal(Timer.transform.position, Position);

        level.Play(10, KeyCode.D);
        Assert.Equal(0f, Position.x);
        Begin();
        Assert.Equal("29", Timer.timerText.text);
        level.Play(10, KeyCode.D);
        Assert.True(Position.x > 0f);
    }

    [Fact]
    public void PauseStopsAndResumesTime()
    {
        level.Play(1);
        level.menuManager.PauseFunction();
        Assert.True(level.menuManager.pauseMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        level.menuManager.PauseFunction();
        Assert.False(level.menuManager.pauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        level.menuManager.PauseFunction();
        level.menuManager.ResumeGame();
        Assert.Equal(1f, Time.timeScale);

        // Time stopped by a win stays stopped: nothing was paused.
        Begin();
        // Walking left reaches the candy template; touching it stops time, and ResumeGame does not
        // restart it.
        WalkUntilTimeStops(KeyCode.A);
        level.menuManager.ResumeGame();
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void QuitToMainResumesAndLoadsTheMainMenu()
    {
        level.Play(1);
        level.menuManager.PauseFunction();
        level.menuManager.QuitToMain();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuLoaderLoadsItsLevel()
    {
        level.menuLoader.LoadLevel();
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    #endregion

    #region Rules

    [Fact]
    public void JumpOutranksWalkingThatFrame()
    {
        Begin();
        level.Play(2, KeyCode.A);
        // D and W together give the jump state 3, and on the next frame velocity.x is still A's
        // -5.
        level.Play(1, KeyCode.D, KeyCode.W);
        Assert.Equal(3, State);
        level.Play(1);
        Assert.Equal(-level.playerMovement.speedX, Body.velocity.x);
        Assert.True(Body.velocity.y > 0f);
    }

    [Fact]
    public void TouchingTheCandyItselfLetsThePlayerGrabIt()
    {
        Begin();
        // The active template at x -4 and the 1-wide player overlap once the player is less than 1
        // from it, after about 3 units of walking left.
        WalkUntilTimeStops(KeyCode.A);
        Assert.True(level.playerMovement.grabIt);
        Assert.True(level.playerMovement.WinPanel.activeSelf);
    }

    #endregion
}
