// Stand-in for Prime31's MonoBehaviourGUI (base of the demo GUI scripts); the game uses none of its members.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
