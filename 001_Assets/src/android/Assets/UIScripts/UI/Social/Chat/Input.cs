/*
 * An InputField that, after the base submit handling, calls the onSubmit action if one is
 * assigned.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Social.Chat
{
	public class Input : InputField
	{
		public Action onSubmit;

		public override void OnSubmit(BaseEventData eventData)
		{
			base.OnSubmit(eventData);
			if (onSubmit != null)
			{
				onSubmit();
			}
		}
	}
}
