// Stand-in for the Prime31 plug-ins' manager base (a MonoBehaviour).
using UnityEngine;

namespace Prime31 {
	public class AbstractManager : MonoBehaviour {
	}
}
