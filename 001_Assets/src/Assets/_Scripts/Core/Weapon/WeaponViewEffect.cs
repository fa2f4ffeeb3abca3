using UnityEngine;

namespace Core.Weapon
{
    public enum EWeaponShootType
    {
        HITSCAN,
        BULLET
    }

    public enum EWeaponAnimationType
    {
        PARTICLES,
        MOVE_BACK,
        SAW,
        ROTATE
    }

    // The effect of a weapon in fire: its particles run while it fires, a shot plays them once more,
    // a ray's hits leave their effects where they hit
    public class WeaponViewEffect : MonoBehaviour
    {
        public bool m_localSpace;
        public float m_fadeTime = 1f;
        public Transform m_groundEffect;
        public Transform[] m_hitEffects;

        public bool InFire { get; private set; }

        // how far the ray reaches
        public float MaxDist { get; set; }

        public void BeginFire()
        {
            InFire = true;
            // GetComponentsInChildren skips inactive children, so particles under inactive objects
            // are not switched.
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
                particle.enableEmission = true;
        }

        // stops the particles; the effect can go once they have faded
        public float EndFire()
        {
            InFire = false;
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
                particle.enableEmission = false;
            return m_fadeTime;
        }

        public void OnShoot()
        {
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
                particle.Play();
        }

        public void CreareGroundEffect(RaycastHit hit, Vector3 dir)
        {
            CreateEffect(m_groundEffect, hit);
        }

        public void CreareHitEffect(int chunkId, RaycastHit hit, Vector3 dir)
        {
            // A chunk with no entry in m_hitEffects leaves no effect.
            if (m_hitEffects != null && chunkId < m_hitEffects.Length)
                CreateEffect(m_hitEffects[chunkId], hit);
        }

        private void CreateEffect(Transform prefab, RaycastHit hit)
        {
            if (prefab == null)
                return;
            // The effect faces along the surface normal and is removed after m_fadeTime.
            Transform effect = Instantiate(prefab, hit.point, Quaternion.LookRotation(hit.normal));
            Destroy(effect.gameObject, m_fadeTime);
        }
    }
}
