using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Heroes: shooting on their own, firing on taps, active skills, critical and penetration chances
// and the weapons' damage rules, through HeroManager as the battle scene builds it.
public class HeroTests
{
    const HeroScriptData.Identifier Jason = HeroScriptData.Identifier.Jason, Amy = HeroScriptData.Identifier.Amy,
        Kurt = HeroScriptData.Identifier.Kurt, Ed = HeroScriptData.Identifier.Ed, Larry = HeroScriptData.Identifier.Larry;

    // A battle on a save whose guides are done (they pause the battle) and where these heroes are opened
    // besides Jason: the game started again on that save.
    static ScenePlayManager Battle(params HeroScriptData.Identifier[] opened)
    {
        TestWorld.Begin();
        TestWorld.EnterBattle();
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        for (TutorialIdentifier tutorial = TutorialIdentifier.GuideBattle; tutorial < TutorialIdentifier.Max; tutorial++)
            save.tutorial.Complete(tutorial, true);
        foreach (HeroScriptData.Identifier hero in opened)
            save.gnb_heroes.gnb_heroes_opened[(int)hero] = true;
        save.FileSave();
        TestWorld.Restart();
        return TestWorld.EnterBattle();
    }

    static HeroController Hero(ScenePlayManager play, HeroScriptData.Identifier identifier)
    {
        return play.HeroManager_Get().Hero(identifier);
    }

    static void Tap(Vector3 world)
    {
        Input.SimulateTouch(Camera.main.WorldToScreenPoint(world));
    }

    static HeroSkillEffectBoard Board { get { return BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance; } }

