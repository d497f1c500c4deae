// The host's part, as the engine would do it: builds in code the small level that the editor's scene
// would hold, steps it at 60 frames a second and presses the hero's buttons as the UI would.
using System;
using UnityEngine;
using UnityEngine.UI;

const float frame = 1f / 60;

new GameObject("Projectiles");
MainGameManagerRunning manager = new GameObject("Game Manager").AddComponent<MainGameManagerRunning>();

// As a template, the message stays out of the scene until MessageManager.DisplayMessage copies it.
// Each copy is named "Message(Clone)", the name Press looks for.
GameObject message = Scene.Template(new GameObject("Message"));
MessageRemover remover = message.AddComponent<MessageRemover>();
remover.text = message.AddComponent<Text>();
remover.moveUpRate = 1;
remover.alphaRate = 2;
new GameObject("Messages").AddComponent<MessageManager>().messageTemplate = message;

// The ground: a circle so large that its top is flat here, on the layer the ground checks look at.
GameObject ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Environment") };
// The circle's top lies at -10000.5 + 10000 = -0.5, which is the bottom of a radius-0.5 unit
// standing at y 0. The ground has no Rigidbody2D, so the stub's physics pushes bodies out of it.
ground.transform.position = new Vector3(0, -10000.5f);
ground.AddComponent<CircleCollider2D>().radius = 10000;

// As a template with no gravity, the bullet takes part in no physics until it is copied, and then
// it flies level.
GameObject bullet = Scene.Template(new GameObject("Bullet"));
bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
bullet.AddComponent<CircleCollider2D>().radius = 0.2f;
bullet.AddComponent<ObjectDestroyer>();
Bullet shot = bullet.AddComponent<Bullet>();
shot.damage.damage = 3;
shot.energyCost = 2;
shot.launchForce = new Vector2(12, 0);

SuperHero hero = Unit<SuperHero>("Hero", Affinity.Friendly, Vector2.zero);
hero.alwaysMoving = true;
hero.moveSpeed = new Vector2(5, 0);
hero.maxSpeed = 4;
hero.displayMessages = true;
hero.mainAttackName = "slash";
hero.subAttackName = "shoot";
hero.moveSkillName = "jump";
hero.gameObject.AddComponent<Regenerator>().enRegen = 4;

AttackHit slash = Melee(hero, "slash", 0.8f, 3, 0);
slash.endPeriod = 0.2f;
// AddComponent and the GetComponent on the next line return the same ConditionCd, which then gates
// the slash.
slash.gameObject.AddComponent<ConditionCd>().cooldown = 0.5f;
slash.activationConditions.Add(slash.GetComponent<ConditionCd>());

AttackBulletSpawn shoot = Ability<AttackBulletSpawn>(hero, "shoot", 0.6f);
shoot.projectile = bullet;
shoot.sound = hero.GetComponent<AudioSource>();
shoot.projectileDecayTime = 2;

MoveJumping jump = Ability<MoveJumping>(hero, "jump", 0);
jump.jumpForce = new Vector2(0, 6);
ConditionGround onGround = jump.gameObject.AddComponent<ConditionGround>();
// The feet sit at y -0.5, the ground's top. The mask is 1 << 8 = 256, because "Environment" was
// the first layer name used.
onGround.groundPos = Child("Feet", hero.transform, new Vector2(0, -0.5f));
onGround.groundLayers = LayerMask.GetMask("Environment");
jump.activationConditions.Add(onGround);
// The same ConditionGround both gates the jump and serves as the hero's ground check.
hero.groundCheck = onGround;

Villain villain = Unit<Villain>("Villain", Affinity.Enemy, new Vector2(6, 0));
villain.maxHp = 5;
villain.deathDelay = 0.5f;
villain.groundPos = Child("Feet", villain.transform, new Vector2(0, -0.5f));
villain.mainAttackName = "bite";
villain.mainRange = 1.2f;
villain.gameObject.AddComponent<KillReport>().isKill = true;
// An offset of -0.8 puts the bite at x 5.2, on the side of the villain (x 6) that faces the hero.
AttackHit bite = Melee(villain, "bite", -0.8f, 2, 0.4f);
bite.gameObject.AddComponent<ConditionCd>().cooldown = 2;
bite.activationConditions.Add(bite.GetComponent<ConditionCd>());

