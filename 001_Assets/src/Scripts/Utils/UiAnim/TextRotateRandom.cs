/*
 * An effect asset that sets the Text's z rotation to a random angle from m_pitch on each play. The
 * angle replaces the previous rotation rather than adding to it.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Utils.UiAnim
{
    [CreateAssetMenu(menuName = "Text Effects/Random rotate")]
    public class TextRotateRandom : TextChangeEffect
    {
        [MinMaxRange(-180, 180)]
        public RangedFloat m_pitch;
        public override void Play(Text source)
        {
            if (!source.gameObject.activeInHierarchy) return;
            source.transform.rotation = Quaternion.Euler(0, 0, m_pitch.GetRandom());
        }
    }
}
