using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DestroySelfObj()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Needs a parent; destroying it also destroys this object.
    /// </summary>
    public void DestroyParentObj()
    {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
