/*
 * Animates a weapon model. BeginFire runs AnimateFire in a loop, PlayFireAnimation runs it once,
 * and EndFire stops every coroutine and resets the local position. The animation type selects a
 * recoil ping-pong, a spinning first child or a rotating element. Particle weapons are switched
 * instead through SetModuleActive, using the particles that Start collects.
 */
using System.Collections;
using UnityEngine;

namespace Core.Weapon
{
    public class WeaponView : MonoBehaviour
	{

		public Transform m_bulletSpawnPoint;

		public EWeaponAnimationType m_animType;
		public float m_animationPower;
		public float m_animationTime;
		public Transform m_animationElement;
        public Transform m_reflectModel;
        public Vector3 m_spawnElerAngles;

        ParticleSystem[] m_arParticles;
        private void Start()
        {
            // Only the PARTICLES type fills m_arParticles, and SetModuleActive iterates over that
            // array.
            if(m_animType == EWeaponAnimationType.PARTICLES)
            {
                m_arParticles = m_animationElement.GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in m_arParticles)
                {
                    particle.gameObject.SetActive(false);
                    particle.enableEmission = false;
                }
            }
        }

        public void Init(bool isRigth)
        {
            // Mirrors the reflect model on z only when isRigth is true.
            if (m_reflectModel != null && isRigth)
            {
                m_reflectModel.localScale = new Vector3(1, 1, -1);
            }
        }

		public void BeginFire()
		{
			StartCoroutine(AnimateFire(true));
		}

		public void EndFire()
		{
            StopAllCoroutines();
			transform.localPosition = Vector3.zero;
		}

        public void PlayFireAnimation()
        {
            StartCoroutine(AnimateFire(false));
        }

        public void SetModuleActive(bool active) {
            if(active){
                foreach (var particle in m_arParticles) {
                    particle.gameObject.SetActive(true);
                    particle.enableEmission = true;
                }
            } else {                   
                foreach (var particle in m_arParticles) particle.enableEmission = false;
            }
        }

        IEnumerator AnimateFire(bool loop)
        {
			// Waits one frame before animating.
			yield return null;

			if (m_animType == EWeaponAnimationType.MOVE_BACK)
			{
				Vector3 offset = new Vector3(m_animationPower, 0f, 0f);
				float startTime = Time.time;

				while (true)
				{
					// The position goes out and back along x. For example, with power 0.2 and time
					// 0.1 it reaches 0.2 at 0.1 seconds and returns at 0.2 seconds; a single play
					// ends then.
					transform.localPosition = Vector3.Lerp(Vector3.zero, offset, Mathf.PingPong(Time.time - startTime, m_animationTime) / m_animationTime);

					if (!loop && Time.time - startTime > m_animationTime * 2f)
					{
						transform.localPosition = Vector3.zero;
						yield break;
					}

					yield return null;
				}
			}

			if (m_animType == EWeaponAnimationType.SAW)
			{
				var saw = m_animationElement.GetChild(0);

				float startTime = Time.time;

				while (loop || Time.time - startTime < m_animationTime * 2f)
				{
					// The angle is minus Time.time times m_animationTime, so the spin rate is
					// m_animationTime degrees per second; a single play lasts twice
					// m_animationTime.
					saw.localRotation = Quaternion.Euler(0f, 0f, -Time.time * m_animationTime);

					yield return null;
				}
			}

			if (m_animType == EWeaponAnimationType.ROTATE)
			{
				// ROTATE animates only when looping; a single play ends without any movement.
				while (loop)
				{
					m_animationElement.localRotation = Quaternion.Euler(Time.time * m_animationTime, 0f, 0f);
					yield return null;
				}
			}
        }
    }
}
