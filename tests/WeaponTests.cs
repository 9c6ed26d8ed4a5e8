/*
 * Checks how projectiles, melee weapons, pickups, doors and platforms act on a Level built by the
 * test helpers, driving collisions through Make.Trigger and Make.Contact and time through
 * Engine.Run and Engine.Step. Damage is read from each enemy's EnemyHealth, which starts at 100,
 * so a drop gives the hit's size. Several tests place enemies along z at set distances from the
 * contact point and check which of them are hurt, and by how much.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    static float Health(Component enemy) { return enemy.GetComponent<EnemyHealth>().currentHealth; }

    /// <summary>
    /// Builds an inactive object at depth z. It adds the listed components and a child MeshRenderer
    /// ahead of T, so they already exist when T is configured by set and the object is then
    /// activated.
    /// </summary>
    static T Thing<T>(string name, float z, Action<T> set, params Type[] before) where T : MonoBehaviour
    {
        GameObject go = Make.Obj(name, "Untagged", null, z);
        foreach (Type t in before) go.AddComponent(t);
        Make.One<MeshRenderer>("Untagged", go.transform);
        T c = go.Add(set);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// An object carrying a ParticleSystem, used as the effect prefab that weapons clone and
    /// Make.Clones finds by name.
    /// </summary>
    static GameObject Prefab(string name) { return Make.Obj(name).Add<ParticleSystem>().gameObject; }

    [Fact]
    public void HandGunBulletPushesOnHitsEnemiesAndExpires()
    {
        Level level = new Level();
        monster enemy = level.Enemy<monster>(20);
        Func<HandGunAmmo> fire = () => Thing<HandGunAmmo>("Bullet", 0, b => b.power = 30, typeof(Rigidbody));
        HandGunAmmo bullet = fire();
        Engine.Run(0.1f);
        // A fired bullet is moving forward along z after 0.1 s, at between 10 and 20.
        Assert.InRange(bullet.rb.velocity.z, 10, 20);
        Assert.True(bullet.transform.position.z > 0);
        Make.Trigger(bullet, level.player.transform);
        Make.Trigger(bullet, level.weapons[0]);
        // Touching the player or the player's weapon neither destroys the bullet nor uses it up.
        Engine.Step(0.02f);
        Make.Trigger(bullet, enemy);
        // Hitting an enemy removes exactly the bullet's power, 30 from 100, and the bullet is gone
        // after the next step.
        Assert.Equal(70, Health(enemy));
        Engine.Step(0.02f);
        Assert.True(bullet == null);
        bullet = fire();
        Make.Trigger(bullet, Make.One<Collider>());
        Engine.Step(0.02f);
        Assert.True(bullet == null);
        bullet = fire();
        // Hitting nothing, a bullet lives between 1.75 and 1.85 s.
        Engine.Run(1.75f);
        Assert.True(bullet != null);
        Engine.Run(0.1f);
        Assert.True(bullet == null);
    }

    [Fact]
    public void RocketExplodesOnceAndHurtsLessFurtherFromTheContact()
    {
        Level level = new Level();
        monster near = level.Enemy<monster>(10), far = level.Enemy<monster>(12), edge = level.Enemy<monster>(14.3f);
        MissileScript rocket = Thing<MissileScript>("Rocket", 0, m => { m.power = 40; m.range = 4; m.explode = Prefab("Blast"); m.clips = Make.Clip(); },
            typeof(Rigidbody), typeof(AudioSource));
        Engine.Run(0.1f);
        Assert.Equal(60, rocket.GetComponent<Rigidbody>().velocity.z);
        Make.Contact(rocket, level.player);
        Assert.Empty(Make.Clones("Blast"));
        Make.Contact(rocket, near.gameObject);
        // Power 40 with range 4: the enemy at the contact loses all 40, and the one 2 units away
        // loses 40 × (1 − 2/4) = 20.
        Assert.Equal(60, Health(near));
        Assert.Equal(80, Health(far));
        // Its pivot lies beyond range while its collider touches the blast.
        Assert.Equal(100, Health(edge));
        Make.Contact(rocket, far.gameObject);
        // A second contact neither hurts anyone again nor spawns a second blast; the rocket hides
        // its mesh and is destroyed within 3.6 s.
        Assert.Equal(60, Health(near));
        Assert.Single(Make.Clones("Blast"));
        Assert.False(rocket.GetComponentInChildren<MeshRenderer>().enabled);
        Engine.Run(3.6f);
        Assert.True(rocket == null);
    }

    [Fact]
    public void HomingMissileTurnsToItsTargetAndDetonatesOnce()
    {
        Level level = new Level();
        monster target = level.Enemy<monster>(10), other = level.Enemy<monster>(12);
        RealMissile missile = Thing<RealMissile>("Missile", 0, m => { m.power = 25; m.range = 4; m._velocity = 8; m.clips = Make.Clip(); },
            typeof(Rigidbody), typeof(ParticleSystem), typeof(AudioSource));
        missile._target = target.gameObject;
        missile.transform.rotation = Quaternion.LookRotation(Vector3.right);
        Engine.Run(0.3f);
        // Launched facing +x, the missile turns toward the target at +z within 0.3 s.
        Assert.True(missile.transform.forward.z > 0.9f);
        // Steps at most 200 times, 4 s, until the target is first hurt, so a missile that misses
        // fails the asserts instead of looping forever.
        for (int i = 0; i < 200 && Health(target) == 100; i++) Engine.Step(0.02f);
        Assert.True(Vector3.Distance(missile.transform.position, target.transform.position) < 1.7f);
        Assert.Equal(75, Health(target));
        // Unlike the rocket, the enemy 2 units away also loses the full 25, with no falloff with
        // distance.
        Assert.Equal(75, Health(other));
        Assert.True(missile.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(missile.GetComponentInChildren<MeshRenderer>().enabled);
        Engine.Run(0.5f);
        Assert.Equal(75, Health(target));
        Engine.Run(6);
        Assert.True(target != null && missile == null);
    }

    [Fact]
    public void GrenadeExplodesAfterItsFuseWithDamageFallingOff()
    {
        Level level = new Level();
        monster under = level.Enemy<monster>(20), aside = level.Enemy<monster>(22), edge = level.Enemy<monster>(24.3f);
        GrenadeThrow grenade = Thing<GrenadeThrow>("Grenade", 20, g => { g.explosion = Prefab("Boom"); g.power = 10; g.range = 4; g.size = 7; g.clip = Make.Clip(); },
            typeof(AudioSource));
        // The fuse burns out between 2.4 and 2.6 s; before that no explosion clone exists.
        Engine.Run(2.4f);
        Assert.Empty(Make.Clones("Boom"));
        Engine.Run(0.2f);
        ParticleSystem boom = Make.Clones("Boom").Single().GetComponent<ParticleSystem>();
        Assert.Equal(1.7f, boom.transform.position.y, 4);
        Assert.Equal(7, boom.startSize);
        Assert.True(boom.isPlaying);
        // Power 10 with range 4: directly under loses 10, 2 units off loses 10 × (1 − 2/4) = 5,
        // and the enemy whose pivot is 4.3 away loses nothing.
        Assert.Equal(90, Health(under));
        Assert.Equal(95, Health(aside));
        Assert.Equal(100, Health(edge));
        Engine.Run(2);
        Assert.True(grenade == null);
    }

    [Fact]
    public void ShotgunAndHammerHurtEnemies()
    {
        Level level = new Level();
        monster enemy = level.Enemy<monster>(5);
        Make.Trigger(Make.One<ShotGunDamage>(), enemy);
        // A shotgun pellet takes 3 health.
        Assert.Equal(97, Health(enemy));
        hammerDamage hammer = Make.One<hammerDamage>("weapon", null, typeof(Collider), typeof(AudioSource), typeof(Weapon));
        hammer.GetComponent<Weapon>().gunshotClip = Make.Clip();
        AudioSource sound = hammer.GetComponent<AudioSource>();
        Engine.Step(0.02f);
        // The hammer's collider is off after its first step, and only the enableCol and disableCol
        // messages switch it.
        Assert.False(hammer.GetComponent<Collider>().enabled);
        hammer.gameObject.SendMessage("enableCol");
        Assert.True(hammer.GetComponent<Collider>().enabled);
        Make.Contact(hammer, enemy.gameObject);
        Assert.Equal(77, Health(enemy));
        Assert.True(sound.isPlaying);
        sound.Stop();
        // Hitting a coin crate plays the hit sound but deals no damage to the enemy, which stays
        // at 77 after the earlier 20.
        Make.Contact(hammer, Make.Obj("Crate", "coin_crates"));
        Assert.True(sound.isPlaying);
        Assert.Equal(77, Health(enemy));
        hammer.gameObject.SendMessage("disableCol");
        Assert.False(hammer.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void PlasmaDealsTheLevelDamagePerEventOncePerCooldown()
    {
        Level level = new Level();
        monster enemy = level.Enemy<monster>(5);
        ParticleSystem plasma = Make.One<plasmaWeaponScript>("Untagged", level.weapons[0].transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Engine.Step(0.02f);
        // Three events deal 20 each, so 100 drops to 40; the second call, within the cooldown,
        // adds nothing.
        plasma.Hit(enemy.gameObject, 3);
        plasma.Hit(enemy.gameObject, 3);
        Assert.Equal(40, Health(enemy));
        Engine.Run(0.7f);
        // After 0.7 s the cooldown has ended, and one event takes 20 more.
        plasma.Hit(enemy.gameObject, 1);
        Assert.Equal(20, Health(enemy));
    }

    [Fact]
    public void MagicRingPulsesUpToThirteenAndBackToOneAndAHalf()
    {
        Make.Fresh();
        ParticleSystem ring = Make.One<MagicRing>("Untagged", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        List<float> sizes = new List<float> { ring.startSize };
        for (int i = 0; i < 1500; i++)
        {
            Engine.Step(0.02f);
            if (sizes[sizes.Count - 1] != ring.startSize) sizes.Add(ring.startSize);
        }
        IEnumerable<float> up = Enumerable.Range(1, 26).Select(i => i * 0.5f);
        IEnumerable<float> down = Enumerable.Range(3, 23).Select(i => i * 0.5f).Reverse();
        // Skipping the starting size, the ring grows in 0.5 steps from 0.5 to 13, shrinks back to
        // 1.5, then starts over at 2.
        Assert.Equal(up.Concat(down).Concat(new[] { 2f }), sizes.Skip(1).Take(50));
        Assert.True(ring.isPlaying);
    }

    /// <summary>
    /// A pickup crate at z 3 with the body, sound and renderer that the collection scripts use.
    /// </summary>
    static T Crate<T>(Action<T> set) where T : MonoBehaviour
    {
        return Thing<T>("Crate", 3, set, typeof(Rigidbody), typeof(AudioSource), typeof(MeshRenderer));
    }

    [Fact]
    public void CoinCrateGivesAmmoToAnOwnedWeaponAndCoinsOnce()
    {
        Level level = new Level();
        level.gc.weaponStatus = new[] { 0, 0, 1, 1, 0, 0, 0, 0, 0 };
        CoinCollection crate = Crate<CoinCollection>(c => { c.ammoAmount = 15; c.coins = 10; c.clips = Make.Clips(); });
        Make.Contact(crate, level.weapons[0].gameObject);
        // A repeated contact is ignored, so ammo and coins are paid only once.
        Make.Contact(crate, level.weapons[0].gameObject);
        // Of the owned weapons 2 and 3, the 15 rounds go to weapon 3 (20 to 35) and weapon 2 stays
        // at 20.
        Assert.Equal(35, level.gc.ammoStatus[3]);
        Assert.Equal(20, level.gc.ammoStatus[2]);
        Assert.Equal(10, level.gc.coin);
        Assert.Equal(10, level.hand.totallCoinCollected);
        Assert.Equal("+15", level.hand.pickupLabels[3].text);
        Assert.Equal("", level.hand.pickupLabels[8].text);
        Assert.Same(crate.clips[0], crate.GetComponent<AudioSource>().clip);
        Engine.Run(0.85f);
        // The coin label appears only after a delay of under 0.85 s, when the crate also hides
        // itself; it is destroyed by 1.1 s.
        Assert.Equal("+10", level.hand.pickupLabels[8].text);
        Assert.False(crate.GetComponent<Renderer>().enabled);
        Engine.Run(0.25f);
        Assert.True(crate == null);
    }

    [Fact]
    public void HealthCrateRestoresTheHealth()
    {
        Level level = new Level();
        level.health.TakeDamage(50);
        LifeCollection crate = Crate<LifeCollection>(c => { c.health = 30; c.clips = Make.Clips(); });
        Make.Contact(crate, level.weapons[0].gameObject);
        Make.Contact(crate, level.weapons[0].gameObject);
        // 100 − 50 + 30 = 80, and the second contact adds nothing.
        Assert.Equal(80, level.health.currentHealth);
        Assert.Equal("+30", level.hand.pickupLabels[9].text);
        Engine.Run(1.1f);
        Assert.True(crate == null);
    }

    [Fact]
    public void AmmoCratePaysOnlyDuringAPunch()
    {
        Level level = new Level();
        level.hand.currentWeaponIndex = 1;
        PumpkinCollection crate = Crate<PumpkinCollection>(c => { c.ammoAmount = 7; c.clip = Make.Clip(); });
        Make.Contact(crate, level.weapons[0].gameObject);
        // Without a punch playing the contact pays nothing; during PunchTwo the 7 rounds go to the
        // hand's current weapon, index 1.
        Assert.Equal(20, level.gc.ammoStatus[1]);
        level.player.GetComponent<Animator>().Play("PunchTwo");
        Make.Contact(crate, level.weapons[0].gameObject);
        Assert.Equal(27, level.gc.ammoStatus[1]);
        Assert.Equal("+7", level.hand.pickupLabels[1].text);
        // The crate is knocked toward −z and is gone within 0.35 s.
        Assert.True(crate.GetComponent<Rigidbody>().velocity.z < 0);
        Engine.Run(0.35f);
        Assert.True(crate == null);
    }

    [Fact]
    public void DoorsOpenOnlyWithAtMostTwoEnemiesLeft()
    {
        Level level = new Level();
        DoorScript door = Thing<DoorScript>("Door", 0, d => d.clearMsg = Make.One<Canvas>(), typeof(Animator));
        FireLevelClearAllEnemies fire = Thing<FireLevelClearAllEnemies>("Fire", 0, f => f.clearMsg = Make.One<Canvas>(), typeof(Animation));
        Engine.Step(0.02f);
        level.manager.enemyCount = 3;
        Make.Trigger(door, level.player.transform);
        Make.Trigger(fire, level.player.transform);
        // With 3 enemies left, both messages show and the door stays shut, while the fire
        // animation still plays.
        Assert.True(door.clearMsg.enabled && fire.clearMsg.enabled);
        Assert.False(door.GetComponent<Animator>().GetBool("open"));
        Assert.True(fire.GetComponent<Animation>().IsPlaying("FireLevelAnim"));
        Engine.Run(3.1f);
        // Both messages hide again by 3.1 s.
        Assert.False(door.clearMsg.enabled || fire.clearMsg.enabled);
        level.manager.enemyCount = 2;
        Make.Trigger(door, level.player.transform);
        // At 2 enemies the door opens, and no message is shown.
        Assert.True(door.GetComponent<Animator>().GetBool("open"));
        Assert.False(door.clearMsg.enabled);
    }

    [Fact]
    public void PlatformsMoveAndCarryThePlayer()
    {
        Level level = new Level();
        Animator movable = Make.One<Animator>();
        movingPlatformOne one = Thing<movingPlatformOne>("Platform", 0, p => p.movable = movable.gameObject);
        movingplatformPlayerStick stick = Make.One<movingplatformPlayerStick>();
        movingPlatformPlayerStickTwo two = Make.One<movingPlatformPlayerStickTwo>();
        Engine.Step(0.02f);
        Make.Trigger(one, level.player.transform);
        Assert.True(movable.GetBool("play"));
        Make.Trigger(stick, level.player.transform);
        // Sticking parents the player to the platform, so moving the platform to z 5 carries the
        // player with it.
        Assert.Same(stick.transform, level.player.transform.parent);
        stick.transform.position = new Vector3(0, 0, 5);
        Assert.Equal(5, level.player.transform.position.z);
        Make.Trigger(stick, level.player.transform, "OnTriggerExit");
        Assert.Null(level.player.transform.parent);
        Make.Contact(two, level.player);
        Assert.Same(two.transform, level.player.transform.parent);
        // The second platform does the same through collisions, and releases the player on
        // OnCollisionExit.
        two.gameObject.SendMessage("OnCollisionExit", new Collision(level.player));
        Assert.Null(level.player.transform.parent);
    }
}
