/*
 * Spreads callbacks over frames. SteppedCollection groups callbacks into SteppedDetails buckets by
 * frames between updates, and each bucket runs a fractional number of its callbacks per frame in
 * round-robin order. Each callback receives the time accumulated since its own last run, so
 * ExecuteSteppedUpdate must be called once per frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Stepped
{
	internal class SteppedFunctionWrapper
	{
		public SteppedUpdateFunction function;
		public float timeDeltaSinceLastUpdate;
		public bool useGameTime;
	}

	internal class SteppedDetails
	{
		public Type type;
		public List<SteppedFunctionWrapper> functions = new List<SteppedFunctionWrapper>();

		public float framesBetweenUpdates = 1.0f;

		private float _numToExecuteEachFrame;
		private float _totalExecutionCounter;
		private int _executionCounter;

		public void AddFunction(SteppedUpdateFunction function, bool useGameTime = false)
		{				
			SteppedFunctionWrapper newFunctionWrapper = new SteppedFunctionWrapper();
			newFunctionWrapper.function = function;
			newFunctionWrapper.useGameTime = useGameTime;

			functions.Add(newFunctionWrapper);

			// An int divided by a float gives a fractional rate, so 2 callbacks every 4 frames
			// gives 0.5 per frame. The counters restart so the round-robin begins at index 0.
			_numToExecuteEachFrame = functions.Count / framesBetweenUpdates;
			
			_totalExecutionCounter = 0.0f;
			_executionCounter = 0;
		}
		
		public void RemoveFunction(SteppedUpdateFunction function)
		{
			int indexToRemove = -1;

			for (int i=0; i<functions.Count; i++)
			{
				if (functions[i].function == function)
				{
					indexToRemove = i;
					break;
				}					
			}

			if (indexToRemove != -1)
			{
				functions.RemoveAt(indexToRemove);

				_numToExecuteEachFrame = functions.Count / framesBetweenUpdates;
				
				_totalExecutionCounter = 0.0f;
				_executionCounter = 0;
			}
		}
		
		public void ExecuteSteppedUpdate()
		{		
			int updateCount = functions.Count;
			
			// bail if we don't have anything to update
			if (updateCount == 0) return;

			for (int i=0; i<updateCount; i++)
			{
				// Every callback gains the frame delta each frame, whether or not it runs.
				if (functions[i].useGameTime)
				{
					functions[i].timeDeltaSinceLastUpdate += GameTime.deltaTime;
				}
				else
				{
					functions[i].timeDeltaSinceLastUpdate += Time.deltaTime;
				}
			}
			
			// in case we don't supply enough frequency, ensure that our count always increments by at least one
			if (_numToExecuteEachFrame == 0.0f)
			{
				_numToExecuteEachFrame = 1.0f;
			}
			
			
			_totalExecutionCounter += _numToExecuteEachFrame;
			// With rate 0.5 and 2 callbacks, the totals 0.5, 1.0, 1.5 and 2.0 give targets 0, 1, 1
			// and 2, so callback 0 runs on frame 2 and callback 1 on frame 4.
			int targetExecutionCount = (int)Mathf.Floor(_totalExecutionCounter);
			
			while (_executionCounter < targetExecutionCount)
			{
				try
				{
					int updateIndex = 0;
					
					if (updateCount > 0)
					{
						// A rate above one per callback wraps: rate 4 with 2 callbacks runs
						// indexes 0, 1, 0, 1 in one frame, and the repeats receive a zero delta.
						updateIndex = _executionCounter % updateCount;
					}

					SteppedFunctionWrapper wrapper = functions[updateIndex];

					wrapper.function.Invoke(wrapper.timeDeltaSinceLastUpdate);

					wrapper.timeDeltaSinceLastUpdate = 0;

				}				
				catch (Exception exc)
				{
					// A throwing callback is logged, keeps its accumulated time and still advances
					// the counter.
					DebugUtils.LogError(exc);
				}
				
				_executionCounter++;
			}
			
			// After a full pass both counters reset, so the next pass starts at index 0.
			if (_executionCounter >= functions.Count)
			{
				_executionCounter = 0;
				_totalExecutionCounter = 0;
			}
		}
	}

	internal class SteppedCollection
	{
		/// <summary>
		/// Buckets are keyed by the exact float frame count.
		/// </summary>
		private Dictionary<float, SteppedDetails> _collection = new Dictionary<float, SteppedDetails>();

		public void Add(Type type, SteppedUpdateFunction function, float framesBetweenUpdates, bool useGameTime = false)
		{
			if (framesBetweenUpdates == 0)
			{
				DebugUtils.LogError("framesBetweenUpdates was zero!");
				return;
			}

			SteppedDetails details = null;

			// first let's find if the function is already there
			RemoveFunction(function);
			
			// The callback has already been removed from every bucket, so it sits in one bucket
			// only and re-adding it moves it. The bucket's type comes from whichever caller
			// creates it.
			if (!_collection.ContainsKey(framesBetweenUpdates))
			{
				// if not - create a new collection
				details = new SteppedDetails();
				details.framesBetweenUpdates = framesBetweenUpdates;
				details.type = type;
				_collection.Add(framesBetweenUpdates, details);
			}
			
			details = _collection[framesBetweenUpdates];
			
			details.AddFunction(function, useGameTime);
		}
		
		public void RemoveFunction(SteppedUpdateFunction function)
		{	
			// loop over all of our functions to unregister it if it's there
			foreach (KeyValuePair<float, SteppedDetails> entry in _collection)
			{
				entry.Value.RemoveFunction(function);
			}
		}

		public void ExecuteSteppedUpdate()
		{
			// loop over the dictionary and update each function based on how many times we need to in a certain frame
			foreach (KeyValuePair<float, SteppedDetails> entry in _collection)
			{
				entry.Value.ExecuteSteppedUpdate();					
			}	
		}
	}
}
