/*
 * Waits one second after the scene starts, then loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadMainScena : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(1);
	}
}
