using UnityEngine;

/// <summary>
/// Prize slot with lock and prize objects. No logic runs here.
/// </summary>
public class PrizeItemScript : MonoBehaviour {
  
  public GameObject goCandado;
  public GameObject goPrize;
  public AudioSource audioSourceShow;

  #region Hooks into Unity Engine
  // Use this for initialization
  void Start () { }

  // Update is called once per frame
  void Update () {}
  #endregion
}
