/*
 * Checks combat rules by driving a freshly built scene and reading its state back. Scene creates
 * four pools (Effects, Attacks, SpecialActions and Tiles), a one-wave LevelData made from the
 * given spawns, the managers and the pods, then SpawnManager and CombatManager last, and steps the
 * host once; every test calls it first. Tests then act through manager calls, direct TakeHit and
 * SetStatusEffect calls and Host.Run. They read results through Live, Tiles, LiveNamed and Health,
 * which see only active objects in the scene. The asserted numbers are worked out from the fixed
 * values in Stats, the pods' stats and Hit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Combat (C1-C7) in a Game scene built as the host builds it: pools of prefabs, managers, three war pods.
public class CombatTests : SceneTest
{
    /// <summary>
    /// Scene fills these with the three war pods, each at 100 hp, so the team's Health reads 300
    /// before any hit.
    /// </summary>
    readonly WarPod[] pods = new WarPod[3];
    /// <summary>
    /// Created in Scene before CharacterSuperManager is built, because the list is handed to it; C2
    /// expects superButtons[1] to follow the state of pods[1].
    /// </summary>
    readonly List<Button> superButtons = new List<Button>();
    LevelData level;
    int stars;  // the level's saved stars: its difficulty
    /// <summary>
    /// Kept so that C6 can tell the two SpecialBlock units apart by the prefab their specialAction
    /// points at.
    /// </summary>
    GameObject specialsShifty, specialsEnergy;

    /// <summary>
    /// xUnit makes a new instance for every test, so each test reseeds Random with 7 and the game's
    /// UnityEngine.Random calls give the same values on every run.
    /// </summary>
    public CombatTests() { UnityEngine.Random.InitState(7); }

    /// <summary>
    /// Only hp, power, defence and colour vary. The fixed two shots and superValue 30 give C3's
    /// shots and its super, and every unit and pod is Red by default, so the same-colour factor
    /// applies in C1 and C6.
    /// </summary>
    static Character Stats(int hp, int power = 15, int defense = 5, ColorType color = ColorType.Red) =>
        new Character { name = "Unit", hp = hp, power = power, defense = defense, colorType = color, shots = 2, superValue = 30, specialAttackTurn = 2, super = SuperAttack.BARRAGE };

    static void Fx<T>(SpawnPool pool, string name) where T : Component => pool.AddPrefab(Prefab<T>(name));

    /// <summary>
    /// Puts an action of type T on the prefab and sets its intent and pool name. It then applies
    /// sets as name and value pairs in order, wires the action and adds the prefab to the pool. An
    /// odd number of entries in sets throws IndexOutOfRangeException on the last name.
    /// </summary>
    static GameObject Action<T>(SpawnPool pool, string name, ActionIntent intent, params object[] sets) where T : CharacterAction
    {
        var p = Host.Prefab(name, typeof(T));
        var a = p.GetComponent<T>();
        Host.Set(a, "actionIntent", intent);
        Host.Set(a, "poolName", pool.poolName);
        for (int i = 0; i < sets.Length; i += 2) Host.Set(a, (string)sets[i], sets[i + 1]);
        Host.Wire(a);
        pool.AddPrefab(p);
        return p;
    }

    // a grid unit prefab of the Tiles pool, named as its SpawnType, with its stats a level
    static T Unit<T>(SpawnPool pool, string name, string tag, BlockType type, params object[] sets) where T : TileCharacter
    {
        var p = Host.Prefab(name);
        p.tag = tag;
        var c = p.AddComponent<T>();
        var stats = ScriptableObject.CreateInstance<CharacterStats>();
        // There are three stat levels; a unit spawned at level 2, as C5 does with one saved star,
        // gets 150 hp.
        stats.statList = new List<Character> { Stats(100), Stats(150), Stats(200) };
        var flasher = p.AddComponent<CharacterFlasher>();
        Host.Wire(flasher);
        var spawnPoint = new GameObject("spawnPoint");
        spawnPoint.transform.SetParent(p.transform);
        c.blockType = type;
        c.flasher = flasher;
        c.attackSpawnPoints = new List<Transform> { spawnPoint.transform };
        Host.Set(c, "root", p.transform);
        Host.Set(c, "characterStats", stats);
        // The extra name and value pairs are applied after root and characterStats and before
        // Wire.
        for (int i = 0; i < sets.Length; i += 2) Host.Set(c, (string)sets[i], sets[i + 1]);
        Host.Wire(c);
        pool.AddPrefab(p);
        return c;
    }

    void Scene(GamePlayType mode, params (SpawnType spawn, int quantity)[] wave)
    {
        var effects = PoolManager.Pools.Create("Effects");
        foreach (var n in new[] { "ImmuneText", "ResistText", "BurnBonus" })
            effects.AddPrefab(Host.Prefab(n));
        Fx<DamageRenderer>(effects, "DamageText");
        Fx<Explosion>(effects, "Explosion");
        Fx<StatusEffectRenderer>(effects, "StatusEffectRenderer");
        Fx<Shield>(effects, "Shield");
        Fx<EnemyHealthBar>(effects, "EnemyHealthBar");
        Fx<CoinRenderer>(effects, "CoinEffect");

        var attacks = PoolManager.Pools.Create("Attacks");
        // burnBonus 10 is the base of C1's burn term: floor(10 × 50%) = 5 against the enemy's 50%
        // burnResist.
        Action<CharacterAction>(attacks, "Shot", ActionIntent.ATTACK, "burnBonus", 10);
        // Kept so that the Shotty unit's attack field can point at this prefab's transform.
        var enemyShot = Action<CharacterAction>(attacks, "EnemyShot", ActionIntent.ATTACK);
        Action<CharacterAction>(attacks, "SplashOrb", ActionIntent.SPLASHDAMAGE);
        Action<CharacterAction>(attacks, "BARRAGE", ActionIntent.SUPERDAMAGE);

        var specials = PoolManager.Pools.Create("SpecialActions");
        specialsShifty = Action<ShiftyBlockAction>(specials, "ShiftyAction", ActionIntent.NONE);
        specialsEnergy = Action<FullEnergyBonus>(specials, "FullEnergy", ActionIntent.ENERGYBOOST);

        var tiles = PoolManager.Pools.Create("Tiles");
        Unit<Enemy>(tiles, "Shotty", "Enemy", BlockType.ENEMY, "attack", enemyShot.transform);
        Unit<Block>(tiles, "RedBlock", "Block", BlockType.BLOCK);
        Unit<SpecialBlock>(tiles, "ShiftyBlock", "Block", BlockType.BLOCK, "specialAction", specialsShifty);
        Unit<SpecialBlock>(tiles, "EnergyBlock", "Block", BlockType.BLOCK, "specialAction", specialsEnergy);
        // A barrier hooked to the horcruxes; in C6 it loses only 1 hp a hit while any horcrux is
        // left.
        Unit<Enemy>(tiles, "MenacingMoai", "Enemy", BlockType.BARRIER, "hookToHorcrux", true);
        // The director is made a child of the horcrux prefab and is also set on it; C6 expects its
        // target to be the barrier's center.
        var director = Host.Prefab("Director", typeof(ParticleDirector)).GetComponent<ParticleDirector>();
        var horcrux = Unit<HorcruxBlock>(tiles, "HorcruxBlock", "Enemy", BlockType.ENEMY);
        director.transform.SetParent(horcrux.transform);
        Host.Set(horcrux, "particleDirector", director);
        Unit<PlasmaEaterEnemy>(tiles, "Nomnite", "Enemy", BlockType.ENEMY);
        var prism = Unit<PrismBlock>(tiles, "PrismBlock", "Block", BlockType.BLOCK);
        // Four shape parts, each given a PolygonCollider2D; C6 expects exactly one part and one
        // collider to be enabled once the prism is in play.
        prism.prismType = Parts(prism, "shape", 4);
        prism.prismColliderType = prism.prismType.Select(g => g.AddComponent<PolygonCollider2D>()).ToArray();

        level = ScriptableObject.CreateInstance<LevelData>();
        level.name = "C1L1";
        level.gamePlayType = mode;
        level.spawnDatas = wave.Select(w => new SpawnData { wave = 1, spawn = w.spawn, quantity = w.quantity, easyLevel = 1, mediumLevel = 2, hardLevel = 3 }).ToList();

        Build(typeof(PlayerActionTracker), typeof(TechDataManager), typeof(AbilityManager), typeof(DominationEventManager),
            typeof(RippleEffect), typeof(HorcruxManager), typeof(PlayerController));
        for (int i = 0; i < 3; i++) superButtons.Add(new GameObject("Super" + i).AddComponent<Button>());
        Build<CharacterSuperManager>("CharacterSuperManager", c => Host.Set(c, "superButtons", superButtons));
        Build(typeof(SuperAnnouncementManager), typeof(Targeter), typeof(Dominance.DominanceShop), typeof(Dominance.DominanceManager),
            typeof(TotalDamageManager), typeof(HealthMeterManager));
        for (int i = 0; i < 3; i++)
        {
            var go = new GameObject("Pod" + i) { tag = "Player" };
            go.transform.position = new Vector3(i, -5, 0);
            // The flasher is made before Build so that the init callback can hand it to the pod.
            var flasher = go.AddComponent<CharacterFlasher>();
            Host.Wire(flasher);
            pods[i] = Build<WarPod>("Pod" + i, p => { p.blockType = BlockType.WARPOD; p.flasher = flasher; });
            pods[i].gameObject.tag = "Player";
            Host.Set(pods[i], "root", pods[i].transform);
            // Power 20 and defence 5 at level 1 are the numbers C1 works from; three pods of 100
            // hp make the 300 that C3's team health starts at.
            pods[i].InitializeStats(Stats(100, 20, 5), 1);
        }
        // Built after the pods exist, since it receives them as its team list.
        Build<BattleTeamManager>("BattleTeamManager", b => b.warPods = pods.Cast<CombatCharacter>().ToList());
        // stars is 0 unless a test sets it before calling Scene, as C5 does to spawn its block at
        // level 2.
        BuildPlayerData().SaveStars(stars, 0, 0);
        Build<SpawnManager>("SpawnManager", s => s.levelData = level);
        Build(typeof(CombatManager));
        Host.Step();
    }

    /// <summary>
    /// Goes through the stub's FindObjectsOfType, which skips destroyed objects and objects not
    /// active in the scene, so despawned pool copies drop out of the list.
    /// </summary>
    static List<T> Live<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().ToList();
    /// <summary>
    /// Counts the live transforms named as copies of that prefab, which is the prefab name with
    /// "(Clone)" appended.
    /// </summary>
    static int LiveNamed(string prefab) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)");
    /// <summary>
    /// Matches the exact type, so Tiles&lt;Enemy&gt; leaves out units of any type derived from
    /// Enemy, and Single() finds the one plain enemy.
    /// </summary>
    static List<T> Tiles<T>() where T : TileCharacter => Live<T>().Where(t => t.GetType() == typeof(T)).ToList();
    static int Health => HealthMeterManager.Instance.GetCurrentHealth();

    /// <summary>
    /// The colour is None by default, so these hits get no colour factor; states lists the effects
    /// the hit applies.
    /// </summary>
    static HitData Hit(int value, ActionIntent intent = ActionIntent.ATTACK, ColorType color = ColorType.None, params StatusEffect[] states) =>
        new HitData { hitValue = value, actionIntent = intent, colorType = color, applyStates = states.ToList(), scalableDamage = true };

    [Fact]
    public void C1_APodsShotResolvesColourDefenceAndBurnThenKills()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1));
        var enemy = Tiles<Enemy>().Single();
        // Half of the burn bonus is resisted, which gives the + 5 in the sum below.
        enemy.combatData.burnResist = 50f;
        Targeter.Instance.SetTarget(enemy);

        // Spawned at the first pod and started with that pod as the attacker; 0.6 s of frames lets
        // the shot reach its target.
        var shot = PoolManager.Pools["Attacks"].Spawn("Shot", pods[0].transform.position, Quaternion.identity);
        shot.GetComponent<CharacterAction>().InitializeAction(pods[0]);
        Host.Run(0.6f);

        // ceil(20 * 1.3) = 26 for the same colour, - 5 defence, + floor(10 * 50%) burn = 26
        Assert.Equal(74, enemy.GetHP());
        Assert.Equal("-26", Live<DamageRenderer>().Single().GetComponentInChildren<Text>().text);
        Assert.Equal(1, LiveNamed("BurnBonus"));
        Assert.Equal(26, CombatManager.Instance.score);
        Assert.False(shot.gameObject.activeSelf);

        // 500 is far over the 74 hp left, so this hit kills.
        enemy.TakeHit(Hit(500));
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(1, LiveNamed("Explosion"));
        Assert.Empty(Live<EnemyHealthBar>());
        Assert.Contains(PlayerAction.OnEnemyDestroyed, actions);
        // It was the only enemy, so its death also clears all enemies.
        Assert.Contains(PlayerAction.OnAllEnemiesCleared, actions);
    }

    [Fact]
    public void C2_DecayAndHackTickAtTheirOwnersTurnEnds()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1));
        var enemy = Tiles<Enemy>().Single();

        // The true argument is what lets the effect land in Rules_ImmuneAndResistedEffects against
        // 99.999% decay resist, where the call without it does not.
        enemy.SetStatusEffect(StatusEffect.DECAY, true);
        var renderer = Live<StatusEffectRenderer>().Single();
        Assert.Equal("DECAY", renderer.GetComponentInChildren<Text>().text);
        // The hacked pod's super button stays non-interactable until the effect ends.
        pods[1].SetStatusEffect(StatusEffect.HACK, true);
        Assert.False(superButtons[1].interactable);

        // three rounds: the pods' effects tick as the player's turn ends, the enemy's after its shots
        for (int i = 0; i < 3; i++) { CombatManager.Instance.EndTurn(); Host.Run(2f); }
        // 20% of the hp each tick: 100 -> 80 -> 64 -> 52, then the effect ends
        Assert.Equal(52, enemy.GetHP());
        Assert.False(enemy.HasStatusEffect(StatusEffect.DECAY));
        Assert.False(renderer.gameObject.activeSelf);
        Assert.True(superButtons[1].interactable);
    }

    [Fact]
    public void C3_AnEnemyShootsOnItsTurnAndSupersOnItsSuperTurn()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1));
        var enemy = Tiles<Enemy>().Single();
        int ends = 0;
        CombatManager.EndTurnHandler count = () => ends++;
        // OnEndTurn is a static event, so the counter is removed in finally to keep it out of
        // later tests even when an assert fails.
        CombatManager.OnEndTurn += count;
        try
        {
            CombatManager.Instance.EndTurn();
            // This reads 1 while the enemies take their turn and goes back to 0 when that turn is
            // over.
            Assert.Equal(1, CombatManager.Instance.GetCurrentEnemyTurn());
            // Steps one frame at a time, at most 20 times, until the first shot lands and the
            // team's health leaves 300.
            for (int i = 0; i < 20 && Health == 300; i++) Host.Step();
            // the first of two shots (15 - 5 defence) landed; the turn waits for the second
            Assert.Equal(290, Health);
            Assert.Equal(1, CombatManager.Instance.GetCurrentEnemyTurn());
            Host.Run(0.5f);
            Assert.Equal(280, Health);
            Assert.Equal(0, CombatManager.Instance.GetCurrentEnemyTurn());
            Assert.Equal(1, ends);
            Assert.Equal(2, enemy.turnCount);

            CombatManager.Instance.EndTurn();
            Assert.Equal("BARRAGE", Host.Find<SuperAnnouncementManager>().GetComponentInChildren<Text>().text);
            Host.Run(2f);
            // super value 30 - 5 defence
            Assert.Equal(255, Health);
            Assert.Equal(2, ends);
            Assert.Equal(0, CombatManager.Instance.GetCurrentEnemyTurn());
        }
        finally { CombatManager.OnEndTurn -= count; }
    }

    [Fact]
    public void C4_EnergyIsMultipliedAndClampedAndTheShieldTakesHitsFirst()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1));
        PlayerController.Instance.energyMultiplier = 1.5f;
        // With the 1.5 multiplier, 40 gives 60; the next 80 would give 120, which is clamped to
        // 100.
        pods[0].AddEnergy(40);
        Assert.Equal(60f, pods[0].combatData.energy);
        pods[0].AddEnergy(80);
        Assert.Equal(100f, pods[0].combatData.energy);
        // The drain of 20 takes 30 here (100 - 70), which is 20 × 1.5.
        pods[0].TakeHit(Hit(20, ActionIntent.ENERGYDRAIN));
        Assert.Equal(70f, pods[0].combatData.energy);
        pods[0].UseEnergy();
        Assert.Equal(0f, pods[0].combatData.energy);

        var enemy = Tiles<Enemy>().Single();
        enemy.TakeHit(Hit(30, ActionIntent.SHIELD, ColorType.None, StatusEffect.SHIELD));
        var shield = Live<Shield>().Single();
        Assert.Equal("30", shield.GetComponentInChildren<Text>().text);
        // 15 - 5 defence = 10, all taken by the shield: 30 - 10 = 20, and the hp stays at 100.
        enemy.TakeHit(Hit(15));
        Assert.Equal(100, enemy.GetHP());
        Assert.Equal("20", shield.GetComponentInChildren<Text>().text);
        // 35 - 5 = 30: the shield's 20 is used up, the other 10 reach the hp (100 - 10 = 90), and
        // the shield goes.
        enemy.TakeHit(Hit(35));
        Assert.Equal(90, enemy.GetHP());
        Assert.False(enemy.HasStatusEffect(StatusEffect.SHIELD));
        Assert.False(shield.gameObject.activeSelf);
    }

    [Fact]
    public void C5_ATileSpawnsAtItsLevelWithABarCountsTurnsAndTakesTaps()
    {
        stars = 1;
        Scene(GamePlayType.Random, (SpawnType.RedBlock, 1));
        var block = Live<Block>().Single();
        // Level 2 of the three stat levels, chosen by the one saved star.
        Assert.Equal(150, block.GetHP());
        Assert.Equal(2, block.GetCharacterLevel());
        var bar = Live<EnemyHealthBar>().Single();
        Assert.Equal("150", bar.healthText.text);
        // The bar stays hidden at alpha 0 until SpawnedIn is called.
        Assert.Equal(0f, bar.canvasGroup.alpha);
        block.SpawnedIn();
        Assert.Equal(1f, bar.canvasGroup.alpha);

        Host.Run(1f);
        Assert.Equal(new Vector3(0, -0.45f, 0), bar.transform.position);
        // 35 - 5 defence = 30, so 150 - 30 = 120, and the meter shows 120 / 150 = 0.8.
        block.TakeHit(Hit(35));
        Assert.Equal("120", bar.healthText.text);
        Assert.Equal(0.8f, bar.healthMeter.fillAmount, 3);

        int counted = 0;
        block.onTurnCount.AddListener(() => counted++);
        CombatManager.Instance.EndTurn();
        Assert.Equal(2, block.turnCount);
        Assert.Equal(1, counted);

        // OnMouseUpAsButton is not public, so the test sends the tap through reflection.
        var tap = typeof(TileCharacter).GetMethod("OnMouseUpAsButton", BindingFlags.NonPublic | BindingFlags.Instance);
        Dominance.DominanceShop.Instance.isActive = true;
        tap.Invoke(block, null);
        Assert.Null(Targeter.Instance.target);
        Dominance.DominanceShop.Instance.isActive = false;
        tap.Invoke(block, null);
        Assert.Same(block, Targeter.Instance.target);
        Assert.Contains(PlayerAction.OnTargetEnemy, actions);
    }

    [Fact]
    public void C6_ADestroyedBlockSendsSplashOrbsUnlessNoPlasma()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1), (SpawnType.RedBlock, 3));
        var enemy = Tiles<Enemy>().Single();
        var blocks = Tiles<Block>();

        // a tapped block: its own orb goes for a live enemy
        Targeter.Instance.SetTarget(blocks[0]);
        blocks[0].TakeHit(Hit(500));
        Assert.Contains(PlayerAction.OnBlockDestroyed, actions);
        Assert.Equal(1, LiveNamed("SplashOrb"));
        Host.Run(0.6f);
        // plasma tech 10, ceil(* 1.3) for the same colour, - 5 defence
        Assert.Equal(92, enemy.GetHP());

        TechDataManager.Instance.LevelUpAndSaveData(TechType.PLASMA, 1);
        var tiers = TechDataManager.Instance.GetTiers(TechType.PLASMA);
        // A copy of the tier is changed and then stored back, which is needed for the list to
        // change when the tier is a value type.
        var star = tiers[1]; star.abilityValue = 101; tiers[1] = star;
        blocks[1].TakeHit(Hit(500));
        Assert.Equal(2, LiveNamed("SplashOrb"));
        Host.Run(0.6f);

        // In Domination Endless with the NoPlasma rule, a destroyed block sends no orbs at all.
        level.gamePlayType = GamePlayType.DominationEndless;
        DominationEventManager.Instance.eventData.dominationRule = Dominance.DominationRule.NoPlasma;
        blocks[2].TakeHit(Hit(500));
        Assert.Equal(0, LiveNamed("SplashOrb"));
    }

    [Fact]
    public void C6_HostileExplosionAndABlockDestroyedByAnEnemyHurtTheTeam()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1), (SpawnType.RedBlock, 2));
        var blocks = Tiles<Block>();
        blocks[0].HostileExplosion();
        Assert.Equal(200, Health);
        Assert.False(blocks[0].gameObject.activeSelf);

        blocks[1].DestroyByEnemy(Tiles<Enemy>().Single());
        Host.Run(0.6f);
        // the enemy's orb: a third of its super value 30, - 5 defence
        Assert.Equal(195, Health);
    }

    [Fact]
    public void C6_SpecialBlocksPayShiftyCoinsAndFillTheWarPods()
    {
        Scene(GamePlayType.Random, (SpawnType.ShiftyBlock, 1), (SpawnType.EnergyBlock, 1), (SpawnType.PrismBlock, 1));
        var specials = Live<SpecialBlock>();
        specials.Single(b => b.specialAction == specialsShifty).TakeHit(Hit(500));
        int coins = Dominance.DominanceManager.Instance.shiftyCoins;
        // The coins fall between minShiftyCoinsAmount and one less than
        // maxShiftyBlockRewardAmount, and the coin effect shows the same amount with a plus sign.
        Assert.InRange(coins, GameSettings.minShiftyCoinsAmount, GameSettings.maxShiftyBlockRewardAmount - 1);
        Assert.Equal("+" + coins, Live<CoinRenderer>().Single().GetComponentInChildren<Text>().text);
        Assert.Contains(PlayerAction.OnHealthBlockDestroyed, actions);

        specials.Single(b => b.specialAction == specialsEnergy).TakeHit(Hit(500));
        // The energy block fills every pod to the 100 cap, and its bonus action is gone from the
        // scene afterwards.
        Assert.All(pods, p => Assert.Equal(100f, p.combatData.energy));
        Assert.Empty(Live<FullEnergyBonus>());

        var prism = Live<PrismBlock>().Single();
        // Only one of the prism's four shapes, and one collider, are left enabled.
        Assert.Equal(1, prism.prismType.Count(g => g.activeSelf));
        Assert.Equal(1, prism.prismColliderType.Count(c => c.enabled));
    }

    [Fact]
    public void C6_HorcruxesGuardTheBarrierAndThePlasmaEaterEatsOrbs()
    {
        Scene(GamePlayType.Random, (SpawnType.MenacingMoai, 1), (SpawnType.HorcruxBlock, 2), (SpawnType.Nomnite, 1), (SpawnType.RedBlock, 1));
        var barrier = Tiles<Enemy>().Single();
        var horcruxes = Tiles<HorcruxBlock>();
        // The director on the horcrux aims at the barrier's center.
        Assert.Same(barrier.center, Host.Find<ParticleDirector>().target);

        // A 50 hit takes only 1 hp from the barrier while horcruxes are left, and this still holds
        // after one of the two has been destroyed.
        barrier.TakeHit(Hit(50));
        Assert.Equal(99, barrier.GetHP());
        horcruxes[0].TakeHit(Hit(500));
        barrier.TakeHit(Hit(50));
        Assert.Equal(98, barrier.GetHP());
        // Down to 1 hp, the barrier dies on the next hit, and the horcrux still standing goes with
        // it.
        barrier.combatData.hp = 1;
        barrier.TakeHit(Hit(50));
        Assert.False(horcruxes[1].gameObject.activeSelf);
        Assert.False(HorcruxManager.Instance.HasHorcruxes);

        var eater = Tiles<PlasmaEaterEnemy>().Single();
        // This block's orb is drawn to the plasma eater, which plays its Special state and takes
        // no damage.
        Tiles<Block>().Single().TakeHit(Hit(500));
        Host.Run(0.6f);
        Assert.Contains(PlayerAction.OnPlasmaEaterAttract, actions);
        Assert.Equal("Special", eater.anim.currentState);
        Assert.Equal(100, eater.GetHP());
    }

    [Fact]
    public void C7_GridMoveBossVortexAndLevelStars()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1));
        var enemy = Tiles<Enemy>().Single();
        enemy.LerpToPosition(new Vector3(4, 0, 0));
        Host.Run(0.3f);
        enemy.LerpToPosition(new Vector3(0, 2, 0));
        // the new move replaces the old one, so it is still under way after 0.4 s
        Host.Run(0.4f);
        Assert.NotEqual(new Vector3(0, 2, 0), enemy.transform.position);
        Host.Run(1f);
        // A further second is enough for the new move to finish exactly on its target.
        Assert.Equal(new Vector3(0, 2, 0), enemy.transform.position);

        var vortex = new GameObject("Vortex").AddComponent<Vortex>();
        var boss = Build<BossRenderer>("BossRenderer", b => b.vortex = vortex);
        boss.SetBoss(enemy.transform);
        Host.Step();
        // The vortex center is the boss's position as a Vector2, which is (0, 2) after the move.
        Assert.Equal(new Vector2(0, 2), vortex.center);
        Assert.Equal("BossSpawning", boss.anim.currentState);

        level.levelType = LevelType.Event;
        Assert.Equal(3, level.starsAchieved);
    }

    [Fact]
    public void Rules_DefenceFloorDominationCapAndFalloff()
    {
        Scene(GamePlayType.DominationEndless, (SpawnType.Shotty, 1));
        var enemy = Tiles<Enemy>().Single();
        // 8 attack against 5 defence raised to round(7.5) = 8 does the floor of 1
        enemy.SetStatusEffect(StatusEffect.DEFENSE_UP, true);
        enemy.TakeHit(Hit(8));
        Assert.Equal(99, enemy.GetHP());
        enemy.RemoveStatusEffect(StatusEffect.DEFENSE_UP);

        enemy.combatData.hp = 2000;
        // 900 - 5 = 895, but in Domination Endless only 500 is taken (2000 - 1500), and the damage
        // text plays MAXED.
        enemy.TakeHit(Hit(900));
        Assert.Equal(1500, enemy.GetHP());
        Assert.Contains(Live<DamageRenderer>(), d => d.GetComponentInChildren<Animator>().currentState == "MAXED");

        // 40 a hit (45 - 5); hit 12 does half; the round's end resets the count
        ClearScaling(enemy);
        for (int i = 0; i < 10; i++) enemy.TakeHit(Hit(45));
        Assert.Equal(1100, enemy.GetHP());
        enemy.TakeHit(Hit(45));
        Assert.Equal(1060, enemy.GetHP());
        // The twelfth hit does half, 20, so 1060 goes to 1040.
        enemy.TakeHit(Hit(45));
        Assert.Equal(1040, enemy.GetHP());
        ClearScaling(enemy);
        enemy.TakeHit(Hit(45));
        Assert.Equal(1000, enemy.GetHP());
    }

    static void ClearScaling(TileCharacter t) =>
        typeof(TileCharacter).GetMethod("ClearDamageScaling", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(t, null);

    [Fact]
    public void Rules_ImmuneAndResistedEffects()
    {
        Scene(GamePlayType.Random, (SpawnType.Shotty, 1));
        var enemy = Tiles<Enemy>().Single();
        enemy.combatData.stasisResist = 100f;
        // With 100 stasis resist the unit is immune: the effect is not applied and the immune text
        // spawns.
        enemy.SetStatusEffect(StatusEffect.STASIS, true);
        Assert.False(enemy.HasStatusEffect(StatusEffect.STASIS));
        Assert.Equal(1, LiveNamed("ImmuneText"));

        enemy.combatData.decayResist = 99.999f;
        // At 99.999 resist the plain call is resisted and the resist text spawns; with true, the
        // effect lands.
        enemy.SetStatusEffect(StatusEffect.DECAY);
        Assert.False(enemy.HasStatusEffect(StatusEffect.DECAY));
        Assert.Equal(1, LiveNamed("ResistText"));
        enemy.SetStatusEffect(StatusEffect.DECAY, true);
        Assert.True(enemy.HasStatusEffect(StatusEffect.DECAY));
    }
}
