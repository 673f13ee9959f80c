/*
 * Opens the URL held in TermsURL when OpenWebPage is called.
 */
using UnityEngine;

public class Terms : MonoBehaviour 
{
	public string TermsURL = "http://unity3d.com/";


	public void OpenWebPage()
	{
		Application.OpenURL(TermsURL);
	}
}
