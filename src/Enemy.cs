/*
 * Holds an enemy's health, speed and status effects, with health scaled by the wave's multiplier
 * at Start. All damage goes through TakeDamage, which credits the turret with at most the health
 * actually removed and calls Die only once. Die pays the enemy's worth and lowers the alive count.
 * Burn and Poison are coroutines that each deal five ticks, 1.5 seconds apart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class Enemy : MonoBehaviour
{
    [HideInInspector]
    public float speed;
    public float startSpeed = 10f;
    public float startHealth = 100;
    public int worth = 50;
    public float health;
    public bool isAirUnit;
    private bool isDead;
    public bool isBoss;
    public GameObject deathEffect;
    [System.NonSerialized]
    public static string enemyName;
    public bool isBurned;
    public GameObject burnEffect;
    public bool isPoisoned;
    public GameObject poisonEffect;
    [Header("Unity Stuff")]
    public Image healthBar;
    [System.NonSerialized]
    public bool reachedEnd;

    public virtual void Start()
    {
        speed = startSpeed;
        health = startHealth * WaveSpawner.healthMultiplier;
    }

    public virtual void TakeDamage(float amount, Turret turret)
    {
        // Only health that is actually removed counts toward the turret's total, so 80 damage
        // against 30 health adds 30.
        if (amount > health)
        {
            turret.turretTotalDamage += health;
        }
        else
        {
            turret.turretTotalDamage += amount;
        }
        health -= amount;
        // The fill is the remaining health divided by the scaled starting health.
        healthBar.fillAmount = health / (startHealth * WaveSpawner.healthMultiplier);

        // isDead stops a second Die call when more damage lands before the object is destroyed.
        if (health <= 0 && !isDead)
        {
            Die();
        }
    }

    public virtual void Die()
    {
        isDead = true;

        PlayerStats.Money += worth;
        WaveSpawner.EnemiesAlive--;

        GameObject effect = Instantiate(deathEffect, transform.position + deathEffect.transform.position, Quaternion.identity);
        Destroy(effect, 3f);

        Destroy(gameObject);
    }

    public virtual void Slow(float pct)
    {
        // A pct of 0.3 on startSpeed 10 gives speed 7; EnemyMovement puts speed back to startSpeed
        // every frame, so a slow must be reapplied each frame to last.
        speed = startSpeed * (1 - pct);
    }

    public virtual IEnumerator Burn(float amt, Turret _turret)
    {
        isBurned = true;

        // i runs from 0 to 4, giving five ticks over 7.5 seconds. Unlike Poison, this loop keeps
        // waiting after the enemy dies or reaches the end and only skips the damage.
        for (int i = 0; i <= 4; i++)
        {
            yield return new WaitForSeconds(1.5f);
            if (!isDead && !reachedEnd)
            {
                GameObject effect = Instantiate(burnEffect, transform.position, Quaternion.identity);
                TakeDamage(amt, _turret);
                Destroy(effect, 3f);
            }
        }
        if (!isDead)
        {
            isBurned = false;
        }
    }

    public virtual IEnumerator Poison(float poisonAmt, Turret _turret)
    {
        isPoisoned = true;

        for (int i = 0; i <= 4; i++)
        {
            yield return new WaitForSeconds(1.5f);
            if (!isDead && !reachedEnd)
            {
                GameObject effect = Instantiate(poisonEffect, transform.position, Quaternion.identity);
                TakeDamage(poisonAmt, _turret);
                Destroy(effect, 2f);
            }
            else
            {
                yield break;
            }
        }
        if (!isDead)
        {
            isPoisoned = false;
        }
    }
}
