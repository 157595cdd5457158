using UnityEngine;

public class AnimatorControl : MonoBehaviour 
{
	
	////////////////////////////////////////////////////////////////
	
	//unity object root @ animatorController
	private Animator animator;
	
	//called before any update function
	void Awake() 
	{
		//apply variables
		animator = GetComponent<Animator>();
	}
	
	//This function can override the root movement of an object
	void OnAnimatorMove() 
	{
		//apply movement
		AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
		
		// gets current rotation of animation
		transform.rotation = animator.rootRotation;		
		
		//conditions to be consistent with the normal monster walking 
		Vector3 pos = new Vector3();
		{
			// The root position is used by default; in the Walk state the parent's position is
			// copied instead, so a walking monster stays on the path its parent moves.
			pos = animator.rootPosition;
			if(currentBaseState.IsName("Walk"))
			{
				pos = transform.parent.position;
			}
		}
		
		// Objects named with monster04 keep the animated rotation but never take the root
		// position.
		if(!gameObject.name.Contains("monster04"))
		{
			transform.position = pos;
		}
	}
	
	void throwattack()	
	{
	
	}
	
	void attack()
	{
		
	}
}
