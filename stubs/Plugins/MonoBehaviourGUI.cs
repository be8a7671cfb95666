// Stand-in for the Prime31 plug-ins' GUI base (a MonoBehaviour).
using UnityEngine;

namespace Prime31 {
	public class MonoBehaviourGUI : MonoBehaviour {
	}
}
