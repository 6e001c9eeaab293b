/*
 * Destroys its object on start when Unity logging is disabled, otherwise resets its scale; close()
 * destroys it.
 */
using UnityEngine;

public class AlertCheck : MonoBehaviour
{
	private void Start()
	{
		checkParam();
	}

	private void checkParam()
	{
		if (!Debug.unityLogger.logEnabled)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			base.transform.localScale = Vector3.one;
		}
	}

	public void close()
	{
		Object.Destroy(base.gameObject);
	}
}
