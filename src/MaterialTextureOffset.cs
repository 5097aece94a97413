using UnityEngine;

public class MaterialTextureOffset : MonoBehaviour
{



    public Vector2 materialOffsetSpeed;

    Renderer renderer;

    // Use this for initialization
    void Start()
    {
        renderer = this.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is UV units per second, so (0.5, 0) shifts the texture half its width each second.
        Vector2 speed = materialOffsetSpeed * Time.deltaTime;
        Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
        renderer.material.SetTextureOffset("_MainTex", offset + speed);
    }
}
