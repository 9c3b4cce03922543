/*
 * Fades its sprite in once object_1 sets fade, then starts the success dialogue on the socket's
 * game_manager.
 */
using UnityEngine;

public class scene_fader : MonoBehaviour
{
    SpriteRenderer sprite;
    public bool fade;
    public float opacity;
    public GameObject obj;
    bool called;
    // Start is called before the first frame update
    void Start()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
        opacity = 0;
        fade = false;
        called = false;
        obj = GameObject.Find("socket");
    }

    // Update is called once per frame
    void Update()
    {
        if(fade){
            sprite.sortingLayerName = "UI";
            sprite.color = new Color(1,1,1,opacity);
            // At 0.005 a frame, opacity reaches 1 after 200 frames. The called flag limits the
            // dialogue to one call while opacity keeps rising.
            opacity += 0.005f;
            if(opacity >= 1 && !called){
                called = true;
                obj.GetComponent<game_manager>().callSuccessDialogue();
            }
        }
    }
}
