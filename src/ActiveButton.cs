using UnityEngine;

// the button being pressed
public class ActiveButton {
	
	public Transform buttonT;
	public Vector3 scale;
	public int buttonType;
	public int buttonIndex;
	
	public ActiveButton(Transform buttonT, Vector3 scale, int buttonType, int buttonIndex){
		this.buttonT = buttonT;
		this.scale = scale;
		this.buttonType = buttonType;
		this.buttonIndex = buttonIndex;
	}
	
	//grows the button's parent a step each frame while held, up to 1.2 times (plus extra)
	public void growScale(float extra){
		float grown = Mathf.Min(buttonT.parent.localScale.x/scale.x + Time.deltaTime*2f, 1.2f + extra);
		buttonT.parent.localScale = new Vector3(scale.x*grown, scale.y*grown, scale.z);
	}
	
	public void resetScale(){
		buttonT.parent.localScale = scale;
	}
	
}
