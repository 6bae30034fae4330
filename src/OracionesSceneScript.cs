/*
 * Plays a list of prayer clips chosen by the user's age. Start reads that age's plist, tints the
 * scene and swaps the button sprites, then drawSongs builds one OracionPrefab row per entry and
 * loads clip 1. A row's push goes through desselectAll and selectedSong, which share currentIndex
 * and the AudioSource with Update. Update moves the timeline with playback, except while
 * slidePressed's flag is set, and pauses and rewinds a clip near its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class OracionesSceneScript : MonoBehaviour
{
      public AudioSource cancionConLetra;
      public tk2dUIScrollbar timeLine;
      public GameObject reproductorAudio;
      
      public tk2dTextMesh titulo;
      public tk2dTextMesh nivelText;
      public GameObject playButton;
      public GameObject pauseButton;
      public GameObject revButton;
      public GameObject angelito1;
      public GameObject fondo;
      public GameObject prefab;
      /// <summary>
      /// 1-based number of the selected row; selectedSong sets it, and selectBackground, the
      /// late-load check and playNextSong read it.
      /// </summary>
      private int currentIndex;
      /// <summary>
      /// True from slidePressed until slideDone, so Update does not overwrite the timeline while it
      /// is dragged.
      /// </summary>
      private bool pushed;

      
      Dictionary<object, object> karaoke;
      private PList hsPlist;
      ArrayList listKeys;
      private List<GameObject> songs;
      

      
		private void Start()
		{
            angelito1.GetComponent<tk2dSprite>().SetSprite("oraciones_" + GameState.Instance.ActiveUserAge);
            songs = new List<GameObject>();

            string sheetInfo = Application.streamingAssetsPath + "/" + GameState.Instance.ActiveUserAge + "anos/oraciones/infoApp.plist";
            hsPlist = new PList(sheetInfo);
            pushed = false;
            nivelText.text = "ORACIONS";
            // Ages without a case keep the editor's background color and button sprites.
            switch (GameState.Instance.ActiveUserAge){
            case 3 :
                  fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.80f, 0.20392157f, 0.33333334f, 1f);
                  playButton.GetComponent<tk2dSprite>().SetSprite("play_3a");
                  pauseButton.GetComponent<tk2dSprite>().SetSprite("pause_3a");
                  revButton.GetComponent<tk2dSprite>().SetSprite("rew_3a");
                  break;
            case 4 :
                  fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.28235295f, 0.57254905f, 0.5921569f, 1f);
                  playButton.GetComponent<tk2dSprite>().SetSprite("play_4a");
                  pauseButton.GetComponent<tk2dSprite>().SetSprite("pause_4a");
                  revButton.GetComponent<tk2dSprite>().SetSprite("rew_4a");
                  break;
            case 5 :
                  fondo.GetComponent<tk2dTiledSprite>().color = new Color(0.3254902f, 0.3254902f, 0.63529414f, 1f);
                  playButton.GetComponent<tk2dSprite>().SetSprite("play_5a");
                  pauseButton.GetComponent<tk2dSprite>().SetSprite("pause_5a");
                  revButton.GetComponent<tk2dSprite>().SetSprite("rew_5a");
                  break;
            }
            StartCoroutine(drawSongs());
		}
      /// <summary>
      /// Waits one frame, then lays rows downward 53 units apart: row 1 at y 591, row 2 at 538, row
      /// 3 at 485. With a count of 0 no rows are made, though clip 1 is still requested.
      /// </summary>
      private IEnumerator drawSongs()
      {
            yield return 0;
            float originY = 591;
            float originX = 233;

            for(int i = 1; i <= int.Parse(hsPlist["NumCanciones"].ToString()); i++)
            {
               string EspTitle = (string)hsPlist[i.ToString()];
               GameObject layout;
               layout = Instantiate(prefab);
               layout.transform.localPosition = new Vector3(originX, originY, 0);
               layout.SetActive(true);
               
               originY -= 53;
               // Row 1 is lit here because clip 1 is only loaded after the loop.
               if (i == 1) layout.GetComponent<OracionPrefab>().selected.SetActive(true);
               layout.GetComponent<OracionPrefab>().numero = i;
               layout.GetComponent<OracionPrefab>().titulo.text = EspTitle;
               songs.Add(layout);
            }
            StartCoroutine(selectedSong(1));
      }

      /// <summary>
      /// Stops playback first, so switching rows never leaves the old clip running, then hides
      /// every highlight.
      /// </summary>
      public void desselectAll()
      {
            stopSong();
            foreach (GameObject item in songs)
            {
                  item.GetComponent<OracionPrefab>().selected.SetActive(false);
            }
      }

      /// <summary>
      /// Lights only the row whose numero equals currentIndex; callers clear the others first with
      /// desselectAll.
      /// </summary>
      private void selectBackground()
      {
            foreach (GameObject item in songs)
            {
                  if (item.GetComponent<OracionPrefab>().numero.Equals(currentIndex))
                  {
                        item.GetComponent<OracionPrefab>().selected.SetActive(true);
                  }
            }
      }

      /// <summary>
      /// Title and highlight change at once; the clip is cleared so Update skips the player until
      /// the load ends. Example: age 5, index 2 loads 5anos/oraciones/2.ogg.
      /// </summary>
      public IEnumerator selectedSong(int index)
      {
            currentIndex = index;
            string EspTitle = (string)hsPlist["letra_" + index.ToString()];
            selectBackground();
            titulo.text = EspTitle;
            cancionConLetra.clip = null;
            cancionConLetra.time = 0;
            WWW www = new WWW("file://" + Application.streamingAssetsPath + "/" + GameState.Instance.ActiveUserAge + "anos/oraciones/" + index +".ogg");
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
      /// Moves to the next entry and waits for its clip before playing; past the last entry it
      /// returns without loading.
      /// </summary>
      private IEnumerator playNextSong()
      {
            currentIndex++;
            if (currentIndex > int.Parse(hsPlist["NumCanciones"].ToString()))
            {
                  yield break;
            }
            desselectAll();
            yield return StartCoroutine(selectedSong(currentIndex));
            playSong();
      }

      private void pauseSong()
      {
            playButton.SetActive(true);
            pauseButton.SetActive(false);
            cancionConLetra.Pause();
      }

      /// <summary>
      /// Rewinds as well as stopping and zeroes the timeline, so the next play starts from the
      /// beginning.
      /// </summary>
      private void stopSong()
      {
            playButton.SetActive(true);
            pauseButton.SetActive(false);
            cancionConLetra.time = 0;
            cancionConLetra.Stop();
            timeLine.Value = 0;
      }

      /// <summary>
      /// Seeks only if the clip is playing: value 0.25 on a 120-second clip moves to 30 seconds.
      /// Clearing pushed lets Update move the timeline again.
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
            if (cancionConLetra.clip == null) return;
            // Within half a second of the end the clip is paused and rewound to 0, and the
            // timeline returns to 0.
            if (cancionConLetra.time > cancionConLetra.clip.length-0.5f)
            {
                  pauseSong();
                  cancionConLetra.time = 0;
                  timeLine.Value = cancionConLetra.time / cancionConLetra.clip.length;
                  return;
            }
            // The player panel appears once a loaded clip sits idle.
            if (cancionConLetra.isPlaying == false && cancionConLetra.clip.isReadyToPlay == true)
            {
                  reproductorAudio.SetActive(true);
            }
            if (pushed == true) return;
            if (cancionConLetra.isPlaying)
            {
                  // The value is the played fraction: 30 s of a 120 s clip gives 0.25.
                  timeLine.Value = cancionConLetra.time / cancionConLetra.clip.length;
            }
      }

      private void goBack()
      {
         Application.LoadLevel("MainNivelScene");
      }
}
