using UnityEngine;

[System.Serializable]
public class UvOffset : MonoBehaviour
{
  // The renderer is looked up on each call: ProgressCounterController calls this from its own
  // Awake, which may run before an Awake of this one.
  public void OffsetUv(float theOffsetX, float theOffsetY)
  {
    GetComponent<Renderer>().material.mainTextureOffset = new Vector2(theOffsetX, theOffsetY);
  }
}
