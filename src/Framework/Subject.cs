/*
 * Observer list that calls every attached function with each notified event, in attach order.
 * Attach ignores a function that is already present, and Detach ignores one that is absent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework
{
	public class Subject<T>
	{
		public delegate void nFunc(T notifyEvent);
		public delegate void AttachFunc(nFunc func);
		public delegate void DetachFunc(nFunc func);
		
		List<nFunc> m_attachedFunctions = new List<nFunc>();
		
		public Subject()
		{
		}
		
		public void Attach(nFunc func)
		{
			if (!m_attachedFunctions.Contains(func))
			{
				m_attachedFunctions.Add(func);
			}
		}
		
		public void Notify(T notifyEvent)
		{
			// A handler that attaches or detaches on this subject during Notify changes the list
			// in the middle of the foreach, which throws InvalidOperationException.
			foreach (nFunc attachedFunction in m_attachedFunctions)
			{
				attachedFunction(notifyEvent);
			}
		}
		
		public void Detach(nFunc func)
		{
			if (m_attachedFunctions.Contains(func))
			{
				m_attachedFunctions.Remove(func);
			}
		}
	}
}
