/*
 * Base component that registers a subclass's SteppedUpdate with SteppedUpdateManager while
 * enabled, keyed by its runtime type and passing stepFrequency as the frames between updates.
 */
using UnityEngine;

namespace Framework
{
	public abstract class SteppedBehaviour : MonoBehaviour 
	{
		[SerializeField] private float _defaultStepFrequency = 1.0f;
		
		public virtual float stepFrequency 
		{
			get
			{
				return _defaultStepFrequency;
			}
			set
			{
				_defaultStepFrequency = value;
				
				// Changing the value re-registers so the manager recomputes the rate; while
				// disabled or with no manager, the new value only applies at the next OnEnable.
				if (enabled && SteppedUpdateManager.hasInstance)
				{
					SteppedUpdateManager.instance.UnregisterSteppedUpdate(GetType(), SteppedUpdate);
					SteppedUpdateManager.instance.RegisterSteppedUpdate(GetType(), SteppedUpdate, stepFrequency);
				}
			}
		}
		
		private void OnEnable()
		{
			if (SteppedUpdateManager.hasInstance)
			{
				SteppedUpdateManager.instance.RegisterSteppedUpdate(GetType(), SteppedUpdate, stepFrequency);
			}
		}
		
		private void OnDisable()
		{
			if (SteppedUpdateManager.hasInstance)
			{
				SteppedUpdateManager.instance.UnregisterSteppedUpdate(GetType(), SteppedUpdate);
			}
		}
		
		protected abstract void SteppedUpdate(float timeDelta);
	}
}
