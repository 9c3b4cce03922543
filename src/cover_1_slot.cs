/*
 * Models a cover slot that is clicked to take the cover off and accepts the cover item when it is
 * dropped back. Removal works only in parent state 2 (both screws out, cover on) and spawns the
 * cover item. Refitting works only in state 3, and object_1.setState then recomputes the parent.
 */
using UnityEngine;

public class cover_1_slot : MonoBehaviour
{
    public float xofs,yofs;
    public GameObject parent;
    public GameObject cover_1_prefab;
    public GameObject collidingObj;
    public Collider2D trigger;
    public Sprite s0,s1;
    public bool hover;
    /// <summary>
    /// object_1 reads this value as op: 0 while the cover is on, 1 once it has been spawned off as
    /// an item.
    /// </summary>
    public int state; // 0->free, 1->filled
    public int stageEffect; // 0->cover_1
    public Collider2D c2d;
    public int toolType; // 0->pickup 1->screwdriver 2->none
    // Start is called before the first frame update
    void Start()
    {
        s0 = Resources.Load<Sprite>("Texture/pocketwatchcover");
        s1 = Resources.Load<Sprite>("Texture/pocketwatchcoverslot");
        c2d = gameObject.GetComponent<Collider2D>();
        state = 0;
        setSprite();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = parent.transform.position + new Vector3(xofs,yofs,-5);
        int t_state = parent.GetComponent<object_1>().state;
        if(hover && Input.GetMouseButtonDown(0) && state == 0 && t_state == 2){
            state = 1;
            setSprite();
            Instantiate(cover_1_prefab, new Vector3(transform.position.x,transform.position.y + 0.5f, -6), Quaternion.identity);
            processEvent();
        }else if(trigger != null){
            if(Input.GetMouseButtonUp(0)){    
                if(collidingObj.name=="cover_1"||collidingObj.name=="cover_1(Clone)") 
                if(c2d.IsTouching(trigger) && state == 1){
                    // Refits only in parent state 3, where both screws are out.
                    if(collidingObj.GetComponent<draggable>().drag  && t_state == 3){
                        state = 0;
                        setSprite();
                        trigger = null;
                        Destroy(collidingObj);
                        processEvent();
                    }
                }
            }
        }
        hover = false;
    }

    void setSprite(){
        if(state == 0){
            GetComponent<SpriteRenderer>().sprite = s0;
        }else if(state == 1){
            GetComponent<SpriteRenderer>().sprite = s1;
        }
    }

    void OnMouseOver()
    {
        hover = true;
    }

    void processEvent(){
        if(parent.name == "socket"){
            parent.GetComponent<object_1>().setState();
        }
    }

    void OnTriggerEnter2D(Collider2D col){
        trigger = col;
        collidingObj = col.gameObject;
    }
}
