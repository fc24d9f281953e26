using UnityEngine;

/// <summary>
/// Copies the SpriteRenderer's current texture into the NGUI texture every frame so that the UI
/// follows the sprite animation.
/// </summary>
public class AnimationControl : MonoBehaviour {
    public UITexture sprite;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        sprite.mainTexture = gameObject.GetComponent<SpriteRenderer>().sprite.texture;
	}
}
