/*
 * Plain data that pairs an AnimationState and a node with speed factors, each starting at 1.
 */
using UnityEngine;

class AnimationSyncData
{
	public AnimationState m_state;
	public AT_Animation	node;
	public float m_desiredSpeedFactor = 1.0f;
	public float m_normalisedSpeed = 1.0f;
}
