/*
 * Coroutines, run with StartCoroutine, that download a URL via WWW and either show it on a UI
 * Image as a sprite or log a JSON response's entries. On a request error the image loaders stop
 * without touching the image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public static class UserImage_Extension
{

	public static IEnumerator LoadUserImage(string _url, Image _image){

		using WWW www = new WWW(_url);
		yield return www;
		if (www.error != null)
			yield break;

		// The sprite covers the whole texture with its pivot at the bottom-left corner.
		var spr = Sprite.Create(
			www.texture,
			new Rect(0, 0, www.texture.width, www.texture.height),
			new Vector2(0, 0));

		if(_image != null){
			_image.sprite = spr;
			_image.color = new Color32(255, 255, 255, 255);
		}
	}
	public static IEnumerator LoadUserImage(string _url, Image _image, int width, int height){

		using WWW www = new WWW(_url);
		yield return www;
		if (www.error != null)
			yield break;

		// Only a width-by-height region from the texture's bottom-left corner is used, pivoted at
		// its center.
		var spr = Sprite.Create(
			www.texture,
			new Rect(0, 0, width, height),
			new Vector2(0.5f, 0.5f)
		);

		_image.sprite = spr;
	}

	public static IEnumerator WaitForRequestScores(WWW www)
	{
		yield return www;

		if (www.error == null) {

			Debug.Log("WWW Ok scores!:" + www.text);

			var Info = JSON.Parse(www.text);

			// Logs a 1-based number for each top-level entry of the parsed JSON.
			for(int i = 0; i < Info.Count; i += 1){
				

				JSONNode child = Info [i];
				Debug.Log("enabled " + (i + 1));


			}
		
		}
		else {
			Debug.Log("WWW Error: "+ www.error);
		}    
	}


}
