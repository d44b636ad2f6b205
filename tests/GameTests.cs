/*
 * Plays the game through Program.Command as a console user would and checks the results by looking
 * objects up by name or tag in the running scene. Play saves a level, restarts the program and
 * opens the main scene; most tests then place units with a button click followed by a tap, let
 * frames pass with wait, and read labels, positions and counts. Engine state and PlayerPrefs are
 * static and outlive each test, so each test sets the values it needs before starting, and the
 * tests run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scripts through the start's scenes and commands, and reads what the scene shows. The bag
/// stands at the field's middle; the camera looks down on (0, 0), so a tap at (x, y) is the world point (x, z).
/// </summary>
public class GameTests
{
    static string Do(string command) => Program.Command(command);

    static void Play(int level)
    {
        PlayerPrefs.SetInt("LEVEL", level);
        Program.Start();
        OpenMain();
    }

    static void OpenMain()
    {
        Do("click MainMenu.StartMain");
        // Six frames, while the engine raises an async load's progress by 0.25 each frame and
        // swaps scenes at 1, leave the main scene loaded with frames for its scripts to run.
        Do("wait 0.3");
    }

    /// <summary>
    /// Captures everything written to Console.Out while act runs, such as ad lines and "sound:"
    /// lines, then restores the console.
    /// </summary>
    static string Printed(System.Action act)
    {
        var screen = System.Console.Out;
        var printed = new StringWriter();
        System.Console.SetOut(printed);
        act();
        System.Console.SetOut(screen);
        return printed.ToString();
    }

    /// <summary>
    /// Find sees active objects only, so reading an inactive or absent label throws.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// True only for an active, undestroyed object whose canvas is enabled.
    /// </summary>
    static bool Shows(string name) => GameObject.Find(name) && GameObject.Find(name).GetComponent<Canvas>().enabled;
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static Vector3 At(string tag) => GameObject.FindGameObjectWithTag(tag).transform.position;
    static int Ads(string printed) => printed.Split('\n').Count(l => l.EndsWith("interstitial shown"));

    /// <summary>
    /// Copies bullet prefab kind 0 to 3 into the scene at (x, 1, z), named as in "Bullet_1(Clone)",
    /// without waiting for the spawner.
    /// </summary>
    static GameObject Shoot(int kind, float x, float z) =>
        (GameObject)Object.Instantiate(GameObject.FindGameObjectWithTag("bulletSpawner").GetComponent<BulletSpawner>().bullet[kind], new Vector3(x, 1, z), Quaternion.identity);

    [Fact]
    public void MenuShowsSavedLevelAndLoadsMainBehindLoadingText()
    {
        PlayerPrefs.SetInt("LEVEL", 3);
        Program.Start();
        Assert.Equal("LEVEL 3", Text("LevelValueMenu"));
        Do("click MainMenu.StartMain");
        Assert.False(Shows("Menu"));
        Assert.True(Shows("LoadingCanvas"));
        Do("wait 0.05");
        Assert.Equal("Loading Bullets 25%...", Text("LoadingScreenText"));
        // The click's frame and the three waited frames are the four 0.25 steps an async load
        // needs to reach 1 and swap scenes.
        Do("wait 0.1");
        Assert.Equal("main", Engine.SceneName);
    }

    [Theory]
    [InlineData(4, 0, "Wall_1")]
    [InlineData(5, 89, "Wall_2")]
    [InlineData(9, 178, "Wall_3")]
    public void SavedLevelPicksTerrainAndWall(int level, float cameraX, string wall)
    {
        // Levels 4, 5 and 9 sit on either side of the change from terrain 0 to 89 and at the start
        // of 178.
        Play(level);
        Assert.Equal("Level " + level, Text("LevelValue"));
        Assert.Equal(new Vector3(cameraX, 50, 0), Camera.main.transform.position);
        // Objects includes inactive objects, and the wall prefabs are out of the scene, so exactly
        // one wall copy may exist.
        Assert.Single(Engine.Objects, g => g.name.StartsWith("Wall_"));
        Assert.NotNull(GameObject.Find(wall + "(Clone)"));
    }

    [Theory]
    [InlineData(1, null)]
    [InlineData(2, "Block_1")]
    [InlineData(5, null)]
    [InlineData(6, "Block_4")]
    [InlineData(9, null)]
    [InlineData(10, "Block_7")]
    public void LevelBuildsItsBlockedSpot(int level, string block)
    {
        // Of these levels only 2, 6 and 10 expect a block, one from each terrain's group in Field.
        Play(level);
        Assert.Equal(block == null ? 0 : 1, Tagged("block").Length);
        if (block != null)
            Assert.NotNull(GameObject.Find(block + "(Clone)"));
    }

    [Fact]
    public void WavesSpawnFromTenthSecondAndClearingThemEndsLevel()
    {
        Play(1);
        Do("click SecurityMenu.spawnDog");
        Do("tap 12 10");
        Do("click SecurityMenu.spawnDog");
        Do("tap 5 -5");
        // No bullet is expected before about 10 s of play; 190 frames come on top of those already
        // run opening the scene and placing units.
        Do("wait 9.5");
        Assert.Empty(Tagged("bullet"));
        // Six more frames bring the first wave, three bullets, each still within 2 of a spawn
        // point.
        Do("wait 0.3");
        var points = new[] { "Spawn_1", "Spawn_2", "Spawn_3" }.Select(p => GameObject.Find(p).transform.position).ToArray();
        Assert.Equal(3, Tagged("bullet").Length);
        Assert.All(Tagged("bullet"), b => Assert.Contains(points, p => Vector3.Distance(p, b.transform.position) < 2));
        // 1400 frames later the level is expected to be over, back in the menu with level 2 saved
        // and shown.
        Do("wait 70");
        Assert.Equal("menu", Engine.SceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("LEVEL", 0));
        Assert.Equal("LEVEL 2", Text("LevelValueMenu"));
    }

    [Fact]
    public void BulletsChaseBagAndOneReachingItEndsGame()
    {
        // The units stand at x -150, far from the bag at (0, 1, 0) and from the spawn points.
        Play(2);
        foreach (var (button, z) in new[] { ("spawnDog", 0), ("spawnPolice", 10), ("spawnSG", 20) })
        {
            Do("click SecurityMenu." + button);
            Do("tap -150 " + z);
        }
        Do("wait 10");
        float before = Tagged("bullet").Min(b => Vector3.Distance(b.transform.position, At("bag")));
        Do("wait 1");
        Assert.True(Tagged("bullet").Min(b => Vector3.Distance(b.transform.position, At("bag"))) < before - 3);
        // Within ten more seconds a bullet is expected to reach the bag: the game-over sound
        // prints, the game-over canvas turns active, and bullets and units leave the scene.
        Assert.Contains("sound: GameOverSound", Printed(() => Do("wait 10")));
        Assert.True(GameObject.Find("GameOverCanvas").activeSelf);
        Assert.Empty(Tagged("bullet"));
        Assert.Empty(Tagged("dog").Concat(Tagged("police")).Concat(Tagged("security")));
        Do("click SecurityMenu.spawnSG");
        Do("tap -10 -10");
        Do("wait 20");
        Assert.Empty(Tagged("bullet"));
        Assert.Empty(Tagged("security"));
    }

    [Fact]
    public void SelectedUnitIsPlacedOnTappedGroundForItsCost()
    {
        Play(1);
        Do("click SecurityMenu.spawnPolice");
        // The camera looks down on (0, 0), so the tap maps straight to world (7, 1, -4).
        Do("tap 7 -4");
        Assert.Equal(new Vector3(7, 1, -4), At("police"));
        Do("wait 0.05");
        // Level 1 starts at 200 + 30 × 1 = 230 coins, so 150 means the police unit cost 80.
        Assert.Equal("150", Text("MoneyValue"));
    }

    [Fact]
    public void UnitChasesBulletInRangeDestroysItAndEarnsCoins()
    {
        Play(1);
        Do("click SecurityMenu.spawnSG");
        Do("tap 8 -12");
        // 220 frames let the first wave arrive; the unit at (8, -12) stands about 10.6 from
        // Spawn_1 at (0, -19) and must leave its post, destroy one bullet and earn coins above the
        // 170 left after its cost.
        Do("wait 11");
        Assert.NotEqual(new Vector3(8, 1, -12), At("security"));
        Assert.Equal(2, Tagged("bullet").Length);
        Assert.True(float.Parse(Text("MoneyValue")) > 170);
    }

    [Fact]
    public void CoinsStartAt200Plus30ALevel()
    {
        Play(3);
        Assert.Equal("260", Text("MoneyValue"));
    }

    [Fact]
    public void MenuRequestsAndShowsBannerThroughTheClient()
    {
        // Only the menu's build and first frame run here, and they must already load and show the
        // banner.
        string printed = Printed(Program.Start);
        Assert.Contains("BannerView: ad loaded", printed);
        Assert.Contains("ad ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX: banner SmartBanner shown at BottomLeft", printed);
        OpenMain();
        Do("click GameManager.ResetGame");
        Assert.Contains("ad ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX: banner destroyed", Printed(() => Do("wait 0.05")));
    }

    [Fact]
    public void InterstitialsFollowLossesAndLevelEnd()
    {
        // The SHOWFULLAD value starts at 0 here, whatever earlier tests saved.
        PlayerPrefs.SetInt("SHOWFULLAD", 0);
        Play(1);
        // Four losses in a row, each from 20 s with no unit, expect interstitials after the second
        // and third only; each reopening of the main scene prints the interstitial being
        // destroyed.
        foreach (int ads in new[] { 0, 1, 1, 0 })
        {
            Assert.Equal(ads, Ads(Printed(() => Do("wait 20"))));
            Do("click GameManager.ResetGame");
            Do("wait 0.05");
            Assert.Contains("ad YOUR_AD_UNIT_ID: interstitial destroyed", Printed(OpenMain));
        }
        // After the four rounds the saved value is 1, and NextLevel shows one interstitial at
        // once.
        Assert.Equal(1, PlayerPrefs.GetInt("SHOWFULLAD", 0));
        Assert.Equal(1, Ads(Printed(() => Do("click GameManager.NextLevel"))));
    }

    [Fact]
    public void PauseStopsTapsAndSpawningUntilResumed()
    {
        Play(1);
        // "true" reaches PauseGame as a bool through Convert.ChangeType in Program.Click.
        Do("click GameManager.PauseGame true");
        Do("click SecurityMenu.spawnDog");
        Do("tap 5 5");
        Do("wait 12");
        Assert.Empty(Tagged("dog"));
        Assert.Empty(Tagged("bullet"));
        Do("click GameManager.PauseGame false");
        // The dog chosen while paused is still selected, so this tap alone places it.
        Do("tap 5 5");
        Assert.Single(Tagged("dog"));
        Do("wait 10");
        Assert.NotEmpty(Tagged("bullet"));
    }

    [Fact]
    public void ResetAfterLossBringsMenuBackAndKeepsLevel()
    {
        Play(2);
        Do("wait 20");
        Do("click GameManager.ResetGame");
        // One frame after the click the menu is expected to show the kept level.
        Do("wait 0.05");
        Assert.Equal("LEVEL 2", Text("LevelValueMenu"));
        OpenMain();
        Assert.Equal("Level 2", Text("LevelValue"));
    }

    [Theory]
    [InlineData(4)]
    [InlineData(5)]
    public void LevelSetsBulletKindsAndSpeed(int level)
    {
        Play(level);
        // Far joins the running main scene; pointing all 40 spawn slots at z -500 keeps every
        // bullet away from the bag for the 10 s, so the kinds can be counted.
        var far = new GameObject("Far");
        far.transform.position = new Vector3(0, 1, -500);
        GameObject.FindGameObjectWithTag("bulletSpawner").GetComponent<BulletSpawner>().bulletPos = Enumerable.Repeat(far, 40).ToArray();
        Do("wait 10");
        var kinds = Tagged("bullet").Select(b => b.name).Distinct().OrderBy(n => n);
        Assert.Equal(level < 5 ? new[] { "Bullet_1(Clone)", "Bullet_2(Clone)", "Bullet_3(Clone)" } : new[] { "Bullet_1(Clone)", "Bullet_2(Clone)", "Bullet_3(Clone)", "Bullet_4(Clone)" }, kinds);
        // Level 4 expects 1 + 1.5 + 4 + 0.5 = 7 on every bullet and level 5 expects 8.
        Assert.All(Tagged("bullet"), b => Assert.Equal(1 + 1.5f + level + 0.5f, b.GetComponent<NavMeshAgent>().speed));
    }

    [Fact]
    public void LevelElevenIsNotSaved()
    {
        Play(10);
        Do("click GameManager.NextLevel");
        Do("wait 0.05");
        // Level 10 stays saved after NextLevel, so the menu still shows it.
        Assert.Equal("LEVEL 10", Text("LevelValueMenu"));
    }

    [Theory]
    [InlineData("spawnDog", "dog", 50)]
    [InlineData("spawnPolice", "police", 25)]
    [InlineData("spawnSG", "security", 15)]
    public void UnitStaysAtPostUntilBulletIsInRange(string button, string tag, float range)
    {
        Play(1);
        Do("click SecurityMenu." + button);
        Do("tap -30 -15");
        // This bullet is range + 1 from the unit at x -30, for the dog 51 at x -81, so the unit
        // must hold its post.
        Shoot(0, -31 - range, -15);
        Do("wait 0.05");
        Assert.Equal(new Vector3(-30, 1, -15), At(tag));
        // This one is range - 1 away, 49 for the dog, and after one frame the unit must have
        // stepped toward it, to smaller x.
        Shoot(0, -29 - range, -15);
        Do("wait 0.05");
        Assert.True(At(tag).x < -30);
    }

    [Fact]
    public void DuterteChasesBulletNearestBagAtAnyRange()
    {
        Play(1);
        Do("click SecurityMenu.spawnDuterte");
        Do("tap -30 -15");
        // The first bullet is 3 from the unit but about 36 from the bag at (0, 1, 0); the second
        // is about 22 from the bag, so the unit must head toward larger x.
        Shoot(0, -33, -15);
        Shoot(0, 20, 10);
        Do("wait 0.1");
        Assert.True(At("duterte").x > -30);
    }

    [Fact]
    public void UnitPassesOverHiddenBulletFoundFirst()
    {
        Play(1);
        // Hero[1] is the dog prefab; the tap's copy carries the hidden name set here.
        GameObject.FindGameObjectWithTag("securityManager").GetComponent<SecurityMenu>().Hero[1].GetComponent<Hero>().nameHiddenBullet = "Bullet_1(Clone)";
        Do("click SecurityMenu.spawnDog");
        Do("tap -30 -15");
        Shoot(0, -33, -15);
        // The hidden bullet is 3 away; this Bullet_2 copy, 35 away along z and within the dog's
        // 50, must draw the dog toward larger z.
        Shoot(1, -30, 20);
        Do("wait 0.05");
        Assert.True(At("dog").z > -15);
    }

    [Theory]
    [InlineData(0, false, 2)]
    [InlineData(1, false, 5)]
    [InlineData(2, false, 10)]
    [InlineData(3, false, 15)]
    [InlineData(0, true, 0)]
    public void DestroyedBulletPaysByNameAndHiddenBulletPaysNothing(int kind, bool hidden, int payout)
    {
        Play(1);
        if (hidden)
            GameObject.FindGameObjectWithTag("securityManager").GetComponent<SecurityMenu>().Hero[3].GetComponent<Hero>().nameHiddenBullet = "Bullet_1(Clone)";
        Do("click SecurityMenu.spawnSG");
        Do("tap -30 -15");
        var bullet = Shoot(kind, -32, -15);
        Do("wait 0.3");
        // 230 coins on level 1 less the unit's 60 leave 170, plus 2, 5, 10 or 15 by bullet kind.
        Assert.Equal((170 + payout).ToString(), Text("MoneyValue"));
        // A destroyed object converts to false, so a hidden bullet must still exist and a paid one
        // be gone.
        Assert.Equal(hidden, (bool)bullet);
    }

    [Fact]
    public void TapWithoutSelectionOrCoinsPlacesNothingAndWarningClears()
    {
        Play(1);
        Do("tap 5 5");
        Assert.Empty(Tagged("dog").Concat(Tagged("duterte")));
        Do("click SecurityMenu.spawnDuterte");
        Do("tap 20 -10");
        Do("click SecurityMenu.spawnDog");
        // After the first unit the coins left cannot pay for a dog, so this tap is refused with a
        // warning.
        Do("tap 22 -10");
        Assert.Empty(Tagged("dog"));
        Assert.Equal("Not enough Coin", Text("WarningInfo"));
        Assert.True(Shows("InfoUser"));
        // The warning must outlast 38 frames and be gone within 4 more.
        Do("wait 1.9");
        Assert.Equal("Not enough Coin", Text("WarningInfo"));
        Do("wait 0.2");
        Assert.Equal("", Text("WarningInfo"));
        Assert.False(Shows("InfoUser"));
    }

    [Fact]
    public void OnlyDuterteMayBePlacedOnBlock()
    {
        Play(2);
        Do("click SecurityMenu.spawnDog");
        // Block_1 stands at (12, 1, 10) with size 4 on level 2, so the dog is refused here.
        Do("tap 12 10");
        Assert.Empty(Tagged("dog"));
        Assert.Equal("Dog can't be Assigned", Text("WarningInfo"));
        Do("click SecurityMenu.spawnDuterte");
        Do("tap 12 10");
        Assert.Equal(new Vector3(12, 1, 10), At("duterte"));
    }
}
