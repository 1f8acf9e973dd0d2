/*
 * Opens the URL field through Application.OpenURL whenever OnClick is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
	
	
	public string URL = "https://www.facebook.com/examplestudio";
	
	public void OnClick()
	{
		Application.OpenURL(URL); 
	}
}
