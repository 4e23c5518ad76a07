/*
 * Enumerates node kinds such as root, output, blend, animation, state machine, transition and
 * pose.
 */
using UnityEngine;

// Node definitions
// //////////////////////////////////////////////////////////

public enum AT_NodeType
{
	kRoot,
    kOutput,
    kBlend,
    kAnimation,
    kAnimationState,
    kBlendGraph,
    kCustom,
    kStateMachine,
    kTransition,
    kBlendContainer,
    kAdditiveBlend,
    kBlendStateMachine,
    kPose
}
