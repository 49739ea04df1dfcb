/*
 * Hides any glow sprite switched off in the inspector, then fires the Animator's "startPulsating"
 * trigger after a random delay of zero to two seconds.
 */
using UnityEngine;

public class ArmIndicatorShine : MonoBehaviour
{
	public SpriteRenderer westGlow;
	public SpriteRenderer eastGlow;
	public bool westGlowEnabled = true;
	public bool eastGlowEnabled = true;
    
    Animator myAnim;
    
	void Start ()
	{
		myAnim = GetComponent<Animator>();
		
		if(!westGlowEnabled){
			westGlow.enabled = false;
		}
		if(!eastGlowEnabled){
			eastGlow.enabled = false;
		}
		
		Invoke("StartPulsating", Random.Range(0f,2f));
	}
	
	
	void StartPulsating(){
		myAnim.SetTrigger("startPulsating");
	}
	
	
}