hero.OnDealDamage += amount => Console.WriteLine($"  hero deals {amount} damage");
villain.OnTakeDamage += amount => Console.WriteLine($"  villain takes {amount} damage");
hero.OnTakeDamage += amount => Console.WriteLine($"  hero takes {amount} damage");

int kills = 0;
float now = 0;
// The loop runs 180 frames, or 3 seconds. now holds the time before frame i's step, (i - 1) / 60,
// so the press at i = 6 prints 0.08s.
for (int i = 1; i <= 180; i++, now += frame)
{
    // Presses come before the frame's step, and each prints the hero's energy at that moment.
    if (i == 6) Press("shoot", hero.SecondaryAttack());
    if (i == 36) Press("shoot", hero.SecondaryAttack());
    if (i == 90) Press("slash", hero.PrimaryAttack());
    if (i == 150) Press("jump", hero.JumpAbility());
    Scene.Step(frame);
    if (i % 30 == 0)
    {
        // i * frame is the time after the step, giving 0.50s, 1.00s and so on. The villain test
        // uses Object's bool operator, which turns false once the villain is destroyed at the end
        // of a step.
        Console.WriteLine($"{i * frame:0.00}s hero x {hero.transform.position.x:0.00} y {hero.transform.position.y:0.00} hp {hero.hp:0.#} energy {hero.energy:0.#} | villain hp {villain.hp:0.#}{(villain ? "" : " (gone)")}");
    }
    if (manager.kills != kills)
    {
        kills = manager.kills;
        Console.WriteLine($"  kill reported: kills {manager.kills}, score {manager.score}");
    }
    if (manager.isGameOver)
    {
        Console.WriteLine("  game over");
        break;
    }
}

void Press(string button, bool used)
{
    Console.WriteLine($"{now:0.00}s {button}: {(used ? "used" : "refused")}, hero energy {hero.energy:0.#}");
    // Find returns the first live object of that name in creation order, or null if there is none.
    GameObject shown = GameObject.Find("Message(Clone)");
    if (!used && shown) Console.WriteLine($"  message: {shown.GetComponent<Text>().text}");
}

T Unit<T>(string name, Affinity affinity, Vector2 position) where T : Hero
{
    GameObject obj = new GameObject(name);
    obj.transform.position = position;
    obj.AddComponent<Rigidbody2D>();
    obj.AddComponent<CircleCollider2D>();
    obj.AddComponent<Animator>();
    obj.AddComponent<AudioSource>();
    obj.AddComponent<StatusChecker>();
    obj.AddComponent<EffectDisplayer>();
    T unit = obj.AddComponent<T>();
    unit.affinity = affinity;
    unit.maxHp = 10;
    return unit;
}

Transform Child(string name, Transform parent, Vector2 offset)
{
    GameObject obj = new GameObject(name);
    // The parent is set first because its setter keeps the world position. Setting the offset
    // after it makes the offset relative to the parent.
    obj.transform.parent = parent;
    obj.transform.localPosition = offset;
    return obj.transform;
}

T Ability<T>(Hero unit, string name, float ahead) where T : Ability
{
    // ahead is the ability's x offset from its unit.
    T ability = Child(name, unit.transform, new Vector2(ahead, 0)).gameObject.AddComponent<T>();
    unit.abilities.Add(new NamedAbility { abilityName = name, ability = ability });
    return ability;
}

AttackHit Melee(Hero unit, string name, float ahead, float damage, float delay)
{
    AttackHit attack = Ability<AttackHit>(unit, name, ahead);
    attack.damage = damage;
    attack.activationDelay = delay;
    attack.weaponLife = 0.2f;
    // The hitbox is a radius-1 trigger, and it starts disabled. The stub's physics skips disabled
    // colliders, so the hitbox touches nothing until it is enabled.
    CircleCollider2D hitbox = attack.gameObject.AddComponent<CircleCollider2D>();
    hitbox.isTrigger = true;
    hitbox.radius = 1;
    hitbox.enabled = false;
    return attack;
}
