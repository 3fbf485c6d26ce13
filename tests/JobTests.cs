/*
 * Drives Unity scenes from xUnit tests: each test loads a scene, steps it with Scenes.Run and
 * checks the game objects, components and static flags that result. Load and ToStage bring a test
 * to the title, character select or stage scene. Small helpers find objects by name and compare
 * vectors within a tolerance. Each Scenes.Run call takes a step count and then input names, some
 * with an "=value" suffix for axes, which the tests treat as held for those steps. Tests share the
 * active scene and statics such as PlayerCountData, so the assembly turns off parallel test runs.
 */
using System.Linq;
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Calls Scenes.Register before every load and runs one empty step after it, so each test
    /// starts from the scene as it stands after that first step.
    /// </summary>
    static void Load(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Scenes.Run(1);
    }

    /// <summary>
    /// Joins the listed player numbers on character select, one fire press per player, then presses
    /// Space and runs one more step. With no numbers nobody joins, and J4 relies on that case
    /// landing on Stage with Victory already shown.
    /// </summary>
    static void ToStage(params int[] players)
    {
        Load("CharacterSelectScene");
        foreach (var player in players)
        {
            Scenes.Run(1, "Fire_Player" + player);
        }
        Scenes.Run(1, "Space");
        Scenes.Run(1);
    }

    static PlayerInfo Info(string player) => Scenes.Find(player).GetComponent<PlayerInfo>();

    static Item Item(string name) => Scenes.Find(name).GetComponent<Item>();

    /// <summary>
    /// Checks only layer 0 of the object's Animator for the named state.
    /// </summary>
    static bool InState(GameObject g, string state) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    static void Place(string name, float x, float z = 0) => Scenes.Find(name).transform.position = new Vector3(x, 0, z);

    /// <summary>
    /// Passes when the vectors are within 0.001 of each other, and the failure message shows both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    /// <summary>
    /// The empty middle step releases fire. A held button yields only one press (J6), so without it
    /// the second fire would not count as a new press.
    /// </summary>
    static void PickUpAndThrow()
    {
        Scenes.Run(1, "Fire_Player1");
        Scenes.Run(1);
        Scenes.Run(1, "Fire_Player1");
    }

    [Fact]
    public void J1_TitleCameraYawRisesHalfADegreeEachStep()
    {
        Load("title");
        var camera = Scenes.Find("overlook").transform;
        // Pitch is set to 30 so the test can check that only yaw moves: 10 steps × 0.5° = 5°,
        // while x stays 30.
        camera.localEulerAngles = new Vector3(30, 0, 0);
        Scenes.Run(10);
        // The precision argument 2 compares both values rounded to two decimal places.
        Assert.Equal(5, camera.localEulerAngles.y, 2);
        Assert.Equal(30, camera.localEulerAngles.x, 2);
    }

    [Fact]
    public void J2_StartButtonLoadsCharacterSelect()
    {
        Load("title");
        Scenes.Run(1, "click");
        Assert.Equal("CharacterSelectScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J3_FirePressJoinsAndASecondPressLeaves()
    {
        // The flag is set true first so the assert after Load shows that loading character select
        // clears it.
        PlayerCountData.Join_2Player = true;
        Load("CharacterSelectScene");
        Assert.False(PlayerCountData.Join_2Player);
        // The list is read once and indexed after later steps, so the asserts rely on it being the
        // same list the finder keeps updating.
        var joined = Scenes.Find("ControllerFinder").GetComponent<ControllerFinder>().GetJoinPlayerList();
        Scenes.Run(1, "Fire_Player2");
        Assert.True(PlayerCountData.Join_2Player && joined[1]);
        Assert.True(Scenes.Find("JoinUI2").activeSelf);
        Assert.False(Scenes.Find("AwayUI2").activeSelf);
        // The empty step releases fire, so the next press counts as a second press and takes
        // player 2 back out.
        Scenes.Run(1);
        Scenes.Run(1, "Fire_Player2");
        Assert.False(PlayerCountData.Join_2Player || joined[1]);
        Assert.False(Scenes.Find("JoinUI2").activeSelf);
        Assert.True(Scenes.Find("AwayUI2").activeSelf);
    }

    [Fact]
    public void J4_J5_J14_WithNobodyJoinedTheStageGoesStraightToVictory()
    {
        ToStage();
        Assert.Equal("Stage", SceneManager.GetActiveScene().name);
        Assert.True(Scenes.Find("Victory").activeSelf);
    }

    [Fact]
    public void J5_StageTurnsOnJoinedPlayersAndMarksTheOthersDead()
    {
        // Players 2 and 4 never join, so they end up inactive and isDead. Two players are left
        // alive, so Victory stays hidden.
        ToStage(1, 3);
        Assert.True(Scenes.Find("Player1").activeSelf && Scenes.Find("Player3").activeSelf);
        Assert.False(Scenes.Find("Player2").activeSelf || Scenes.Find("Player4").activeSelf);
        Assert.True(Info("Player2").isDead && Info("Player4").isDead);
        Assert.False(Info("Player1").isDead || Info("Player3").isDead);
        Assert.False(Scenes.Find("Victory").activeSelf);
    }

    [Fact]
    public void J6_PadGivesANormalizedDirectionAndOnePressPerHold()
    {
        ToStage(2);
        var input = Scenes.Find("Player2").GetComponent<ControllerInput>();
        var presses = 0;
        input.PickUpThrowKeyDown.Subscribe(_ => presses++);
        // Both axes at 1 give (1, 1), normalized to about (0.7071, 0.7071, 0). Fire is held for
        // all 3 steps but counts as one press.
        Scenes.Run(3, "Horizontal_Player2=1", "Vertical_Player2=1", "Fire_Player2");
        Near(new Vector3(0.7071f, 0.7071f, 0), input.GetMoveDir());
        Assert.Equal(1, presses);
    }

    [Fact]
    public void J7_KeyboardGivesANormalizedDirectionAndAThrowPress()
    {
        Load("title");
        // The key bindings live in non-public instance fields of Input, set here by reflection to
        // W, S, D, A and F.
        var keys = new GameObject("Keys").AddComponent<Input>();
        foreach (var (field, key) in new[] { ("Up", KeyCode.W), ("Down", KeyCode.S), ("Right", KeyCode.D), ("Left", KeyCode.A), ("Throw", KeyCode.F) })
        {
            typeof(Input).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(keys, key);
        }
        var presses = 0;
        keys.PickUpThrowKeyDown.Subscribe(_ => presses++);
        Scenes.Run(2, "W", "D", "F");
        Near(new Vector3(0.7071f, 0.7071f, 0), keys.GetMoveDir());
        Assert.Equal(1, presses);
        // W and S pull in opposite directions and cancel to a zero direction.
        Scenes.Run(1, "W", "S");
        Near(Vector3.zero, keys.GetMoveDir());
    }

    [Fact]
    public void J8_MoveTurnsTowardTheInputWithSpeedByFacing()
    {
        ToStage(1);
        var player = Scenes.Find("Player1");
        // After one step right the player is at (-3.9, 0, 0) and in Run. The next, diagonal step
        // moves only 0.025 on each of x and z while turning to 45°.
        Scenes.Run(1, "Horizontal_Player1=1");
        Near(new Vector3(-3.9f, 0, 0), player.transform.position);
        Assert.True(InState(player, "Run"));
        Scenes.Run(1, "Vertical_Player1=1");
        Near(new Vector3(-3.875f, 0, 0.025f), player.transform.position);
        Assert.Equal(45, player.transform.localEulerAngles.y, 2);
        // A step with no input returns the animator to Idle.
        Scenes.Run(1);
        Assert.True(InState(player, "Idle"));
    }

    [Fact]
    public void J9_PickUpTakesTheNearestItemAheadToTheArm()
    {
        ToStage(1);
        // Item2 at -3.2 is the one expected in hand, not Item1 at -2.8 or Item3 at -4.6.
        Place("Item1", -2.8f);
        Place("Item2", -3.2f);
        Place("Item3", -4.6f);
        Scenes.Run(1, "Fire_Player1");
        var item = Scenes.Find("Item2");
        Assert.Equal(ItemState.bePossessed, item.GetComponent<Item>().GetState());
        Assert.Same(Scenes.Find("Player1Arm").transform, item.transform.parent);
        Assert.True(item.GetComponent<Rigidbody>().isKinematic);
        Assert.False(item.GetComponent<Collider>().enabled);
        // Gizmos.drawn must hold an entry with red, the player's position and 1.5.
        Assert.Contains((Color.red, Scenes.Find("Player1").transform.position, 1.5f), Gizmos.drawn);
    }

    [Fact]
    public void J9_NothingIsPickedUpOutOfReachOrWithAThrownItemInReach()
    {
        ToStage(1);
        // With the items where the scene put them, fire picks nothing up.
        Scenes.Run(1, "Fire_Player1");
        Assert.Equal(ItemState.Drop, Item("Item1").GetState());
        Place("Item1", -3.2f);
        Place("Item2", -2.8f);
        // Item1 now sits where J9 picks an item up, but Item2 in reach is set to beThrown. After
        // the release step, fire still leaves Item1 in Drop.
        Item("Item2").SetState(ItemState.beThrown);
        Scenes.Run(1);
        Scenes.Run(1, "Fire_Player1");
        Assert.Equal(ItemState.Drop, Item("Item1").GetState());
    }

    [Fact]
    public void J10_ThrowLaunchesTheHeldItemAlongForwardThenItDrops()
    {
        ToStage(1);
        // -3.2 is the spot from which the pickup test takes an item.
        Place("Item1", -3.2f);
        PickUpAndThrow();
        var item = Item("Item1");
        Assert.Null(item.transform.parent);
        Assert.Equal(ItemState.beThrown, item.GetState());
        Assert.Equal(PlayerList.Player1, item.GetControllPlayer());
        Assert.True(Scenes.Find("Player1").GetComponent<AudioSource>().isPlaying);
        Near(new Vector3(1, 0, 0), item.transform.forward);
        // After the throw the item is at height 1, 0.4 × 0.98 along +x from -3. The next step adds
        // 0.4 × 0.96, so each step is 0.02 × 0.4 shorter than the one before. After 60 more steps
        // the item is back in Drop.
        Near(new Vector3(-3 + 0.4f * 0.98f, 1, 0), item.transform.position);
        Scenes.Run(1);
        Near(new Vector3(-3 + 0.4f * (0.98f + 0.96f), 1, 0), item.transform.position);
        Scenes.Run(60);
        Assert.Equal(ItemState.Drop, item.GetState());
    }

    [Fact]
    public void J11_J12_FlightBouncesOffAWallAndPassesTheThrower()
    {
        ToStage(1);
        // After 20 steps the item faces -x, meaning it turned back, and is past x 4 on the
        // thrower's side, yet the thrower still has 3 lives.
        Place("Player1", 4.5f, 2);
        Place("Item1", 5.2f, 2);
        PickUpAndThrow();
        Scenes.Run(20);
        var item = Item("Item1");
        Near(new Vector3(-1, 0, 0), item.transform.forward);
        Assert.True(item.transform.position.x < 4);
        Assert.Equal(3, Info("Player1").GetLifePoint());
    }

    [Fact]
    public void J12_AThrownItemHitsAnotherPlayer()
    {
        ToStage(1, 2);
        Place("Item1", -3.2f);
        PickUpAndThrow();
        // Player 2 stands where the stage placed it and loses one of its 3 lives within 30 steps
        // of the throw.
        Scenes.Run(30);
        Assert.Equal(2, Info("Player2").GetLifePoint());
    }

    [Fact]
    public void J13_DamageTakesALifeAndAHeartAndBlinks()
    {
        ToStage(1, 2);
        var player = Scenes.Find("Player2");
        var mesh = player.GetComponent<SkinnedMeshRenderer>();
        var hp = Scenes.Find("Player2LP").GetComponent<PlayerHp>();
        // ReceiveDamage is called directly, so no item is involved.
        player.GetComponent<Damage>().ReceiveDamage();
        Scenes.Run(1);
        Assert.Equal(2, Info("Player2").GetLifePoint());
        Assert.True(InState(player, "Hit"));
        Assert.Equal(new[] { true, true, false }, hp.hearts.Select(h => (bool)h));
        // The mesh is hidden right after the hit and shown again 10 steps later.
        Assert.False(mesh.enabled);
        Scenes.Run(10);
        Assert.True(mesh.enabled);
        // Setting flag and running one step removes another heart without a new ReceiveDamage.
        hp.flag = true;
        Scenes.Run(1);
        Assert.Equal(new[] { true, false, false }, hp.hearts.Select(h => (bool)h));
    }

    [Fact]
    public void J13_HitsWithinThreeSecondsAreIgnoredAndTheThirdTakesThePlayerOut()
    {
        ToStage(1, 2);
        var player = Scenes.Find("Player2");
        var damage = player.GetComponent<Damage>();
        damage.ReceiveDamage();
        // At 140 steps the hit is still ignored and 2 lives remain. At 160 steps in all the next
        // hit lands, leaving 1. After 160 more steps the last hit sets isDead and deactivates the
        // player.
        Scenes.Run(140);
        damage.ReceiveDamage();
        Assert.Equal(2, Info("Player2").GetLifePoint());
        Scenes.Run(20);
        damage.ReceiveDamage();
        Assert.Equal(1, Info("Player2").GetLifePoint());
        Scenes.Run(160);
        damage.ReceiveDamage();
        Assert.True(Info("Player2").isDead);
        Assert.False(player.activeSelf);
    }

    [Fact]
    public void J14_LastPlayerStandingGetsVictoryAndLoopingMusicThenSpaceGoesToTitle()
    {
        ToStage(1, 2);
        Assert.False(Scenes.Find("Victory").activeSelf);
        // Player 1 is now the only one alive, so one step later Victory shows and both
        // GameResultManager audio sources play.
        Info("Player2").isDead = true;
        Scenes.Run(1);
        var tracks = Scenes.Find("GameResultManager").GetComponents<AudioSource>();
        Assert.True(Scenes.Find("Victory").activeSelf);
        Assert.True(tracks[0].isPlaying && tracks[1].isPlaying);
        // After 150 steps the first source has stopped, and 60 steps later both play again. Space
        // then returns to title.
        Scenes.Run(150);
        Assert.False(tracks[0].isPlaying);
        Scenes.Run(60);
        Assert.True(tracks[0].isPlaying && tracks[1].isPlaying);
        Scenes.Run(1, "Space");
        Assert.Equal("title", SceneManager.GetActiveScene().name);
    }
}
