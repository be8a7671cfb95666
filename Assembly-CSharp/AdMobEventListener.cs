/*
 * Declares an empty Unity component with no fields, methods or event handlers.
 */
using Prime31;
using UnityEngine;


public class AdMobEventListener : MonoBehaviour
{
}
