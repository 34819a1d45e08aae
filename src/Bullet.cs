/*
 * Moves a projectile each frame toward the target set by Seek and applies damage on arrival,
 * crediting the firing turret through Enemy.TakeDamage. With a positive explosionRadius it damages
 * every collider tagged Enemy inside that sphere; otherwise it damages only the target.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Bullet : MonoBehaviour
{
    private Transform target;
    public float speed = 50f;
    public float explosionRadius;
    public GameObject impactEffect;
    public float damage = 50;
    private Turret turret;

    public virtual void Seek(Transform _target, Turret _turret)
    {
        target = _target;
        turret = _turret;
    }

    public virtual void Update()
    {
        // If the target is destroyed before impact, for example by another shot, the bullet
        // removes itself.
        if (target == null)
        {
            Destroy(gameObject);
        }
        else
        {
            var dir = target.position - transform.position;
            float updateDistance = speed * Time.deltaTime;
            // The bullet hits when this frame's step would reach or pass the target. At speed 50
            // and 0.02 seconds per frame the step is 1 unit, so any remaining distance of 1 or
            // less counts as a hit instead of overshooting.
            if (dir.magnitude <= updateDistance)
            {
                HitTarget();
            }
            else
            {
                transform.Translate(dir.normalized * updateDistance, Space.World);
                transform.LookAt(target);
            }
        }
    }

    public virtual void HitTarget()
    {
        GameObject effect = Instantiate(impactEffect, transform.position, transform.rotation);
        Destroy(effect, 2f);
        if (explosionRadius > 0f)
        {
            Explode();
        }
        else
        {
            Damage(target);
        }
        Destroy(gameObject);
    }

    public virtual void Damage(Transform enemy)
    {
        // Objects without an Enemy component are skipped.
        Enemy e = enemy.GetComponent<Enemy>();
        if (e != null)
        {
            e.TakeDamage(damage, turret);
        }
    }

    public virtual void Explode()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider collider in colliders)
        {
            if (collider.tag == "Enemy")
            {
                Damage(collider.transform);
            }
        }
    }

    public virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