    [Fact]
    public void AnOpenedHeroShootsTheNearestZombieOnItsOwnUntilItDiesAndReloadsAfterItsBullets()
    {
        ScenePlayManager play = Battle(Amy);
        HeroController amy = Hero(play, Amy);
        WeaponNewController rifle = amy.weaponNew;
        double damage = rifle.GetDamageNormal();
        int bullets = amy.scriptData.definitionRecord.bulletAmount;
        Assert.Equal(bullets, rifle.remainingBulletCount);

        // No taps: her first shot goes to the nearest zombie she can attack, which is given three shots of health.
        ZombieController target = null;
        for (int frame = 0; frame < 600 && target == null; frame++)
        {
            ZombieController nearest = play.zombieManager.SortedZombieControllerList(amy.PositionInMainCamera()).FirstOrDefault(z => z.AttackPossible());
            EngineLoop.RunFrame();
            if (rifle.remainingBulletCount < bullets) target = nearest;
        }
        Assert.NotNull(target);
        target.health = 2.5 * damage;

        // A dead zombie's object goes back to the pool and may come back as a new zombie.
        var healths = new List<double> { target.health };
        bool died = false;
        int shots = 1, shotsBeforeReload = -1, reloadFrames = 0, bulletsAfterReload = -1, lastCount = rifle.remainingBulletCount;
        Assert.True(TestWorld.RunUntil(() =>
        {
            if (healths.Last() > 0 && target.health != healths.Last()) healths.Add(target.health);
            died = died || (healths.Last() == 0 && target.State_Get() == ZombieController.State.Dead);
            if (bulletsAfterReload < 0)
            {
                if (amy.State == HeroController._State.ReloadBullet)
                {
                    if (reloadFrames++ == 0) shotsBeforeReload = shots;
                }
                else if (reloadFrames > 0) bulletsAfterReload = rifle.remainingBulletCount;
                else if (rifle.remainingBulletCount < lastCount) shots++;
                lastCount = rifle.remainingBulletCount;
            }
            return died && bulletsAfterReload >= 0;
        }, 3000));

        Assert.Equal(new[] { 2.5 * damage, 1.5 * damage, 0.5 * damage, 0 }, healths.ToArray());
        Assert.Equal(bullets, shotsBeforeReload);
        Assert.InRange(reloadFrames / 60f, amy.scriptData.definitionRecord.reloadingTime - 0.05f, amy.scriptData.definitionRecord.reloadingTime + 0.05f);
        Assert.Equal(bullets, bulletsAfterReload);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ATapShowsTheTapEffectAndMakesTheHeroesFire()
    {
        ScenePlayManager play = Battle();
        HeroController jason = Hero(play, Jason);
        int bullets = jason.weaponNew.remainingBulletCount;
        Assert.True(TestWorld.RunUntil(() => play.zombieManager.ZombieList().Any(z => z.AttackPossible()), 600));
        EngineLoop.RunFrames(60);
        Assert.Equal(bullets, jason.weaponNew.remainingBulletCount);

        ZombieController zombie = play.zombieManager.ZombieList().First(z => z.AttackPossible());
        Dictionary<ZombieController, double> before = play.zombieManager.ZombieList().ToDictionary(z => z, z => z.health);
        Vector3 tap = zombie.zombieTransform.position;
        Tap(tap);
        EngineLoop.RunFrame();

        TapEffectController[] effects = UnityEngine.Object.FindObjectsOfType<TapEffectController>().Where(e => e.gameObject.activeInHierarchy).ToArray();
        TapEffectController ring = effects.Single(e => e.transform.Find("Ring").gameObject.activeSelf && !e.transform.Find("Fire").gameObject.activeSelf);
        Assert.True(((Vector2)tap - (Vector2)ring.tapTransform.position).magnitude < 0.01f);
        Assert.Single(effects, e => e.transform.Find("Fire").gameObject.activeSelf && !e.transform.Find("Ring").gameObject.activeSelf);

        Assert.True(TestWorld.RunUntil(() => before.Any(z => z.Key.health < z.Value), 120));
        Assert.Equal(bullets - 1, jason.weaponNew.remainingBulletCount);
        Assert.True(before.Sum(z => z.Value - z.Key.health) >= jason.weaponNew.GetDamageNormal());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void EachSkillIsUsedByTappingItsHeroAppliesItsEffectForItsPlayTimeThenCoolsDown()
    {
        ScenePlayManager play = Battle(Amy, Kurt, Ed, Larry);
        var skillTypes = new Dictionary<HeroScriptData.Identifier, HeroSkill.Type> {
            { Jason, HeroSkill.Type.AttackAutoTapping }, { Amy, HeroSkill.Type.IncreaseHeroAttackDamageMultiplier },
            { Kurt, HeroSkill.Type.IncreaseHeroCriticalChance }, { Ed, HeroSkill.Type.IncreaseHeroPenetrationChance },
            { Larry, HeroSkill.Type.GenerateEnzymesWhenTapping } };
        double amyDamage = Hero(play, Amy).weaponNew.GetDamageNormal();

        // One hero tapped at a time: only that hero's skill starts.
        var playTimes = new Dictionary<HeroScriptData.Identifier, float>();
        var used = new Dictionary<HeroScriptData.Identifier, float>();
        foreach (HeroScriptData.Identifier id in skillTypes.Keys)
        {
            HeroSkill skill = Hero(play, id).skill;
            Tap(Hero(play, id).PositionInMainCamera());
            EngineLoop.RunFrame();
            used[id] = Time.time;
            Assert.All(skillTypes.Keys, other => Assert.Equal(used.ContainsKey(other) ? HeroSkill.State.UsingSkill : HeroSkill.State.Ready, Hero(play, other).skill.state));
            playTimes[id] = HeroSkill.SkillPlayTime(id) * (id == Jason ? skill.EffectValue() : 1f);
            Assert.InRange(Board.RemainingTime(skillTypes[id]), playTimes[id] - 0.05f, playTimes[id]);
            Assert.Equal(id == Jason ? 0.1 : skill.EffectValue(), Board.GetValue(skillTypes[id]), 5);
        }
        Assert.Equal(amyDamage * 1.5, Hero(play, Amy).weaponNew.GetDamageNormal(), 5);
        int jasonBullets = Hero(play, Jason).weaponNew.remainingBulletCount;
        EngineLoop.RunFrames(30);
        Assert.True(Hero(play, Jason).weaponNew.remainingBulletCount < jasonBullets, "Jason's auto tapping does not fire");

        // Each effect leaves the board at the end of its play time, when the skill starts its cool time.
        var ended = new Dictionary<HeroScriptData.Identifier, float>();
        var coolingFrom = new Dictionary<HeroScriptData.Identifier, float>();
        Assert.True(TestWorld.RunUntil(() =>
        {
            foreach (HeroScriptData.Identifier id in skillTypes.Keys)
            {
                if (!ended.ContainsKey(id) && !Board.Exists(skillTypes[id])) ended[id] = Time.time;
                if (!coolingFrom.ContainsKey(id) && Hero(play, id).skill.state == HeroSkill.State.WaitingCoolTime) coolingFrom[id] = Time.time;
            }
            return ended.Count == skillTypes.Count && coolingFrom.Count == skillTypes.Count;
        }, 1500));
        foreach (HeroScriptData.Identifier id in skillTypes.Keys)
        {
            Assert.InRange(ended[id] - used[id], playTimes[id] - 0.05f, playTimes[id] + 0.05f);
            Assert.InRange(coolingFrom[id] - used[id], playTimes[id] - 0.05f, playTimes[id] + 0.05f);
            float cooled = Time.time - coolingFrom[id];
            Assert.InRange(BlSingleton<GameSaveDataManager>.Instance.hero.Data(id).skillRemainingCoolTime, HeroSkill.CoolTimeTotal(id) - cooled - 0.05f, HeroSkill.CoolTimeTotal(id) - cooled + 0.05f);
        }

        // The cool time counts down (here shortened as time away from the game does) and the skills are ready again.
        play.HeroManager_Get().ReduceAllHeroSkillCoolTime(skillTypes.Keys.Max(id => HeroSkill.CoolTimeTotal(id)));
        EngineLoop.RunFrame();
        Assert.All(skillTypes.Keys, id => Assert.Equal(HeroSkill.State.Ready, Hero(play, id).skill.state));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    static StatisticsDataBattleScene BattleStatistics { get { return BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics; } }

    // The first zombie that can be attacked (other than those already chosen), given health for many shots.
    static ZombieController Zombie(ScenePlayManager play, double health, params ZombieController[] chosen)
    {
        ZombieController zombie = null;
        Assert.True(TestWorld.RunUntil(() => (zombie = play.zombieManager.ZombieList().FirstOrDefault(z => !chosen.Contains(z) && z.AttackPossible())) != null, 900));
        zombie.health = health;
        return zombie;
    }

    // No more zombies come, and the others wait above the screen, so the shots can only meet the chosen ones.
    static void Alone(ScenePlayManager play, params ZombieController[] chosen)
    {
        play.zombieManager.EnableZombieSpawn(false);
        foreach (ZombieController other in play.zombieManager.ZombieList().Where(z => !chosen.Contains(z)))
            other.zombieTransform.position = new Vector3(other.zombieTransform.position.x, 5.5f, 0f);
    }

    [Fact]
    public void CriticalAndPenetrationChancesOnTheBoardComeThroughToTheDamage()
    {
        // A critical chance of 100% (Kurt's skill raises it on the board): Jason's tapped shot is a critical hit.
        ScenePlayManager play = Battle();
        HeroController jason = Hero(play, Jason);
        double normal = jason.weaponNew.GetDamageNormal();
        Board.Add(HeroSkill.Type.IncreaseHeroCriticalChance, 60f, 100.0);
        ZombieController zombie = Zombie(play, 100 * normal);
        Alone(play, zombie);
        Tap(zombie.zombieTransform.position);
        Assert.True(TestWorld.RunUntil(() => zombie.health < 100 * normal, 120));
        SystemDataTable system = BlSingleton<SystemDataTable>.Instance;
        Assert.InRange(100 * normal - zombie.health, normal * system.Get(SystemDataTableRecord.Type.CriticalDamageMultiplierMin).value, normal * system.Get(SystemDataTableRecord.Type.CriticalDamageMultiplierMax).value);
        Assert.Equal(1, BattleStatistics.currentCriticalCount);

        // A penetration chance of 100% (Ed's skill): Amy's shot at the nearest zombie flies on to the one behind it.
        play = Battle(Amy);
        HeroController amy = Hero(play, Amy);
        amy.UpdateValid(false); // she waits while two zombies are set in her line of fire
        double damage = amy.weaponNew.GetDamageNormal();
        Board.Add(HeroSkill.Type.IncreaseHeroPenetrationChance, 60f, 100.0);
        ZombieController front = Zombie(play, 100 * damage);
        ZombieController behind = Zombie(play, 100 * damage, front);
        Vector3 amyPosition = amy.PositionInMainCamera();
        Alone(play, front, behind);
        front.UpdateValid(false); // the two stand still
        behind.UpdateValid(false);
        front.zombieTransform.position = new Vector3(amyPosition.x, 0f, 0f);
        behind.zombieTransform.position = new Vector3(amyPosition.x, 1.5f, 0f);
        amy.UpdateValid(true);
        Assert.True(TestWorld.RunUntil(() => behind.health < 100 * damage || front.health < 99 * damage, 240));
        Assert.Equal(99 * damage, front.health); // her first shot
        Assert.Equal(99 * damage, behind.health);
        Assert.Equal(1, BattleStatistics.currentPenetratedCount);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // Fires the weapon once at the zombie and returns the health the zombie loses.
    static double Hit(WeaponNewController weapon, ZombieController zombie, WeaponNewControllerAttackInfo.Source source)
    {
        Assert.True(TestWorld.RunUntil(() => !weapon.firing, 180)); // Ed's flame refuses a shot while it burns
        double before = zombie.health;
        weapon.Fire(source, zombie);
        Assert.True(TestWorld.RunUntil(() => zombie.health < before, 180), weapon.name + " did not hit");
        return before - zombie.health;
    }

    [Fact]
    public void EachWeaponsHitTakesItsLevelsDamageRaisedByASpecialRoundAndEdsTappedFlameBurnsTheZombiesNearItsTarget()
    {
        ScenePlayManager play = Battle(Amy, Kurt, Ed, Larry);
        var levelOneDamage = new Dictionary<HeroScriptData.Identifier, double> { { Jason, 2 }, { Amy, 5 }, { Kurt, 12 }, { Ed, 30 }, { Larry, 80 } };
        foreach (HeroScriptData.Identifier id in levelOneDamage.Keys) Hero(play, id).UpdateValid(false); // the heroes hold their own fire
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        ZombieController zombie = Zombie(play, 1e6);
        foreach (HeroScriptData.Identifier id in levelOneDamage.Keys)
        {
            WeaponNewController weapon = Hero(play, id).weaponNew;
            Assert.Equal(levelOneDamage[id], Hit(weapon, zombie, WeaponNewControllerAttackInfo.Source.Auto), 5);
            // A special round adds 30% (and 1 more when that is under 1) and is spent.
            save.resource.ammo = 1;
            Assert.Equal(levelOneDamage[id] * 1.3 + (levelOneDamage[id] * 0.3 < 1 ? 1 : 0), Hit(weapon, zombie, WeaponNewControllerAttackInfo.Source.Auto), 3);
            Assert.Equal(0, (double)save.resource.ammo);
        }

        // Ed's tapped flame also burns the zombies within SplashDistance of its target, with the same damage.
        float splashDistance = Hero(play, Ed).scriptData.definitionRecord.SplashDistance;
        ZombieController near = Zombie(play, 1e6, zombie), far = Zombie(play, 1e6, zombie, near);
        foreach (ZombieController standing in new[] { zombie, near, far }) standing.UpdateValid(false); // they stand still
        near.zombieTransform.position = zombie.zombieTransform.position + new Vector3(splashDistance * 0.8f, 0f, 0f);
        far.zombieTransform.position = zombie.zombieTransform.position + new Vector3(-splashDistance * 1.2f, 0f, 0f);
        Board.Add(HeroSkill.Type.IncreaseHeroCriticalChance, 60f, -1000.0); // no critical hit
        Assert.Equal(levelOneDamage[Ed], Hit(Hero(play, Ed).weaponNew, zombie, WeaponNewControllerAttackInfo.Source.Tapping), 5);
        EngineLoop.RunFrame();
        Assert.Equal(1e6 - levelOneDamage[Ed], near.health);
        Assert.Equal(1e6, far.health);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
