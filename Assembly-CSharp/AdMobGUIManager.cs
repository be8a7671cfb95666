/*
 * Declares an empty subclass of MonoBehaviourGUI that adds no members or behaviour.
 */
using UnityEngine;
using Prime31;


public class AdMobGUIManager : MonoBehaviourGUI
{
}
