/*
 * Loads the next scene after a delay once loadLevel is set; past the last scene, nothing happens.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gotoLevel : MonoBehaviour
{
    public bool loadLevel;
    public float delay = 2f;

    public virtual void Update()
    {
        if (loadLevel == true)
        {
            StartCoroutine(LevelTransition());
            // Clearing the flag right away starts the coroutine only once for each request.
            loadLevel = false;
        }
    }

    public virtual IEnumerator LevelTransition()
    {
        yield return new WaitForSeconds(delay);
        if (Application.loadedLevel + 1 < Application.levelCount)
            Application.LoadLevel(Application.loadedLevel + 1);

    }
}
