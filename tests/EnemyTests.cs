/*
 * Drives the enemy code through a Level scene. Each test builds one enemy or a spawner, opens an
 * attack with AttackUntil or advances the Engine clock, then checks the AI state, animator flags,
 * the EnemyManager's engage force and the player's health. Engage force is a shared budget: an
 * attacking enemy takes its slot (20 in these tests) from currentEngageForce and must give back
 * exactly that much. Many tests therefore check that the total returns to 0, or to a slot another
 * enemy holds. Where the outcome hangs on a random draw, Make.Seed runs before the enemy is built
 * so its first draws are fixed. Destroyed objects compare equal to null.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void EngageBudgetAndChokepoints()
    {
        // 40 and 20 fit, making 60, and a further 10 is refused, so the limit lies from 60 to 69
        // and a refused request adds nothing.
        EnemyManager m = new Level().manager;
        Assert.True(m.engageRequest(40));
        Assert.True(m.engageRequest(20));
        Assert.False(m.engageRequest(10));
        Assert.Equal(60, m.currentEngageForce);
        // Cancelling 60 empties the budget, and the extra 5 must not take it below 0.
        m.cancelEngageRequest(60);
        m.cancelEngageRequest(5);
        Assert.Equal(0, m.currentEngageForce);
        // Level sets totallChokepoint to 2, so chokepoint 1 is the second of two flags and only
        // that one is raised.
        m.controlAttackVar(true, 1);
        Assert.Equal(new[] { false, true }, m.startAttack);
    }

    [Fact]
    public void SpawnEnemyMakesActiveClonesNearTheSpawnPointInTurn()
    {
        Level level = new Level();
        level.manager.enemies = new[] { Make.Obj("Imp", "enemy") };
        Transform spawn = Make.Obj("Spawn", "Untagged", null, 10).transform;
        // Asks for three clones within 0.5 of the spawn point: the first appears at once, the
        // other two during the next 4 seconds.
        level.manager.SpawnEnemy(0, spawn, 3, 0.5f);
        Assert.Single(Make.Clones("Imp"));
        Engine.Run(4);
        GameObject[] imps = Make.Clones("Imp");
        Assert.Equal(3, imps.Length);
        Assert.Equal(3, level.manager.enemyCount);
        // Each clone must be active, on the ground at y 0, and no farther from the spawn point
        // than the 0.5 radius.
        Assert.All(imps, i => Assert.True(i.activeSelf && i.transform.position.y == 0 && Vector3.Distance(i.transform.position, spawn.position) <= 0.5f));
    }

    [Fact]
    public void NoSpawningOnceThePlayerHealthIsBelowZero()
    {
        Level level = new Level();
        level.manager.enemies = new[] { Make.Obj("Imp", "enemy") };
        // Any health below zero stops the spawner, so none of the three clones appear and the
        // count stays 0.
        level.health.currentHealth = -1;
        level.manager.SpawnEnemy(0, level.player.transform, 3, 0.5f);
        Engine.Run(4);
        Assert.Empty(Make.Clones("Imp"));
        Assert.Equal(0, level.manager.enemyCount);
    }

    [Fact]
    public void EnemyHealthSwitchesToAttackAndDiesOnce()
    {
        Level level = new Level();
        TrollAI troll = level.Enemy<TrollAI>(20);
        EnemyHealth health = troll.GetComponent<EnemyHealth>();
        Animator anim = troll.GetComponent<Animator>();
        // These values act as if this troll were counted and held its 20 slot, so its death can be
        // seen to give both back.
        level.manager.enemyCount = 1;
        level.manager.currentEngageForce = 20;
        // 40 damage leaves 60, so health starts at 100, and being hit switches the troll straight
        // to Attack.
        health.TakeDamage(40, Vector3.zero);
        Assert.Equal(TrollAI.AIState.Attack, troll.aiState);
        Assert.Equal(60, health.currentHealth);
        Assert.True(anim.GetBool("Hit"));
        // The first 60 kills it. The second lands on a dead troll and must not pay the 10 coins
        // again or lower the count and the force a second time.
        health.TakeDamage(60, Vector3.zero);
        health.TakeDamage(60, Vector3.zero);
        Assert.Equal(10, level.gc.coin);
        Assert.Equal(0, level.manager.enemyCount);
        Assert.Equal(0, level.manager.currentEngageForce);
        Assert.False(troll.alive);
        Assert.True(anim.GetBool("Dead"));
        Assert.True(troll.GetComponent<Collider>().isTrigger);
        // Within 2 s the corpse stops navigating and sinks below ground, and about 1 s later it is
        // destroyed.
        Engine.Run(2);
        Assert.False(troll.GetComponent<NavMeshAgent>().enabled);
        Assert.True(troll.transform.position.y < 0);
        Engine.Run(1.1f);
        Assert.True(troll == null);
    }

    [Theory]
    [InlineData(typeof(ShooterRobotAi), false)]
    [InlineData(typeof(SpiderAI), true)]
    [InlineData(typeof(SquirrelAI), false)]
    [InlineData(typeof(TrollAI), false)]
    [InlineData(typeof(WitchAI), true)]
    public void WithoutAnAttackEnemiesIdleThenPatrol(Type ai, bool legacy)
    {
        Level level = new Level();
        // legacy chooses an Animation rather than an Animator, matching what each AI drives.
        MonoBehaviour enemy = level.Enemy(ai, 20, legacy);
        // Left alone for 20 s, each AI moves off its start at z 20 and takes no slot, since no
        // attack is open.
        Engine.Run(20);
        Assert.NotEqual(20, enemy.transform.position.z);
        Assert.Equal(0, level.manager.currentEngageForce);
    }

    [Fact]
    public void ShooterRobotTakesASlotFiresABurstAndFreesIt()
    {
        Level level = new Level();
        ShooterRobotAi bot = level.Enemy<ShooterRobotAi>(8);
        Animator anim = bot.GetComponent<Animator>();
        // The robot at z 8 must come within 10 of the player at z 0 and take its 20 slot before
        // firing.
        level.AttackUntil(() => bot.aiState == ShooterRobotAi.AIState.Attack);
        Assert.True(Vector3.Distance(bot.transform.position, level.player.transform.position) < 10);
        Assert.Equal(20, level.manager.currentEngageForce);
        Assert.True(anim.GetBool("fireStart"));
        // fireStart is set on entering Attack, and fire follows one step later.
        Engine.Step(0.02f);
        Assert.True(anim.GetBool("fire"));
        int before = 0;
        // before keeps the force seen on the last step ahead of fireEnd, so the end of the burst
        // is checked to free exactly the bot's EngageForce.
        level.AttackUntil(() =>
        {
            bool end = anim.GetBool("fireEnd");
            if (!end) before = level.manager.currentEngageForce;
            return end;
        });
        Assert.Equal(before - bot.EngageForce, level.manager.currentEngageForce);
    }

    [Fact]
    public void ShooterFiresOnlyWhenTheRayReachesThePlayer()
    {
        Level level = new Level();
        ShooterRobotAi bot = level.Enemy<ShooterRobotAi>(8);
        // The wall at z 4 with radius 2 spans z 2 to 6, between the bot and the player, so the ray
        // is blocked and fire stays off.
        Make.Obj("Wall", "Untagged", null, 4).Add<Collider>(c => c.radius = 2).gameObject.SetActive(true);
        level.AttackUntil(() => bot.aiState == ShooterRobotAi.AIState.Attack);
        Engine.Run(1);
        Assert.False(bot.GetComponent<Animator>().GetBool("fire"));
    }

    [Theory]
    [InlineData(typeof(ShooterRobotAi))]
    [InlineData(typeof(ShooterStationaryAI))]
    public void ShootersFreeTheirSlotWhenThePlayerRetreatsOutOfRange(Type ai)
    {
        Level level = new Level();
        MonoBehaviour bot = level.Enemy(ai, 8, false);
        // aiState is read by reflection because the two types have their own AIState enums, so
        // states are compared by name.
        Func<string> state = () => ai.GetField("aiState").GetValue(bot).ToString();
        level.AttackUntil(() => state() == "Attack");
        // Moving the player to z -30 puts it far out of range. Within 0.1 s the slot must be
        // returned and the state changed.
        level.player.transform.position = new Vector3(0, 0, -30);
        Engine.Run(0.1f);
        Assert.Equal(0, level.manager.currentEngageForce);
        Assert.NotEqual("Attack", state());
    }

    [Fact]
    public void ShooterKeepsItsBurstWhenAnEarlierIdleWaitEnds()
    {
        Level level = new Level();
        // Its first idle wait, 4 s, ends during the burst that starts at once.
        Make.Seed(() => UnityEngine.Random.Range(1, 5) == 4);
        ShooterRobotAi bot = level.Enemy<ShooterRobotAi>(8);
        level.AttackUntil(() => bot.aiState == ShooterRobotAi.AIState.Attack);
        // 4.5 s covers the end of the 4 s wait, yet the burst keeps the Attack state and the 20
        // slot.
        Engine.Run(4.5f);
        Assert.Equal(ShooterRobotAi.AIState.Attack, bot.aiState);
        Assert.Equal(20, level.manager.currentEngageForce);
    }

    [Fact]
    public void ShooterHandsLaunchProjectilesAtThePlayer()
    {
        Level level = new Level();
        ShooterRobotAi bot = level.Enemy<ShooterRobotAi>(8);
        // Both hands share one child spawn point, so both bolts start at the bot, 8 units from the
        // player.
        bot.projectileSpwanOne = bot.projectileSpwanTwo = Make.Obj("Hand", "Untagged", bot.transform).transform;
        bot.projectile = Make.Obj("Bolt").Add<Rigidbody>();
        // SendMessage calls the hand methods directly, as animation events would.
        bot.gameObject.SendMessage("RightHandProjectile");
        bot.gameObject.SendMessage("LeftHandProjectile");
        Rigidbody[] bolts = Make.Clones("Bolt").Select(b => b.GetComponent<Rigidbody>()).ToArray();
        Assert.Equal(2, bolts.Length);
        // Each bolt flies toward the player at z 0, with a z velocity near -4.5 × 8 = -36, where 8
        // is the distance to the player.
        Assert.All(bolts, b => Assert.InRange(b.velocity.z, -4.5f * 8 - 0.1f, -4.5f * 8 + 0.1f));
    }

    [Fact]
    public void StationaryShooterSweepsThenFiresOnAnAttack()
    {
        Level level = new Level();
        ShooterStationaryAI bot = level.Enemy<ShooterStationaryAI>(8);
        // Left alone for 6 s it turns in place: the rotation's y component changes while z stays
        // at 8.
        Engine.Run(6);
        Assert.NotEqual(0, bot.transform.rotation.y);
        Assert.Equal(8, bot.transform.position.z);
        level.AttackUntil(() => bot.aiState == ShooterStationaryAI.AIState.Attack);
        Assert.Equal(20, level.manager.currentEngageForce);
        Engine.Step(0.02f);
        Assert.True(bot.GetComponent<Animator>().GetBool("fire"));
        // Another enemy holds a slot; after the burst, with the attack called off, the shooter gives back only its own.
        level.manager.currentEngageForce += 20;
        level.AttackUntil(() => bot.GetComponent<Animator>().GetBool("fireEnd"));
        // The attack is called off after fireEnd. Over the next 10 s the total of 40 drops by only
        // the shooter's own 20.
        level.manager.controlAttackVar(false, 0);
        Engine.Run(10);
        Assert.Equal(20, level.manager.currentEngageForce);
    }

    [Fact]
    public void SpiderRunsInAndItsStickHurtsOnlyInTheStrike()
    {
        Level level = new Level();
        // The spider drives an Animation and gets SpiderStick as an extra component, added before
        // its health.
        SpiderAI spider = level.Enemy<SpiderAI>(6, true, typeof(SpiderStick));
        SpiderStick stick = spider.GetComponent<SpiderStick>();
        // A contact before any attack leaves health at 100.
        Make.Contact(stick, level.player);
        Assert.Equal(100, level.health.currentHealth);
        level.AttackUntil(() => !spider.canHit);
        Assert.True(spider.GetComponent<Animation>().IsPlaying("Attack"));
        Assert.Equal(20, level.manager.currentEngageForce);
        // Two contacts during the strike take 4 in total.
        Make.Contact(stick, level.player);
        Make.Contact(stick, level.player);
        Assert.Equal(96, level.health.currentHealth);
    }

    [Fact]
    public void SquirrelStrikesOnItsAnimatorAndItsStickHurts()
    {
        Level level = new Level();
        SquirrelAI squirrel = level.Enemy<SquirrelAI>(6);
        // The stick is a child object, and Trigger passes the player's collider to its
        // OnTriggerEnter.
        SquirrelStick stick = Make.One<SquirrelStick>("Untagged", squirrel.transform);
        Animator anim = squirrel.GetComponent<Animator>();
        level.AttackUntil(() => !squirrel.canHit);
        Assert.True(anim.GetBool("attack_bool"));
        // Striking sets attack_bool and velocity 2, and 1.5 s later they are back to false and 0.
        Assert.Equal(2, anim.GetFloat("velocity"));
        Make.Trigger(stick, level.player.transform);
        // One trigger during the strike costs 4.
        Assert.Equal(96, level.health.currentHealth);
        Engine.Run(1.5f);
        Assert.Equal(0, anim.GetFloat("velocity"));
        Assert.False(anim.GetBool("attack_bool"));
    }

    [Fact]
    public void TrollStrikesAndItsStickHurtsOncePerCooldown()
    {
        Level level = new Level();
        TrollAI troll = level.Enemy<TrollAI>(6);
        TrollStick stick = Make.One<TrollStick>("Untagged", troll.transform);
        Animator anim = troll.GetComponent<Animator>();
        // One step after creation, a contact outside an attack does nothing.
        Engine.Step(0.02f);
        Make.Contact(stick, level.player);
        Assert.Equal(100, level.health.currentHealth);
        level.AttackUntil(() => !troll.canHit);
        Assert.True(anim.GetBool("attack_bool"));
        // attack_index picks one of two strikes, 0 or 1.
        Assert.InRange(anim.GetInteger("attack_index"), 0, 1);
        // A single contact after the cooldown costs 8, so only one of these two counted: 100 - 8 =
        // 92.
        Make.Contact(stick, level.player);
        Make.Contact(stick, level.player);
        Assert.Equal(92, level.health.currentHealth);
        Engine.Run(3.1f);
        // After the 3 s cooldown a single contact costs 8 again: 92 - 8 = 84.
        Make.Contact(stick, level.player);
        Assert.Equal(84, level.health.currentHealth);
    }

    [Fact]
    public void WitchFlameStartsIntoTheAttackAndBurns()
    {
        Level level = new Level();
        WitchAI witch = level.Enemy<WitchAI>(6, true);
        ParticleSystem flame = Make.One<ParticleSystem>("Untagged", witch.transform);
        // The flame is a child particle system carrying WitchFlame, and gunParticles lets the
        // witch start and stop it.
        flame.gameObject.AddComponent<WitchFlame>();
        witch.gunParticles = flame;
        level.AttackUntil(() => witch.GetComponent<Animation>().IsPlaying("attack"));
        // The attack clip plays at a speed of 0.2.
        Assert.Equal(0.2f, witch.GetComponent<Animation>()["attack"].speed);
        // The flame is off 1.4 s into the attack, on by 1.55 s, and off again by 1.7 s, by which
        // time the 20 slot is back.
        Engine.Run(1.4f);
        Assert.False(flame.isPlaying);
        Engine.Run(0.15f);
        Assert.True(flame.isPlaying);
        Assert.Equal(20, level.manager.currentEngageForce);
        Engine.Run(0.15f);
        Assert.False(flame.isPlaying);
        Assert.Equal(0, level.manager.currentEngageForce);
        // Hit delivers the given number of particles. Two 4-particle hits cost 9.2 together, and
        // after a 2.1 s wait a 1-particle hit costs 2.3.
        flame.Hit(level.player, 4);
        flame.Hit(level.player, 4);
        Assert.Equal(90.8f, level.health.currentHealth, 3);
        Engine.Run(2.1f);
        flame.Hit(level.player, 1);
        Assert.Equal(88.5f, level.health.currentHealth, 3);
        // With another enemy's slot held, the next attack takes its own slot before giving it back.
        level.manager.currentEngageForce = 20;
        Engine.Run(5);
        Assert.Equal(20, level.manager.currentEngageForce);
    }

    /// <summary>
    /// Builds a golem at z 20 as its prefab holds it: a reward panel shown after its death, Imp as
    /// the reinforcement prefab, spawn and rest points at z 30 and 40, a fire particle system, and
    /// a tagged Body child whose EnemyHealth is returned as body. The child is activated before the
    /// golem, and one step runs Start.
    /// </summary>
    static GolemAI Golem(Level level, out EnemyHealth body, out RewardScript reward)
    {
        GameObject rewards = Make.Obj("Reward");
        rewards.Add<Canvas>();
        rewards.Add<AudioSource>();
        reward = rewards.Add<RewardScript>(r => Make.Fill(r));
        rewards.SetActive(true);
        level.manager.enemies = new[] { Make.Obj("Imp", "enemy") };
        GameObject go = Make.Obj("Golem", "enemy", null, 20);
        go.Add<NavMeshAgent>();
        go.Add<Animation>();
        go.Add<AudioSource>();
        // The panel is copied to a local because an out parameter cannot be used inside the
        // lambda.
        RewardScript panel = reward;
        GolemAI golem = go.Add<GolemAI>(g =>
        {
            g.clips = Make.Clips();
            g.rewards = panel;
            g.spwanPoint = Make.Obj("Spawn", "Untagged", null, 30).transform;
            g.restPoint = Make.Obj("Rest", "Untagged", null, 40).transform;
            g.fireUrine = Make.One<ParticleSystem>("Untagged", go.transform);
        });
        GameObject part = Make.Obj("Body", "enemy", go.transform);
        part.Add<Collider>();
        body = part.Add<EnemyHealth>();
        part.SetActive(true);
        go.SetActive(true);
        Engine.Step(0.02f);
        return golem;
    }

    [Fact]
    public void GolemAttacksThenCallsReinforcementsAndRests()
    {
        Level level = new Level();
        GolemAI golem = Golem(level, out _, out _);
        Assert.True(golem.GetComponent<Animation>().IsPlaying("idle"));
        level.AttackUntil(() => golem.aiState == GolemAI.AIState.Attack);
        // On attacking, the golem picks one of three stopping distances.
        Assert.Contains(golem.GetComponent<NavMeshAgent>().stoppingDistance, new[] { 7.7f, 5.5f, 11f });
        int steps = 0;
        // Counts 0.02 s steps until the first reinforcement is counted. That takes about 50 s of
        // attack, after which the golem rests in halfBreak and heads for the rest point at z 40.
        for (; steps < 3000 && level.manager.enemyCount == 0; steps++) Engine.Step(0.02f);
        Assert.InRange(steps * 0.02f, 49.9f, 50.1f);
        Assert.Equal(GolemAI.AIState.halfBreak, golem.aiState);
        Assert.Equal(40, golem.GetComponent<NavMeshAgent>().destination.z);
        // 4 s later all three reinforcements are counted.
        Engine.Run(4);
        Assert.Equal(3, level.manager.enemyCount);
    }

    [Fact]
    public void GolemRestAtTheRestPointEndsOnceAfterThirtySeconds()
    {
        Level level = new Level();
        GolemAI golem = Golem(level, out _, out _);
        // Alerted, resting where it stands.
        golem.AlertState = true;
        golem.aiState = GolemAI.AIState.halfBreak;
        // It is still resting at 29.9 s. By 31.1 s the 30 s rest has ended and it attacks again.
        Engine.Run(29.9f);
        Assert.Equal(GolemAI.AIState.halfBreak, golem.aiState);
        Engine.Run(1.2f);
        Assert.Equal(GolemAI.AIState.Attack, golem.aiState);
    }

    [Fact]
    public void GolemPunchesRingAndFireHurtThePlayer()
    {
        Level level = new Level();
        GolemAI golem = Golem(level, out _, out _);
        // The hand and head strikers are children of the golem, the ring is a separate object with
        // a ParticleSystem, and the fire script sits on fireUrine.
        GolemPunch hand = Make.One<GolemPunch>("Untagged", golem.transform);
        GolemHeadPunch head = Make.One<GolemHeadPunch>("Untagged", golem.transform);
        GolemRing ring = Make.One<GolemRing>("Untagged", null, typeof(ParticleSystem));
        golemFirePee fire = golem.fireUrine.gameObject.Add<golemFirePee>();
        Engine.Step(0.02f);
        // Outside an attack the hand does nothing.
        Make.Trigger(hand, level.player.transform);
        Assert.Equal(100, level.health.currentHealth);
        level.AttackUntil(() => !golem.canHit);
        // During the strike, hand, head and hand again cost 27 in total.
        Make.Trigger(hand, level.player.transform);
        Make.Trigger(head, level.player.transform);
        Make.Trigger(hand, level.player.transform);
        Assert.Equal(73, level.health.currentHealth);
        // One swing each time it enters Attack: it does not swing again while the player stays in reach.
        Engine.Run(1);
        Assert.True(golem.canHit);
        // Two 3-particle ring hits cost 10, and one 2-particle fire hit costs another 10.
        ring.GetComponent<ParticleSystem>().Hit(level.player, 3);
        ring.GetComponent<ParticleSystem>().Hit(level.player, 3);
        Assert.Equal(63, level.health.currentHealth);
        golem.fireUrine.Hit(level.player, 2);
        Assert.Equal(53, level.health.currentHealth);
    }

    [Fact]
    public void GolemDeathOnItsPartSchedulesTheRewardAndSinksTheGolem()
    {
        Level level = new Level();
        GolemAI golem = Golem(level, out EnemyHealth body, out RewardScript reward);
        body.deathClip = Make.Clip("death");
        body.hitClip = Make.Clip("hit");
        // A roll of 1 would play the hit reaction: the killing hit keeps the death instead.
        Make.Seed(() => UnityEngine.Random.Range(0, 4) == 1);
        // 100 damage to the Body part kills the golem that owns it. Death plays with the death
        // clip, and alive is false at once.
        body.TakeDamage(100, Vector3.zero);
        Assert.True(golem.GetComponent<Animation>().IsPlaying("Death"));
        Assert.Same(body.deathClip, golem.GetComponent<AudioSource>().clip);
        Assert.False(golem.alive);
        // One step later Death is still playing.
        Engine.Step(0.02f);
        Assert.True(golem.GetComponent<Animation>().IsPlaying("Death"));
        // The golem is destroyed within 3 s, and the reward panel opens about 7 s after the death.
        Engine.Run(3);
        Assert.True(golem == null);
        Engine.Run(4.1f);
        Assert.True(reward.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void LocomotionAgentBlendsFromTheAgentLooksAheadAndEngages()
    {
        Level level = new Level();
        LocomotionSimpleAgent soldier = level.Enemy<LocomotionSimpleAgent>(6, false, typeof(LooksAt));
        NavMeshAgent agent = soldier.GetComponent<NavMeshAgent>();
        Animator anim = soldier.GetComponent<Animator>();
        // The agent does not move the transform itself; the script moves the body from the agent.
        Assert.False(agent.updatePosition);
        // Waits up to a minute for the idle wait to end and movement to start.
        for (int i = 0; i < 3000 && !anim.GetBool("move"); i++) Engine.Step(0.02f);
        Assert.True(anim.GetBool("move"));
        // velx and vely are not both zero while moving.
        Assert.NotEqual(0, anim.GetFloat("velx") * anim.GetFloat("velx") + anim.GetFloat("vely") * anim.GetFloat("vely"));
        // LooksAt aims one unit ahead of the steering target, along the soldier's forward.
        Vector3 look = soldier.GetComponent<LooksAt>().lookAtTargetPosition - agent.steeringTarget - soldier.transform.forward;
        Assert.True(look.magnitude < 1e-4f);
        // The transform takes its height from the agent's next position.
        Assert.Equal(agent.nextPosition.y, soldier.transform.position.y);
        level.AttackUntil(() => soldier.aiState == LocomotionSimpleAgent.AIState.Attack);
        Assert.Equal(20, level.manager.currentEngageForce);
        soldier.bulletSpwan = soldier.transform;
        soldier.projectile = Make.Obj("Bolt").Add<Rigidbody>();
        // createProjectile(5) launches one bolt at speed 5.
        soldier.createProjectile(5);
        Assert.Equal(5, Make.Clones("Bolt").Single().GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    [Fact]
    public void LocomotionAgentKeepsItsAttackWhenAnEarlierIdleWaitEnds()
    {
        Level level = new Level();
        // Its first idle wait, 5 s or more, ends after the attack is granted at 3 s.
        Make.Seed(() => UnityEngine.Random.Range(0, 10) >= 5);
        LocomotionSimpleAgent soldier = level.Enemy<LocomotionSimpleAgent>(6);
        level.AttackUntil(() => soldier.aiState == LocomotionSimpleAgent.AIState.Attack);
        // 10 s covers the end of that wait, and the soldier keeps attacking.
        Engine.Run(10);
        Assert.Equal(LocomotionSimpleAgent.AIState.Attack, soldier.aiState);
    }
}
