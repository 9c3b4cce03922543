/*
 * Models a screw slot that follows its parent and starts screwed (state 2). Dropping tool type 1
 * on it takes the screw out as a screw item and empties the slot. Dropping a screw item on an
 * empty slot refits it, with no check of the parent's state. After each change, a parent named
 * socket recomputes its state through object_1.setState.
 */
using UnityEngine;

public class screw_slot : MonoBehaviour
{
    public float xofs,yofs;
    public GameObject parent;
    public GameObject screw_prefab;
    public GameObject collidingObj;
    /// <summary>
    /// Set on trigger enter and never cleared on exit, so the put-in and remove paths confirm
    /// contact with IsTouching.
    /// </summary>
    public Collider2D trigger;
    Sprite s0,s1,s2;
    public bool hover;
    /// <summary>
    /// object_1 counts 2 as in and 0 as out; both screws at 2 with the cover on gives state 0.
    /// </summary>
    public int state; // 0->normal 1->unscrewed 2->screwed
    public int stageEffect; // 0->nothing 1->screw_1
    public Collider2D c2d;
    // Start is called before the first frame update
    void Start()
    {
        s0 = Resources.Load<Sprite>("Texture/screw_socket_1");
        s1 = Resources.Load<Sprite>("Texture/screw_unscrewed");
        s2 = Resources.Load<Sprite>("Texture/screw_screwed_1");
        c2d = gameObject.GetComponent<Collider2D>();
        state = 2;
        setSprite();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = parent.transform.position + new Vector3(xofs,yofs,-5);
        if(hover) Debug.Log("screw hover");
        if(trigger != null){
            if(Input.GetMouseButtonUp(0)){     //put in
                // Accepts the scene screw or a spawned copy carrying the (Clone) suffix.
                if(collidingObj.name=="screw"||collidingObj.name=="screw(Clone)") 
                if(c2d.IsTouching(trigger) && state == 0){
                    if(collidingObj.GetComponent<draggable>().drag){
                        state = 2;
                        setSprite();
                        trigger = null;
                        Destroy(collidingObj);
                        processEvent();
                    }
                }
            }
            // State 1 is never set in this script, so this branch is reached only if state is
            // set from outside.
            if(Input.GetMouseButtonUp(0) && collidingObj.name=="tool_active_point_collider" && state == 1){     // unscrew
                if(collidingObj.GetComponent<tool_active_point>().drag){
                    state = 2;
                    setSprite();
                    trigger = null;
                    processEvent();
                }else{
                    // In this path hp is lost whenever the tool point is not reported dragged,
                    // unlike the remove path below.
                    parent.GetComponent<game_manager>().hp -= 1;
                }
            }else if(Input.GetMouseButtonUp(0) && collidingObj.name=="tool_active_point_collider" && state == 2 && c2d.IsTouching(trigger)){     // remove
                var tool_drag = collidingObj.GetComponent<tool_active_point>().drag;
                var tool_type = collidingObj.GetComponent<tool_active_point>().toolType;
                // Only tool type 1 removes a screw; a wrong tool dropped on the slot costs one hp.
                if(tool_drag && tool_type == 1){
                    state = 0;
                    setSprite();
                    // The screw item appears 0.5 above the slot at z -6, from where it can be
                    // dragged back.
                    Instantiate(screw_prefab, new Vector3(transform.position.x,transform.position.y + 0.5f, -6), Quaternion.identity);
                    trigger = null;
                    processEvent();
                }else if(tool_drag){
                    parent.GetComponent<game_manager>().hp -= 1;
                }                
            }
        }
        hover = false;
    }

    void setSprite(){
        Debug.Log("set sprite");
        if(state == 0){
            GetComponent<SpriteRenderer>().sprite = s0;
        }else if(state == 1){
            GetComponent<SpriteRenderer>().sprite = s1;
        }else if(state == 2){
            GetComponent<SpriteRenderer>().sprite = s2;
        }
    }

    void OnMouseOver()
    {
        hover = true;
    }

    void OnTriggerEnter2D(Collider2D col){
        Debug.Log(col.gameObject.name);
        trigger = col;
        collidingObj = col.gameObject;
    }

    void processEvent(){
        if(parent.name == "socket"){
            parent.GetComponent<object_1>().setState();
        }
    }
}
