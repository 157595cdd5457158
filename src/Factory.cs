using UnityEngine;
using System.Collections;

/// <summary>
/// 工厂
/// </summary>
public class Factory : MonoBehaviour {

	/// <summary>
	/// 工厂的self
	/// </summary>
	private static Factory self;
	/// <summary>
	/// 工厂的self
	/// </summary>
	public static Factory Self{
		get{
			// Creates a host GameObject on first access, so callers never get null.
			if(self == null){
				self = new GameObject("Factory").AddComponent<Factory>();
			}
			return self;
		}
	}

	/// <summary>
	/// 销毁该物体到delay时间后 销毁
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	public void DestroyDelay(GameObject go,float delay){
		// The coroutine runs on the Factory object, so destroying Factory cancels pending
		// removals.
		StartCoroutine(ExeDestroyDelay(go,delay));
	}

	/// <returns>
	/// 执行操作
	/// </returns>
	/// <param name='go'>
	/// Go.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	IEnumerator ExeDestroyDelay(GameObject go,float delay){
		// Destroy runs even if go was already destroyed elsewhere in the meantime.
		yield return new WaitForSeconds(delay);
		Destroy(go);
	}
}
