using UnityEngine;
using System.Collections;

public class InfoScreenScript : MonoBehaviour {

	public tk2dSprite placeholder;
	public string urlInfo;
	public tk2dSlicedSprite fondoBlanco;
	private tk2dSpriteCollectionData spriteData;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Reloads the image each time the screen is shown, from urlInfo.
	/// </summary>
	void OnEnable() {
		StartCoroutine(updateImage());
	}

	public IEnumerator updateImage(){

		Debug.Log (urlInfo);
		
		//Fill Sprite
		WWW coverDownload = new WWW (urlInfo);
		yield return coverDownload;

		if (coverDownload.error != null) {
			Debug.Log ("URL ERROR*********" + coverDownload.error);
		} else {

			Texture2D onlineTexture = coverDownload.texture;
			
			if (onlineTexture == null) {
				Debug.Log ("imagen vacia");
			}
			
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera ();
			// The collection made the last time the screen was shown is replaced, so it is destroyed.
			if (spriteData != null) Destroy (spriteData.gameObject);
			spriteData = 
				tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture (
					onlineTexture, 
					sz2, 
					new Rect(0f, 0f, onlineTexture.width, onlineTexture.height),
				    new Vector2(onlineTexture.width*0.5f, onlineTexture.height*0.5f));                           

			
			placeholder.SetSprite (spriteData, 0);	

			// Drawn at three quarters size; the background is sized from this scaled sprite.
			placeholder.scale = new Vector3(0.75f,0.75f,1f);
		}
		// Reduce memory budget
		coverDownload.Dispose();
		coverDownload = null;

		//movemos la memoria
		Resources.UnloadUnusedAssets();
		
		//Create boxCollider
		placeholder.gameObject.AddComponent<BoxCollider>();

		//redimensionamos el fondo a la medida del boxcollider
		fondoBlanco.dimensions = new Vector2(placeholder.gameObject.GetComponent<BoxCollider>().size.x + 40f, placeholder.gameObject.GetComponent<BoxCollider>().size.y + 40f );
		DestroyImmediate (placeholder.gameObject.GetComponent<BoxCollider> ());
	}
	void close(){
		gameObject.SetActive(false);
	}
}
