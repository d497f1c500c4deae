/*
 * Applies cosmetic and stat choices to a hero. It swaps sprites by GameObject name, switches on
 * and tints glow trails, recolours plain trails, and writes chosen values into the Hero and its
 * four power-ups. Suit codes are single characters. Only 'S' and 'B' change any trail, and
 * ChangeTrails reacts to 'B' alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class Customizer : MonoBehaviour {
    [Header("Visual Targets")]
    public List<SpriteRenderer> sprites;
    public List<GameObjectItem> glowTrailSets;
    public List<TrailRenderer> glowTrails;
    public List<TrailRenderer> trails;

    [Header("Upgrade Targets")]
    public Hero targetChar;
    public PowerUpHealth heal;
    public PowerUpSpeed boost;
    public PowerUpCoinMag magnet;
    public PowerUpInvuln shield;
    


    /// <summary>
    /// Every renderer whose GameObject name matches gets the sprite; no match changes nothing.
    /// </summary>
    public void ChangeSprite(string objectName, Sprite newSprite) {
        foreach (SpriteRenderer rend in sprites) {
            if (rend.gameObject.name == objectName) {
                rend.sprite = newSprite;
            }
        }
    }

    public void ActivateTrails(Color startColor, Color endColor) {
        foreach (TrailRenderer rend in glowTrails) {
            rend.gameObject.SetActive(true);
            rend.startColor = startColor;
            rend.endColor = endColor;
        }
    }

    /// <summary>
    /// Only the set with a matching name is touched. 'S' turns its trails on in translucent red,
    /// 'B' turns them on in opaque yellow-green, and any other code leaves them as they were.
    /// </summary>
    public void ActivateTrails(string trailSet, char suitCode) {
        foreach (GameObjectItem item in glowTrailSets) {
            if (item.name == trailSet) {
                foreach (GameObject trail in item.objects) {
                    if (suitCode == 'S') {
                        trail.SetActive(true);
                        // Each object in the set must carry a TrailRenderer.
                        trail.GetComponent<TrailRenderer>().startColor = new Color(1, 0, 0, 0.4f);
                        trail.GetComponent<TrailRenderer>().endColor = new Color(1, 0, 0, 0.4f);
                    }
                    if (suitCode == 'B') {
                        trail.SetActive(true);
                        trail.GetComponent<TrailRenderer>().startColor = new Color(0.3f, 1, 0);
                        trail.GetComponent<TrailRenderer>().endColor = new Color(0.3f, 1, 0);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 'B' makes every trail a faint black that fades to fully clear.
    /// </summary>
    public void ChangeTrails(char suitCode) {
        foreach (TrailRenderer rend in trails) {
            if (suitCode == 'B') {
                rend.startColor = new Color(0, 0, 0, 0.15f);
                rend.endColor = Color.clear;
            }
        }
    }

    public void SetupHero(float health, float energy, float healAmount, float boostDuration, float magnetDuration, float shieldDuration) {
        // maxHp and hp are both set, so the hero starts full; BaseUnit.Start also resets hp to
        // maxHp. Energy only gets its maximum here, because Start fills it.
        targetChar.maxHp = health;
        targetChar.hp = health;

        targetChar.maxEnergy = energy;

        heal.healAmount = healAmount;

        // The boost's status lasts one second beyond the power-up, e.g. a 5 s boost gives a status
        // with 6 s left.
        boost.endPeriod = boostDuration;
        boost.duration = boostDuration;
        boost.effect.timeLeft = boostDuration + 1;

        magnet.duration = magnetDuration;

        shield.duration = shieldDuration;
        // The shield's status time matches its duration exactly.
        shield.effect.timeLeft = shieldDuration;


    }
}
