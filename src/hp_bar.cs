/*
 * Shows the parent game_manager's hp as one of five loaded sprites, checked each frame.
 */
using UnityEngine;

public class hp_bar : MonoBehaviour
{
    private Sprite s0,s1,s2,s3,s4;
    public GameObject parent;
    // Start is called before the first frame update
    void Start()
    {        
        s0 = Resources.Load<Sprite>("Texture/0");
        s1 = Resources.Load<Sprite>("Texture/1");
        s2 = Resources.Load<Sprite>("Texture/2");
        s3 = Resources.Load<Sprite>("Texture/3");
        s4 = Resources.Load<Sprite>("Texture/4");
    }

    // Update is called once per frame
    void Update()
    {
        int hp = parent.GetComponent<game_manager>().hp;
        // Only values 0 to 4 are matched. Any hp outside that range, such as -1 after a further
        // wrong tool, leaves the last sprite shown.
        if(hp == 0){
            GetComponent<SpriteRenderer>().sprite = s0;
        }else if(hp == 1){
            GetComponent<SpriteRenderer>().sprite = s1;
        }else if(hp == 2){
            GetComponent<SpriteRenderer>().sprite = s2;
        }else if(hp == 3){
            GetComponent<SpriteRenderer>().sprite = s3;
        }else if(hp == 4){
            GetComponent<SpriteRenderer>().sprite = s4;
        }
    }
}
