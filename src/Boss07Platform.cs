/*
 * Lowers the boss from 50 units above a spot and has it attack and throw a fireball after
 * fireBallDelay. After stayTime it raises the boss back and hides it unless it died. A dead boss
 * is never raised.
 */
using UnityEngine;
using System.Collections;

public class Boss07Platform : MonoBehaviour {
	
	public float upDownSpeed = 50;
	public float stayTime = 2;
	public float fireBallDelay = 1;
	
	//used interval data caches 
	private Boss07 boss07;
	private GameObject boss;
	
	void Awake()
	{
		////////
		boss = transform.GetChild(0).gameObject;
		// The boss object is the first child, and its Boss07 sits on a child named "boss 07".
		boss07 = boss.transform.FindChild("boss 07").GetComponent<Boss07>();
	}
	
	public void Appear(Transform spotTrans, int dir)
	{
		StartCoroutine(ExeAppear(spotTrans, dir));
	}
	
	IEnumerator ExeAppear(Transform spotTrans, int dir)
	{
		//如果boss死亡则不能被激活
		if( boss07.att.hp <= 0)
		{
			yield break;
		}
		
		boss.SetActive(true);
		
		boss07.SetDir(dir);
		
		Vector3 target = spotTrans.position + Vector3.up * 50;
		// MoveTowards reaches the spot exactly, so the equality ends the descent.
		transform.position = target;
		//下降
		while(transform.position != spotTrans.position)
		{
			transform.position = Vector3.MoveTowards(transform.position, spotTrans.position, upDownSpeed * Time.deltaTime);
			yield return 1;
		}
		
		//须有, 起到boss07授权的作用，非常重要，AI伊始也是他授权的
		boss07.Appear(spotTrans);
		
		//等待发射
		yield return new WaitForSeconds(fireBallDelay);
		//开火
		boss07.ThrowFireBall();
		
		yield return new WaitForSeconds(stayTime);
		
		//还原
		while(transform.position != target)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, upDownSpeed * Time.deltaTime);
			yield return 1;
		}
		
		//Boss未死亡则关闭
		if(boss07.att.hp > 0)
		{
			boss.SetActive(false);
		}
	}
}
