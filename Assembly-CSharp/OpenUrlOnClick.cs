/*
 * Opens the configured url on click, skipping null or empty values.
 */
using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour {

	public string url;

	void OnClick(){
		if(!string.IsNullOrEmpty(url)){
			Application.OpenURL(url);
		}
	}
}
