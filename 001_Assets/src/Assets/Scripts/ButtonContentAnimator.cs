/*
 * Button that moves its child RectTransforms down 9 units while it is held with the pointer over
 * it. It moves them back when the pointer leaves or is released. This happens only when the
 * transition is SpriteSwap. m_bPressed records whether the button is held. m_bInAnim records
 * whether the children are currently shifted, so each downward shift is undone by exactly one
 * upward shift.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace UI
{
    public class  ButtonContentAnimator: Button
{
		private bool m_bPressed = false;
		/// <summary>
		/// True while the children sit 9 units lower; it guards against shifting them twice in the
		/// same direction.
		/// </summary>
		private bool m_bInAnim = false;

		private AudioSource m_audio;

        protected override void Awake()
        {
			base.Awake();
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			m_bPressed = true;
			m_bInAnim = true;

			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				RectTransform childr = child as RectTransform;
				if (childr != null && transition == Transition.SpriteSwap)
				{
					childr.localPosition = childr.localPosition + new Vector3(0, -9, 0);
				}
			}

			base.OnPointerDown(eventData);
		}

		public override void OnPointerEnter(PointerEventData eventData)
		{
			// Moving back over the button while it is still held shifts the children down again.
			if (m_bPressed && !m_bInAnim)
			{
				m_bInAnim = true;

				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					RectTransform childr = child as RectTransform;
					if (childr != null && transition == Transition.SpriteSwap)
					{
						childr.localPosition = childr.localPosition + new Vector3(0, -9, 0);
					}
				}
			}
			base.OnPointerEnter(eventData);
		}
        public override void OnPointerExit(PointerEventData eventData)
		{
			// Leaving while held restores the children but keeps m_bPressed, so re-entering can
			// shift them again.
			if (m_bPressed && m_bInAnim)
			{
				m_bInAnim = false;

				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					RectTransform childr = child as RectTransform;
					if (childr != null && transition == Transition.SpriteSwap)
					{
						childr.localPosition = childr.localPosition + new Vector3(0, 9, 0);
					}
				}
			}
			base.OnPointerExit(eventData);
		}
        public override void OnPointerUp(PointerEventData eventData)
		{
			m_bPressed = false;

			// If the pointer already left, the children were restored on exit and nothing moves
			// here.
			if (m_bInAnim)
			{
				m_bInAnim = false;

				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					RectTransform childr = child as RectTransform;
					if (childr != null && transition == Transition.SpriteSwap)
					{
						childr.localPosition = childr.localPosition + new Vector3(0, 9, 0);
					}
				}
			}

			base.OnPointerUp(eventData);
		}
	}

	
}
