using UnityEngine;


// This class fades the top area so that it doesnt look odd when the the user
// scrolls. This is not required if it is deisgned into the mock-up.
//
public class TnCScrollFader : MonoBehaviour 
{

	public UnityEngine.UI.Image FaderTop;
	public RectTransform ScrollContent;

	public float distanceSetting = 155f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void UpdateFader()
	{
		FaderTop.color = new Color(1,1,1,(ScrollContent.anchoredPosition.y - distanceSetting) / distanceSetting);
			
	}



}
