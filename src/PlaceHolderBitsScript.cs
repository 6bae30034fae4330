/*
 * Loads and shows one selector thumbnail. showImage reads "<number>_min.jpg" from the
 * streaming-assets folder for the active age, builds a runtime sprite collection from the texture
 * and shows it on the placeholder sprite. clickCard stores number as the active lesson and loads
 * BitsScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaceHolderBitsScript : MonoBehaviour {
	public int number;
	private tk2dSpriteCollectionData _spriteData;
	public tk2dSprite placeholder;

	public IEnumerator showImage(int numero){
		number = numero;

		string directoryPath = "file://"+Application.streamingAssetsPath+"/"+ GameState.Instance.ActiveUserAge +"anos/bits/"+numero+"_min.jpg";
		WWW coverDownload = new WWW(directoryPath);
		yield return coverDownload;

		if (coverDownload.error == null){
			Texture2D onlineTexture = coverDownload.texture;
			if(onlineTexture == null)
				Debug.Log("imagen vacia");
			
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			// The whole texture becomes one sprite with its pivot at the texture's center, and
			// index 0 then selects that sprite.
			_spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(onlineTexture, sz2,
			                                                                      new Rect( 0, 0, onlineTexture.width, onlineTexture.height ),
			                                                                      new Vector2( onlineTexture.width * 0.5f, onlineTexture.height * 0.5f));
			
			placeholder.SetSprite(_spriteData,0);
			
			placeholder.scale=new Vector3(1f,1f,1f);
		}else{
			Debug.Log("URL ERROR*********" + coverDownload.error);
		}
		
		coverDownload.Dispose();
		coverDownload = null;
		Resources.UnloadUnusedAssets();		
	}

	void clickCard(){
		// number is only set by showImage, so a click before showImage runs stores the field's
		// default value.
		GameState.Instance.ActiveUserLesson = number;
		Application.LoadLevel ("BitsScene");
	}
}
