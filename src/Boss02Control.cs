/*
 * Moves an object in a loop: it picks a random spot, starts at upHeight above it, and descends
 * until it reaches the spot exactly. It sways between two rotations for downStayTime and rises
 * back to upHeight. Then it waits upStayTime and repeats.
 */
using UnityEngine;
using System.Collections;

public class Boss02Control : MonoBehaviour {
	
	public Vector3 rotateFrom;
	public Vector3 rotateTo;
	public float rotateSpeed;
	private Vector3 currentRotate;
	
	public float upDownSpeed;
	public float downStayTime;
	public float upStayTime;
	public float upHeight;
	
	//随机选择点
	public Transform[] spots;
	private Transform currentSpot;
	
	private bool doRotate = false;
	
	void Awake()
	{
		//做初始化
		SetState();
	}
	
	//////////////////
	
	void SetState()
	{
		currentSpot = spots[UnityEngine.Random.Range(0, spots.Length)];
		Vector3 pos = currentSpot.position;
		pos.y = upHeight;
		transform.position = pos;
		transform.localEulerAngles = Vector3.zero;
		StartCoroutine(ExeLogic() );
	}
	
	
	IEnumerator ExeLogic()
	{
		while(transform.position != currentSpot.position )
		{
			transform.position = Vector3.MoveTowards(transform.position, currentSpot.position, upDownSpeed * Time.deltaTime);
			yield return 1;
		}
		float timer = 0;
		while(timer < downStayTime)
		{
			// abs(sin(1.57 + t*rotateSpeed)) starts near 1, so the sway begins at rotateTo and
			// swings to rotateFrom and back; the rise then follows the last tilted up axis.
			transform.localEulerAngles = Vector3.Lerp(rotateFrom, rotateTo, Mathf.Abs(Mathf.Sin(1.57f + timer * rotateSpeed)) );
			timer += Time.deltaTime;
			yield return 1;
		}
		while(transform.position.y < upHeight)
		{
			transform.position += transform.up * upDownSpeed * Time.deltaTime;
			yield return 1;
		}
		yield return new WaitForSeconds(upStayTime);
		SetState();
	}
	
}
