using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The scene is one per process, as in the engine, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds units in a fresh scene and steps it at 60 frames a second, as the engine would.
/// </summary>
public abstract class World
{
    protected const float Frame = 1f / 60;

    protected World()
    {
        Scene.Clear();
    }

    protected static void Run(float seconds)
    {
        for (float t = Frame / 2; t < seconds; t += Frame)
        {
            Scene.Step(Frame);
        }
    }

    protected static GameObject Obj(string name, Vector2 position, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.position = position;
        return obj;
    }

    /// <summary>A unit with the components its scripts look up, weightless, 10 hp and 10 energy.</summary>
    protected static T Unit<T>(Affinity affinity, Vector2 position) where T : BaseUnit
    {
        GameObject obj = Obj(typeof(T).Name, position);
        obj.AddComponent<Rigidbody2D>().gravityScale = 0;
        obj.AddComponent<CircleCollider2D>();
        obj.AddComponent<Animator>();
        obj.AddComponent<AudioSource>();
        obj.AddComponent<StatusChecker>();
        obj.AddComponent<EffectDisplayer>();
        T unit = obj.AddComponent<T>();
        unit.affinity = affinity;
        unit.maxHp = 10;
        unit.spawnInvulnerability = 0;
        return unit;
    }

    /// <summary>An ability on a child of the unit, named in a hero's list.</summary>
    protected static T Skill<T>(BaseUnit unit, string name) where T : Ability
    {
        T ability = Obj(name, unit.transform.position, unit.transform).AddComponent<T>();
        if (unit is Hero hero)
        {
            hero.abilities.Add(new NamedAbility { abilityName = name, ability = ability });
        }
        return ability;
    }

    protected static T Condition<T>(Ability ability) where T : Condition
    {
        T condition = ability.gameObject.AddComponent<T>();
        ability.activationConditions.Add(condition);
        return condition;
    }

    /// <summary>An object marked as a template (prefab).</summary>
    protected static GameObject Template(string name)
    {
        return Scene.Template(new GameObject(name));
    }

    /// <summary>A weightless bullet template of radius 0.2 that deals 3 damage.</summary>
    protected static GameObject Bullet(int energyCost, Vector2 launchForce)
    {
        GameObject template = Template("bullet");
        template.AddComponent<ObjectDestroyer>();
        template.AddComponent<Rigidbody2D>().gravityScale = 0;
        template.AddComponent<CircleCollider2D>().radius = 0.2f;
        Bullet bullet = template.AddComponent<Bullet>();
        bullet.damage.damage = 3;
        bullet.energyCost = energyCost;
        bullet.launchForce = launchForce;
        return template;
    }

    /// <summary>A melee attack of the unit with a switched-off trigger hitbox of radius 1, this far ahead.</summary>
    protected static T Melee<T>(BaseUnit unit, string name, float ahead, float damage) where T : AttackHit
    {
        T attack = Skill<T>(unit, name);
        attack.transform.localPosition = new Vector2(ahead, 0);
        attack.damage = damage;
        CircleCollider2D box = attack.gameObject.AddComponent<CircleCollider2D>();
        box.isTrigger = true;
        box.radius = 1;
        box.enabled = false;
        return attack;
    }

    /// <summary>A message manager whose template floats up at 1 and fades at 10 a second.</summary>
    protected static GameObject Messages()
    {
        GameObject message = Template("message");
        MessageRemover remover = message.AddComponent<MessageRemover>();
        remover.text = message.AddComponent<UnityEngine.UI.Text>();
        remover.moveUpRate = 1;
        remover.alphaRate = 10;
        Obj("messages", Vector2.zero).AddComponent<MessageManager>().messageTemplate = message;
        return message;
    }

    /// <summary>A dodge whose status is a short invulnerability, with a cooldown when one is given.</summary>
    protected static MoveDodging Dodge(Hero hero, string name, float cooldown = 0)
    {
        MoveDodging dodge = Skill<MoveDodging>(hero, name);
        dodge.effect.effect = StatusEffect.Invulnerable;
        if (cooldown > 0)
        {
            Condition<ConditionCd>(dodge).cooldown = cooldown;
        }
        return dodge;
    }

    /// <summary>Flat ground whose top is at y -0.5, on the "Environment" layer.</summary>
    protected static GameObject Ground()
    {
        GameObject ground = Obj("ground", new Vector2(0, -1000.5f));
        ground.layer = LayerMask.NameToLayer("Environment");
        ground.AddComponent<CircleCollider2D>().radius = 1000;
        return ground;
    }

    /// <summary>A status as the inspector would hold it; the class has only a copy constructor.</summary>
    protected static StatusInfo Status(StatusEffect effect, float time)
    {
        StatusInfo info = (StatusInfo)RuntimeHelpers.GetUninitializedObject(typeof(StatusInfo));
        info.effect = effect;
        info.timeLeft = time;
        return info;
    }

    /// <summary>A villain with its ground probe and a melee attack named "hit" that winds up for 0.5 s.</summary>
    protected static Villain Villain(Vector2 position, out AttackHit attack)
    {
        Villain villain = Unit<Villain>(Affinity.Enemy, position);
        villain.groundPos = Obj("feet", position, villain.transform).transform;
        villain.mainAttackName = "hit";
        villain.mainRange = 1.5f;
        attack = Melee<AttackHit>(villain, "hit", 0, 3);
        attack.activationDelay = 0.5f;
        attack.GetComponent<CircleCollider2D>().radius = 1.5f;
        Condition<ConditionCd>(attack).cooldown = 3;
        return villain;
    }
}
