/*
 * Declares an empty component type that derives from Prime31's MonoBehaviourGUI.
 */
using UnityEngine;
using Prime31;


public class SocialNetworkFunctions : MonoBehaviourGUI
{
}
