/*
 * Plays the age's songs as a list with one shared player. Start sets the mascot sprite and starts
 * readPlist, which after a frame loads the plist, tints the scene, swaps the button sprites and
 * hands over to drawSongs to build SongPrefab rows and load song 1. A row's push goes through
 * desselectAll and selectedSong; Update follows playback on the timeline and, near a clip's end,
 * starts playNextSong, so the list plays on song after song.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SongsSceneScript : MonoBehaviour
{
      public AudioSource cancionConLetra;
      public tk2dUIScrollbar timeLine;
      public GameObject reproductorAudio;
      
      public tk2dTextMesh titulo;
      public tk2dTextMesh nivelText;
      public GameObject playButton;
      public GameObject pauseButton;
      public GameObject revButton;
      public GameObject fondo;
      public GameObject angelito1;
      public GameObject prefab;
      /// <summary>
      /// 1-based number of the current song; selectedSong sets it on each pick and playNextSong
      /// steps it.
      /// </summary>
      private int currentIndex;
      /// <summary>
      /// Set between slidePressed and slideDone, while the timeline is dragged; Update leaves the
      /// timeline alone meanwhile.
      /// </summary>
      private bool pushed;
      
      Dictionary<object, object> karaoke;
      private PList hsPlist;
      ArrayList listKeys;
      private List<GameObject> songs;
      
		private void Start()
		{
			angelito1.GetComponent<tk2dSprite>().SetSprite("canciones_" + GameState.Instance.ActiveUserAge);
            songs = new List<GameObject>();
            StartCoroutine(readPlist());
            // The screen stays awake while this scene is open, because a song gives no touch input
            // to stop the screen from sleeping; OnDestroy gives the setting back.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
      }

      private void OnDestroy()
      {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
      }

      /// <summary>
      /// Runs a frame after Start; hsPlist is null until then, so nothing that reads it may run
      /// earlier.
      /// </summary>
      private IEnumerator readPlist()
		{
            yield return 0;
            string sheetInfo = Application.streamingAssetsPath + "/" + GameState.Instance.ActiveUserAge + "anos/canciones/infoApp.plist";
            hsPlist = new PList(sheetInfo);
            pushed = false;
            nivelText.text = "CANÇONS";
            // Only ages 3, 4 and 5 have a case; other ages keep the scene's default colors and
            // sprites.
            switch (GameState.Instance.ActiveUserAge)
            {
                case 3:
                    fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.80f, 0.20392157f, 0.33333334f, 1f);
                    playButton.GetComponent<tk2dSprite>().SetSprite("play_3a");
                    pauseButton.GetComponent<tk2dSprite>().SetSprite("pause_3a");
                    revButton.GetComponent<tk2dSprite>().SetSprite("rew_3a");
                    break;
                case 4:
                    fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.28235295f, 0.57254905f, 0.5921569f, 1f);
                    playButton.GetComponent<tk2dSprite>().SetSprite("play_4a");
                    pauseButton.GetComponent<tk2dSprite>().SetSprite("pause_4a");
                    revButton.GetComponent<tk2dSprite>().SetSprite("rew_4a");
                    break;
                case 5:
                    fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.3254902f, 0.3254902f, 0.63529414f, 1f);
                    playButton.GetComponent<tk2dSprite>().SetSprite("play_5a");
                    pauseButton.GetComponent<tk2dSprite>().SetSprite("pause_5a");
                    revButton.GetComponent<tk2dSprite>().SetSprite("rew_5a");
                    break;
            }
            StartCoroutine(drawSongs());
		}

      /// <summary>
      /// Rows go down from y 591 in 53-unit steps (591, 538, 485), each numbered from 1 and titled
      /// from the plist key of its number; song 1 is loaded after the loop.
      /// </summary>
      IEnumerator drawSongs()
      {
            yield return 0;
            float originY = 591;
            float originX = 233;

		  for (int i = 1; i <= int.Parse(hsPlist["NumCanciones"].ToString()); i++)
		  {
		        string EspTitle = (string)hsPlist[i.ToString()];
		        GameObject layout;
		        layout = Instantiate(prefab);
		        layout.transform.localPosition = new Vector3(originX, originY, 0);
		        layout.SetActive(true);
		        originY -= 53;
		        // Song 1 is lit here since selectedSong(1) runs only after every row exists.
		        if (i == 1) layout.GetComponent<SongPrefab>().selected.SetActive(true);
		        layout.GetComponent<SongPrefab>().numero = i;
		        layout.GetComponent<SongPrefab>().titulo.text = EspTitle;
		        songs.Add(layout);
		  }

            StartCoroutine(selectedSong(1));
      }

      /// <summary>
      /// Stops the current song before the highlights go, so a new pick never overlaps audio.
      /// </summary>
      public void desselectAll()
      {
            stopSong();
            foreach (GameObject item in songs)
            {
                  item.GetComponent<SongPrefab>().selected.SetActive(false);
            }
      }

      /// <summary>
      /// Only turns on the row matching currentIndex; clearing the others is left to desselectAll.
      /// </summary>
      private void selectBackground()
      {
            foreach (GameObject item in songs)
            {
                  if (item.GetComponent<SongPrefab>().numero.Equals(currentIndex))
                  {
                        item.GetComponent<SongPrefab>().selected.SetActive(true);
                  }
            }
      }

      /// <summary>
      /// Clears the clip first so Update skips its checks while the new file loads; index 3 at age
      /// 4 reads 4anos/canciones/3.ogg. The title comes from the key letra_ plus the index.
      /// </summary>
      public IEnumerator selectedSong(int index)
      {
		currentIndex = index;
		Debug.Log("index.ToString()-> "+index.ToString());
            string EspTitle = (string)hsPlist["letra_" + index.ToString()];
            selectBackground();
            titulo.text = EspTitle;
            cancionConLetra.clip = null;
            cancionConLetra.time = 0;
		string path="file://"+Application.streamingAssetsPath+"/"+GameState.Instance.ActiveUserAge+"anos/canciones/"+index+".ogg";
			Debug.Log("PATH -> "+path);
            WWW www = new WWW(path);
            yield return www;
            // A row tapped while this clip was loading has its own load, whose clip is kept.
            if (index == currentIndex) cancionConLetra.clip = www.audioClip;
            www.Dispose();

      }

      private void playSong()
      {
            playButton.SetActive(false);
            pauseButton.SetActive(true);
            cancionConLetra.Play();
      }

      /// <summary>
      /// With 5 songs, finishing song 5 makes currentIndex 6, so it wraps to 1 and loads it without
      /// playing; otherwise it waits for the load and plays at once.
      /// </summary>
      private IEnumerator playNextSong()
      {
            
		currentIndex++;
		int numCanciones = (int)hsPlist["NumCanciones"];

		Debug.Log("currentIndex-> "+currentIndex);
		Debug.Log("hsPlist NumCanciones]-> "+numCanciones);
            if (currentIndex > numCanciones)
	
            {
                  currentIndex = 1;
                  desselectAll();
                  yield return StartCoroutine(selectedSong(currentIndex));
			yield return 0;
            }
            else
	      {

               desselectAll();
               yield return StartCoroutine(selectedSong(currentIndex));
               playSong();
            }
      }

      private void pauseSong()
      {
            playButton.SetActive(true);
            pauseButton.SetActive(false);
            cancionConLetra.Pause();
      }

      /// <summary>
      /// Shows play instead of pause and zeroes the timeline along with stopping.
      /// </summary>
      private void stopSong()
      {
            playButton.SetActive(true);
            pauseButton.SetActive(false);
            cancionConLetra.Stop();
            timeLine.Value = 0;
      }

      /// <summary>
      /// On release, seeks only while playing: value 0.5 on a 90-second clip jumps to 45 seconds.
      /// pushed is cleared either way.
      /// </summary>
      private void slideDone()
      {
            Debug.Log("slideDone" + timeLine.Value);
            if (pushed == false) return;
            Debug.Log("slideDone 2" + timeLine.Value);

            if (cancionConLetra.isPlaying) {
                  cancionConLetra.time = timeLine.Value * cancionConLetra.clip.length;
            }
            pushed = false;
      }

      private void slidePressed()
      {
            Debug.Log("slidePressed");
		  pushed = true;
      }

      private void Update()
      {
            // The clip is null while a load is pending, which holds off every check below.
            if (cancionConLetra.clip == null) return;
            // Half a second before the end the song is paused, rewound and followed by
            // playNextSong, so advancing does not wait for the clip to finish.
            if (cancionConLetra.time > cancionConLetra.clip.length-0.5f)
            {
                  pauseSong();
                  cancionConLetra.time = 0;
                  timeLine.Value = cancionConLetra.time / cancionConLetra.clip.length;
                  StartCoroutine(playNextSong());
                  return;
            }
            if (cancionConLetra.isPlaying == false && cancionConLetra.clip.isReadyToPlay == true)
            {
                  reproductorAudio.SetActive(true);
            }
            // While dragging, the timeline shows the drag, not playback.
            if (pushed == true) return;
            if (cancionConLetra.isPlaying)
            {
                  timeLine.Value = cancionConLetra.time / cancionConLetra.clip.length;
            }
      }

      private void goBack()
      {
			Application.LoadLevel("MainNivelScene");
      }
}
